// Stand-in for Google Play Games real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer), for one local
// player: a room holds only the signed-in local participant, and messages reach no one.
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        internal Participant(string participantId)
        {
            ParticipantId = participantId;
        }

        public string ParticipantId { get; private set; }
    }

    public class Invitation
    {
        internal Invitation()
        {
        }
    }

    // The callbacks the game implements; the client calls them as the room changes.
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);

        void OnRoomConnected(bool success);

        void OnLeftRoom();

        void OnParticipantLeft(Participant participant);

        void OnPeersConnected(string[] participantIds);

        void OnPeersDisconnected(string[] participantIds);

        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);

        void AcceptFromInbox(RealTimeMultiplayerListener listener);

        List<Participant> GetConnectedParticipants();

        Participant GetSelf();

        void SendMessageToAll(bool reliable, byte[] data);
    }

    internal sealed class LocalRealTimeClient : IRealTimeMultiplayerClient
    {
        private readonly ILocalUser _user;
        private readonly List<Participant> _connected = new List<Participant>();
        private Participant _self;

        internal LocalRealTimeClient(ILocalUser user)
        {
            _user = user;
        }

        // A room needs a signed-in player; no one else is there to invite, so it holds the local player alone.
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            _connected.Clear();
            _self = null;
            if (!_user.authenticated)
            {
                listener.OnRoomConnected(false);
                return;
            }
            _self = new Participant(_user.id);
            _connected.Add(_self);
            listener.OnRoomConnected(true);
        }

        // The inbox is always empty: nothing to accept, so no room.
        public void AcceptFromInbox(RealTimeMultiplayerListener listener)
        {
            listener.OnRoomConnected(false);
        }

        public List<Participant> GetConnectedParticipants()
        {
            return new List<Participant>(_connected);
        }

        /// <summary>The local participant, or null outside a room.</summary>
        public Participant GetSelf()
        {
            return _self;
        }

        // The only participant is the sender, and messages are not sent back to it.
        public void SendMessageToAll(bool reliable, byte[] data)
        {
        }
    }
}
