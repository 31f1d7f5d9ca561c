/*
 * Kind of item the player currently holds; None is zero.
 */
namespace Assets.Scripts.Models.PlayerItems
{
    public enum SelectedItemState
    {
        None,
        Tool,
        FishingRod,
        Construction,
        GroundPlaced,
        Hook,
        Hatchet
    }
}
