/*
 * Names the construction square to destroy by its integer grid coordinates.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
    public class ConstructionSquareDestroyCommand
    {
        public int PosX;
        public int PosZ;
    }
}
