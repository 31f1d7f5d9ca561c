/*
 * Inspector entry for WorldItemsSpawnZone: prefab whose ItemType is used, roll count, and percent
 * chance per roll.
 */
using Assets.Scripts.Controllers.World.Base;


namespace Assets.Scripts.Controllers.World.Spawn
{
    [System.Serializable]
    public class SerializedWorldItemSpawnType
    {
        public WorldItem WorldItemToSpawn;
        public int Amount;
        public float Chance;
    }
}
