
/*
 * Data for creating one animal: a global id, a prefab name, a habitat id, and position and
 * rotation as separate floats.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
    public class AnimalCreateCommand
    {
        public int GlobalAnimalId;
        public string PrefabName;
        public int HabitatId;

        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
