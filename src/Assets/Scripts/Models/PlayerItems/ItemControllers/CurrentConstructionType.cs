/*
 * Active construction mode, covering building pieces, item catchers, and repair.
 */
namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public enum CurrentConstructionType
    {
        Foundation,
        Wall,
        WallWindow,
        Stairs,
        Floor,
        Pillar,
        ItemCatcher,
        Repair
    }
}
