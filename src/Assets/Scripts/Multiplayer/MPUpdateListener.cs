/*
 * Receiver for remote player updates keyed by sender id: position and rotation, animation, object
 * actions, host info, and multiplayer game setup.
 */
namespace Assets.Scripts.Multiplayer
{
    public interface MPUpdateListener
    {
        void UpdateReceived(string participantId, float posX, float posY, float posZ, float rotX, float rotY, float rotZ);

        void AnimationUpdateReceived(string participantId, int animationType);

        void ActionUpdateReceived(string senderId, int actionType, int targetObjectId);

        void HostInfoReceived(string senderId);

        void SetupMultiplayerGame();
    }
}
