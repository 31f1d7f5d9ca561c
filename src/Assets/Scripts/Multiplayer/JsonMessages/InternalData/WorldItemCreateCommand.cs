/*
 * Data to create one world item: an item id, a global id, a stack amount, durability, and position
 * and rotation floats.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
    public class WorldItemCreateCommand
    {
        public string ItemId;
        public int GlobalItemId;
        public int ItemAmount;
        public int Durability;
        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
