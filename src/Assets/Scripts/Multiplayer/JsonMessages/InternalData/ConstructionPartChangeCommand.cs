
/*
 * Identifies one construction part by integer grid square, stage and part id, together with an
 * item name.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData
{
    public class ConstructionPartChangeCommand
    {
        public int PosX;
        public int PosZ;
        public int Stage;
        public int PartId;
        public string ItemName;
    }
}
