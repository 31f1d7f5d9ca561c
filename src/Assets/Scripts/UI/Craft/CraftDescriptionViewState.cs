/*
 * Craft description panel states: cleared, ready to craft, or crafting.
 */
namespace Assets.Scripts.UI.Craft
{
    public enum CraftDescriptionViewState
    {
        Cleared,
        ReadyToCraft,
        CraftInProgress
    }
}
