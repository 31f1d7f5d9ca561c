
/*
 * Data to create one resource spawner: global id, prefab, resource type as an int, two mining
 * flags, minimum and maximum mined amounts, the current amount, and position and rotation floats.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
    public class ResourceSpawnerCreateCommand
    {
        public int GlobalItemId;
        public string PrefabName;
        public int ResourceType;
        public bool StepMining;
        public bool SelfDestroyWhenEmpty;
        public int MaxMinedAmount;
        public int MinMinedAmount;

        public int Amount;
        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
