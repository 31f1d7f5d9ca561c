/*
 * What a path leads toward: the player, a waypoint, or back.
 */
namespace Assets.Scripts.Controllers.ZoneSystem
{
    public enum PathTarget
    {
        Player,
        Waypoint,
        GoBack
    }
}
