/*
 * Every buildable construction piece, including foundations, walls, roofs, stairs and pillars;
 * values follow declaration order from 0, so inserting entries shifts later numbers.
 */
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models.Items
{
    public enum ConstructionObjectType
    {
        Foundation,
        Wall,
        WallWindow,
        WallDoor,
        Door,
        Ceiling,
        Stairs,
        FoundationRounded,
        FoundationFenceRounded,
        FoundationFence,
        RoofEdge,
        RoofCorner,
        RoofFlat,
        RoofCornerInner,
        StairsFoundation,
        StairsFoundationTriangle,
        WallHalf,
        Pillar
    }
}
