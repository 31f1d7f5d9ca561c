/*
 * Navigation zone states: disabled, enabled, or tracking the player.
 */
namespace Assets.Scripts.Controllers.ZoneSystem.ZoneApi
{
    public enum NavZoneApiState
    {
        Disabled,
        Enabled,
        TrackPlayer
    }
}
