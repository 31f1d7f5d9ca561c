/*
 * Payload that creates one foundation at an integer grid square with a given height.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages
{
    public class JM_CreateFoundation
    {
        public string MessageType = "JM_CreateFoundation";
        public int PosX;
        public int PosZ;
        public float Height;
    }
}
