/*
 * Only one in-game event kind is defined here: DroneFlying.
 */
namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    public enum InGameEvents
    {
        DroneFlying
    }
}
