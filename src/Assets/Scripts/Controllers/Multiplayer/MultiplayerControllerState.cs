/*
 * Multiplayer role and connection state; Default is the zero value.
 */
namespace Assets.Scripts.Controllers.Multiplayer
{
    public enum MultiplayerControllerState
    {
        Default,
        Host,
        Connected,
        Disconnected
    }
}
