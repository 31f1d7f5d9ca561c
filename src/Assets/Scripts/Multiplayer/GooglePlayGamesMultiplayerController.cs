/*
 * Wraps Google Play Games real-time multiplayer: sign-in, room creation or invitation, and a small
 * binary protocol between peers. It passes itself as the RealTimeMultiplayerListener, so the
 * platform calls back into the On... methods. A successful room connection sets
 * LocalMpGameWasStarted, which the position, animation, action and host senders check before
 * sending. Every message starts with a version byte and a type character ('U', 'A', 'D', 'H' or
 * 'J'). OnRealTimeMessageReceived dispatches on that type and the exact length, maps the sender
 * through GPlayNameToCommon, and forwards the result either to UpdateListener or, for 'J',
 * decrypted to JsonMessagesManager.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI;
using Assets.Scripts.WorkWithFiles;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace Assets.Scripts.Multiplayer
{
    public class GooglePlayGamesMultiplayerController : RealTimeMultiplayerListener
    {
        /// <summary>
        /// Maps Google Play participant ids to the game's own player ids; incoming messages from a
        /// sender id not in this map are dropped.
        /// </summary>
        public Dictionary<string, string> GPlayNameToCommon = new Dictionary<string, string>();
        public MPLobbyListener LobbyListener;
        public MPUpdateListener UpdateListener;
        /// <summary>
        /// Set by SetupMultiplayerGame; messages whose sender equals this id are ignored as echoes
        /// of our own sends.
        /// </summary>
        public string MyParticipantId;

        /// <summary>
        /// Invoked with true after a successful room connection; the failure path does not invoke
        /// it.
        /// </summary>
        public Action<bool> OnRoomConnectedAction;
        /// <summary>
        /// A minimum and maximum of one opponent each means matchmaking asks for rooms of exactly
        /// two players.
        /// </summary>
        private const uint MinimumOpponents = 1;
        private const uint MaximumOpponents = 1;
        private const uint GameVariation = 0;

        /// <summary>
        /// True between a successful OnRoomConnected and OnLeftRoom; while false, the fixed-size
        /// send methods return without sending.
        /// </summary>
        public bool LocalMpGameWasStarted;

        /// <summary>
        /// Preallocates each fixed-size buffer with the capacity of its message; the JSON buffer is
        /// created per send because its length varies.
        /// </summary>
        public GooglePlayGamesMultiplayerController(GameManager gameManager)
        {
            _gameManager = gameManager;

            _updateMessage = new List<byte>(UpdateMessageLength);
            _animationMessage = new List<byte>(AnimationMessageLength);
            _actionMessage = new List<byte>(ActionMessageLength);

            _worldItemMessage = new List<byte>(WorldItemMessageLength);
            _removeWorldItemMessage = new List<byte>(RemoveWorldItemMessageLength);
            _hostInfoMessage = new List<byte>(HostInfoMessageLength);
        }

        /// <summary>
        /// Calls Authenticate only when the local user is not yet authenticated; the second
        /// argument true requests silent sign-in, and the outcome is only logged.
        /// </summary>
        public void TrySilentSignIn()
        {
            if (!PlayGamesPlatform.Instance.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("Silently signed in! Welcome " + PlayGamesPlatform.Instance.localUser.userName);
                    }
                    else
                    {
                        Debug.Log("Oh... we're not signed in.");
                    }
                }, true);
            }
            else
            {
                Debug.Log("We're already signed in");
            }
        }

        public void SignOut()
        {
            PlayGamesPlatform.Instance.SignOut();
        }

        public bool IsAuthenticated()
        {
            return PlayGamesPlatform.Instance.localUser.authenticated;
        }

        /// <summary>
        /// Start looking for players to play with
        /// </summary>
        public void StartFriendsInvitation()
        {
            // Passes this object as the listener, so room setup and connection events arrive at
            // the On... methods below.
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(MinimumOpponents, MaximumOpponents, GameVariation, this);
        }

        /// <summary>
        /// Start looking for players to play with
        /// </summary>
        public void AcceptFriendInvite()
        {
            // Also registers this object as the listener for the room joined from the inbox.
            PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
        }

        public List<Participant> GetAllPlayers()
        {
            return PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
        }

        public string GetMyParticipantId()
        {
            // Reads the local participant's id from the current room.
            string myParticipantId = PlayGamesPlatform.Instance.RealTime.GetSelf().ParticipantId;
            return myParticipantId;
        }

        /// <summary>
        /// Used internally to set a text status message for the user. This status message should be shown on the game UI
        /// </summary>
        /// <param name="message">The message to show</param>
        private void ShowMpStatus(string message)
        {
            Debug.Log(message);
            ConsoleLogger.Instance.ShowLogText(message);
            // LobbyListener is optional; without it the status still goes to the Unity log and the
            // on-screen console.
            if (LobbyListener != null)
            {
                LobbyListener.SetLobbyStatusMessage(message);
            }
        }

        /// <summary>
        /// RealTimeMultiplayerListener Methods
        /// </summary>

        public void OnRoomSetupProgress(float percent)
        {
            //show the user how far along we are from matchmaking
            ShowMpStatus("We are " + percent + "% done with setup");
        }

        /// <summary>
        /// The flag is set before UpdateListener.SetupMultiplayerGame runs, so any send made during
        /// setup is not dropped by the LocalMpGameWasStarted guard.
        /// </summary>
        public void OnRoomConnected(bool success)
        {
            if (success)
            {
                ShowMpStatus("We are connected to the room!");
                LocalMpGameWasStarted = true;

                if (UpdateListener != null)
                {
                    UpdateListener.SetupMultiplayerGame();
                }
                else
                {
                    ShowMpStatus("UpdateListener is null.");
                }

                if (OnRoomConnectedAction != null)
                {
                    OnRoomConnectedAction(true);
                }
            }
            else
            {
                // On failure the started flag is left unchanged and OnRoomConnectedAction is not
                // called.
                ShowMpStatus("Uh-oh. Encountered some error connecting to the room.");
            }
        }

        public void OnLeftRoom()
        {
            // Clearing the flag turns later position, animation, action and host sends into
            // no-ops.
            ShowMpStatus("We have left the room. We should probably perform some clean-up tasks.");
            LocalMpGameWasStarted = false;
        }

        public void OnParticipantLeft(Participant participant)
        {
            ShowMpStatus("Player " + participant.ParticipantId + " has left.");
        }

        /// <summary>
        /// Only reports status; the participant map and flags are not changed here.
        /// </summary>
        public void OnPeersConnected(string[] participantIds)
        {
            foreach (string participantId in participantIds)
            {
                ShowMpStatus("Player " + participantId + " has joined.");
            }
        }

        public void OnPeersDisconnected(string[] participantIds)
        {
            foreach (string participantId in participantIds)
            {
                ShowMpStatus("Player " + participantId + " has left.");
            }
        }

        /// <summary>
        /// Validates a message before use: it is dropped if it came from ourselves, is shorter than
        /// the 2-byte header, or has a sender that is null or not in GPlayNameToCommon.
        /// </summary>
        public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
        {
            if (MyParticipantId == senderId)
            {
                return; // ignore messages from myself
            }
            if (data == null || data.Length < 2)
            {
                return;
            }
            string senderCommonId;
            // The null check comes first because Dictionary.TryGetValue throws on a null key.
            if (senderId == null || !GPlayNameToCommon.TryGetValue(senderId, out senderCommonId))
            {
                return;
            }
            // The type is the second byte; the version byte at index 0 is not checked. Each branch
            // requires an exact length, so a known type with the wrong size is silently ignored.
            char messageType = (char)data[1];
            // An update is 2 header bytes plus six 4-byte floats (2 + 24 = 26), decoded in the
            // machine byte order that BitConverter also used when sending.
            if (messageType == 'U' && data.Length == UpdateMessageLength)
            {
                //position comes in as bytes 2-5, 6-9 and 10-13
                float positionX = BitConverter.ToSingle(data, 2);
                float positionY = BitConverter.ToSingle(data, 6);
                float positionZ = BitConverter.ToSingle(data, 10);
                //rotation comes in as bytes 14-17, 18-21 and 22-25
                float rotationX = BitConverter.ToSingle(data, 14);
                float rotationY = BitConverter.ToSingle(data, 18);
                float rotationZ = BitConverter.ToSingle(data, 22);
                if (UpdateListener != null)
                {
                    UpdateListener.UpdateReceived(senderCommonId, positionX, positionY, positionZ, rotationX, rotationY, rotationZ);
                }
            }
            else if (messageType == 'A' && data.Length == AnimationMessageLength)
            {
                //animation type comes in as bytes 2-5
                int animationType = BitConverter.ToInt32(data, 2);
                // An animation message is 2 header bytes plus one int, 6 bytes in total.
                Debug.Log("Player " + senderCommonId + " using animation:" + animationType);
                if (UpdateListener != null)
                {
                    UpdateListener.AnimationUpdateReceived(senderCommonId, animationType);
                }
            }
            else if (messageType == 'D' && data.Length == ActionMessageLength)
            {
                // An action message is 2 header bytes, the action int at offset 2 and the target
                // int at offset 6, 10 bytes in total.
                int actionType = BitConverter.ToInt32(data, 2);
                int actionTarget = BitConverter.ToInt32(data, 6);
                Debug.Log("Player " + senderCommonId + " making action:" + actionType + " on object: " + actionTarget);
                if (UpdateListener != null)
                {
                    UpdateListener.ActionUpdateReceived(senderCommonId, actionType, actionTarget);
                }
            }
            else if (messageType == 'H' && data.Length == HostInfoMessageLength)
            {

                // A host message carries only the 2-byte header, so the sender's identity is its
                // whole content.
                if (UpdateListener != null)
                {
                    UpdateListener.HostInfoReceived(senderCommonId);
                }
            }
            else if (messageType == 'J' && data.Length >= 6)
            {
                // The int at offset 2 counts the UTF-16 characters that follow from offset 6, at 2
                // bytes each. For a 26-byte message at most (26 - 6) / 2 = 10 characters fit, so a
                // count of 11 or a negative count drops the message.
                int messageLength = BitConverter.ToInt32(data, 2);
                if (messageLength < 0 || messageLength > (data.Length - 6) / 2)
                {
                    return;
                }
                string encryptedMessage = string.Empty;
                for (int i = 0; i < messageLength; i++)
                {
                    encryptedMessage += BitConverter.ToChar(data, 6 + 2 * i);
                }
                // Uses the same AES key accessor as SendEncryptedJsonMessage, then passes the
                // plain JSON text to JsonMessagesManager through the GameManager's DataManager.
                string decryptedMessage = AES.Decrypt(encryptedMessage, AES.GetSecretFileDecryptionSecretGp);
                _gameManager.DataManager.JsonMessagesManager.JsonMessageReceived(decryptedMessage);
            }
        }

        #region Sending data

        /// <summary>
        /// Builds the 26-byte layout that the 'U' branch of OnRealTimeMessageReceived expects:
        /// version, type, position x/y/z, then rotation x/y/z.
        /// </summary>
        public void SendMyUpdate(Vector3 position, Vector3 rotation)
        {
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            _updateMessage.Clear();
            //first we add the version
            _updateMessage.Add(ProtocolVersion);
            //then we add the type of message this is
            _updateMessage.Add(Convert.ToByte('U'));
            //then an encoded float to represent x
            _updateMessage.AddRange(BitConverter.GetBytes(position.x));
            //then an encoded float to represent y
            _updateMessage.AddRange(BitConverter.GetBytes(position.y));
            //then an encoded float to represent z
            _updateMessage.AddRange(BitConverter.GetBytes(position.z));
            //then an encoded float to represent x
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.x));
            //then an encoded float to represent y
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.y));
            //then an encoded float to represent z
            _updateMessage.AddRange(BitConverter.GetBytes(rotation.z));
            //finally convert the array to a byte[] and send it to everyone in our room
            byte[] messageToSend = _updateMessage.ToArray();
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, messageToSend);
        }

        /// <summary>
        /// Produces 6 bytes: version, 'A', then the 4-byte animation int read back at offset 2.
        /// </summary>
        public void SendMyAnimationUpdate(int animationType)
        {
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            _animationMessage.Clear();
            //first we add the version
            _animationMessage.Add(ProtocolVersion);
            //then we add the type of message this is
            _animationMessage.Add(Convert.ToByte('A'));
            _animationMessage.AddRange(BitConverter.GetBytes(animationType));
            byte[] messageToSend = _animationMessage.ToArray();
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, messageToSend);
        }

        /// <summary>
        /// Writes the action before the target, the same order in which the receiver reads offsets
        /// 2 and 6, for 10 bytes in total.
        /// </summary>
        public void SendMyActionUpdate(int actionType, int targetObjectId)
        {            
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            _actionMessage.Clear();
            //first we add the version
            _actionMessage.Add(ProtocolVersion);
            //then we add the type of message this is
            _actionMessage.Add(Convert.ToByte('D'));
            _actionMessage.AddRange(BitConverter.GetBytes(actionType));
            _actionMessage.AddRange(BitConverter.GetBytes(targetObjectId));
            byte[] messageToSend = _actionMessage.ToArray();
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(false, messageToSend);
        }

        /// <summary>
        /// Sends only the 2-byte header, reliably, unlike the position, animation and action
        /// updates, which are sent with isReliable false.
        /// </summary>
        public void SendImHostInfo()
        {
            if (!LocalMpGameWasStarted)
            {
                return;
            }
            _hostInfoMessage.Clear();
            //first we add the version
            _hostInfoMessage.Add(ProtocolVersion);
            //then we add the type of message this is
            _hostInfoMessage.Add(Convert.ToByte('H'));
            byte[] messageToSend = _hostInfoMessage.ToArray();
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, messageToSend);
        }

        /// <summary>
        /// Written as the first byte of every outgoing message.
        /// </summary>
        private const byte ProtocolVersion = 1;

        /// <summary>
        /// Not gated by LocalMpGameWasStarted. The length field counts characters of the encrypted
        /// string, and each character is written as 2 bytes, so a 10-character ciphertext gives 6 +
        /// 20 = 26 bytes.
        /// </summary>
        public void SendEncryptedJsonMessage(string jsonText)
        {
            string encryptedMessage = AES.Encrypt(jsonText, AES.GetSecretFileDecryptionSecretGp);

            int messageLength = encryptedMessage.Length;
            // A new list sized exactly 6 + 2 × length for this message.
            _jsonMessage = new List<byte>(6 + 2 * messageLength);
            _jsonMessage.Add(ProtocolVersion);
            _jsonMessage.Add(Convert.ToByte('J'));
            _jsonMessage.AddRange(BitConverter.GetBytes(messageLength));
            for (int i = 0; i < messageLength; i++)
            {
                _jsonMessage.AddRange(BitConverter.GetBytes(encryptedMessage[i]));
            }
            byte[] messageToSend = _jsonMessage.ToArray();
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, messageToSend);
            ConsoleLogger.Instance.ShowLogText("Message Json send");
        }

        /// <summary>
        /// Full message sizes including the 2-byte header; the receiver compares data.Length
        /// against these exact values.
        /// </summary>
        private const int WorldItemMessageLength = 30;
        private List<byte> _worldItemMessage;
        private const int RemoveWorldItemMessageLength = 6;
        private List<byte> _removeWorldItemMessage;
        private const int AnimationMessageLength = 6;
        private List<byte> _animationMessage;
        private const int ActionMessageLength = 10;
        private List<byte> _actionMessage;
        private const int UpdateMessageLength = 26;
        private List<byte> _updateMessage;
        private const int HostInfoMessageLength = 2;
        private List<byte> _hostInfoMessage;
        private List<byte> _jsonMessage;
        #endregion

        /// <summary>
        /// Records our own participant id, which OnRealTimeMessageReceived needs in order to ignore
        /// its own messages.
        /// </summary>
        public void SetupMultiplayerGame()
        {
            MyParticipantId = GetMyParticipantId();
            List<Participant> list = GetAllPlayers();
            for (int i = 0; i < list.Count; i++)
            {
                string participantId = list[i].ParticipantId;
                if (participantId == MyParticipantId)
                {
                }
                else
                {
                }
            }
        }
        /// <summary>
        /// Used to reach the JsonMessagesManager that receives decrypted JSON messages.
        /// </summary>
        private GameManager _gameManager;
    }
}
