/*
 * Inspector entry for ResourceProducersSpawnZone: producer type, number of rolls, and percent
 * chance that each roll succeeds.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;


namespace Assets.Scripts.Controllers.World.Spawn
{
    [System.Serializable]
    public class SerializedResourceProducerSpawnType
    {
        public ResourceProducerType ResourceProducerPlacerType;
        public int Amount;
        public float Chance;
    }
}
