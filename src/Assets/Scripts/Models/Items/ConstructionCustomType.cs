/*
 * Custom construction variants: window, door, or placed wall.
 */
namespace Assets.Scripts.Models.Items
{
    public enum ConstructionCustomType
    {
        Window,
        Door,
        WallPlaced
    }
}
