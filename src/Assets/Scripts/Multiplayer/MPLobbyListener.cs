/*
 * Receiver for lobby status messages and a request to hide it.
 */
namespace Assets.Scripts.Multiplayer
{
    public interface MPLobbyListener
    {
        void SetLobbyStatusMessage(string message);

        void HideLobby();
    }
}
