/*
 * In-game event states: starting, in progress, waiting, or disabled.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    public enum EventState
    {
        Starting,
        InProgress,
        Wait,
        Disabled
    }
}
