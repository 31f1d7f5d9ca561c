/*
 * Three interactive item states: ready to start, working, and finished.
 */
namespace Assets.Scripts.Controllers.CraftResources
{
    public enum InteractiveItemState
    {
        ReadyToStart,
        Working,
        Finished
    }
}
