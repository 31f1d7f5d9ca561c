/*
 * Result of a craft start attempt: Ok, or the blocking reason.
 */
namespace Assets.Scripts.UI.Craft
{
    public enum TryToStartCraftState
    {
        Ok,
        HasCurrentCraft,
        NeedWorkbench,
        NotEnoughResources,
        NoInventoryPlace
    }
}
