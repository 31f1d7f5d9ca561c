/*
 * Keeps a single ParseUser in step between this machine and the account server. Sign-up and log-in
 * fill in its object id and session token; game code then changes its fields and sets IsDirty, and
 * the next Update sends them through SaveUser after writing a local copy to PlayerPrefs. A
 * SaveUser write that fails leaves HasUnsentChanges set, and the next successful log-in keeps the
 * local fields and pushes them up instead of taking the server's. Initialize must run before any
 * request, and User must be set before sign-up or log-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Network.Models;
using Assets.Scripts.WorkWithFiles;
using RestSharp;
using UnityEngine;

namespace Assets.Scripts.Network
{
    /// <summary>
    /// The online account on a Parse server, through its REST API. RestSharp answers on its own threads;
    /// the answers are handled here in Update, on the game's thread.
    /// </summary>
    public class ParseRestApi : MonoBehaviour, IApiService
    {
        /// <summary>
        /// PlayerPrefs key of the user's local JSON copy.
        /// </summary>
        private const string LOCAL_USER_DATA = "LocalUserData";
        /// <summary>
        /// Header that carries the session token on requests made as the logged-in user.
        /// </summary>
        private const string SESSION_TOKEN_HEADER = "X-Parse-Session-Token";

        /// <summary>
        /// The account server's address: the setting GAME_SERVER_URL, else the server on this machine.
        /// </summary>
        public static string ServerUrl
        {
            get
            {
                // An unset or empty variable falls back to the default address.
                var url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
                return string.IsNullOrEmpty(url) ? "http://127.0.0.1:8765/" : url;
            }
        }

        private RestClient _client;
        /// <summary>
        /// Answers from RestSharp's threads wait here until Update runs them; each access takes a
        /// lock on the queue itself.
        /// </summary>
        private readonly Queue<Action> _answers = new Queue<Action>();

        public string LocalUserData
        {
            // Gives an empty string when no copy has been stored yet.
            get { return PlayerPrefs.GetString(LOCAL_USER_DATA); }
            set
            {
                // Saved at once, so the copy is on disk even if the game stops soon after.
                PlayerPrefs.SetString(LOCAL_USER_DATA, value);
                PlayerPrefs.Save();
            }
        }

        public LoginRequestStatus LoginStatus { get; set; }

        public ParseUser User { get; set; }

        public bool ReadyToPlay { get; set; }

        public void Initialize(GameManager gameManager)
        {
            // Each request built later is relative to this base address and times out after 5000
            // milliseconds.
            _client = new RestClient(ServerUrl);
            _client.Timeout = 5000;
        }

        private void Update()
        {
            // Drains every queued answer in arrival order, including any that arrive while the
            // loop runs.
            while (true)
            {
                Action answer;
                lock (_answers)
                {
                    if (_answers.Count == 0)
                        break;
                    answer = _answers.Dequeue();
                }
                // Run outside the lock, so RestSharp threads can keep queueing while a handler
                // works.
                answer();
            }

            // Runs after the answers, so a change they made, such as a sign-up's new ACL, goes out
            // in this same frame.
            if (User != null && User.IsDirty)
                SaveUser();
        }

        public void CreateRandomUser()
        {
            // Fresh random credentials; the sign-up then logs in with them.
            CreateDefaultUserModel();
            SignUpAndLogin(User.UserName, User.Password);
        }

        public void SignUpAndLogin(string userName, string password)
        {
            LoginStatus = LoginRequestStatus.Started;
            User.UserName = userName;
            User.Password = password;
            // The old id, token and ACL are cleared, so the body built next carries no ACL from a
            // previous account.
            User.ObjectId = null;
            User.SessionToken = null;
            User.ACL = null;

            // The body is the game fields plus the credentials, so a new account starts with the
            // current progress.
            var body = User.GetFieldsJson();
            body.AddField("username", userName);
            body.AddField("password", password);
            var request = new RestRequest("users", Method.POST);
            request.AddParameter("application/json", body.ToString(), ParameterType.RequestBody);
            Send(request, response =>
            {
                if (!Succeeded(response, "Sign up"))
                {
                    LoginStatus = LoginRequestStatus.None;
                    return;
                }
                var json = new JSONObject(response.Content);
                User.ObjectId = json.GetStringField("objectId");
                User.SessionToken = json.GetStringField("sessionToken");
                // The owner ACL needs the new ObjectId, so it is set only after the id is read;
                // marking the user dirty below sends it and writes the local copy on the next
                // Update.
                User.SetOwnerAcl();
                OnLoggedIn();
                User.IsDirty = true;
            });
        }

        public void LogIn(string userName, string password, string sesstionToken = "")
        {
            LoginStatus = LoginRequestStatus.Started;
            RestRequest request;
            // With no stored token, log in by name and password; with a token, ask the server
            // whose token it is.
            if (string.IsNullOrEmpty(sesstionToken))
            {
                request = new RestRequest("login", Method.GET);
                request.AddQueryParameter("username", userName);
                request.AddQueryParameter("password", password);
            }
            else
            {
                request = new RestRequest("users/me", Method.GET);
                request.AddHeader(SESSION_TOKEN_HEADER, sesstionToken);
            }
            Send(request, response =>
            {
                // Set on every answer, including failures and the not-found case.
                ReadyToPlay = true;
                // Only a real 404 from the server counts as an unknown user; a timeout does not
                // complete and falls to the failure branch. The same credentials then create the
                // account.
                if (response.ResponseStatus == ResponseStatus.Completed && response.StatusCode == HttpStatusCode.NotFound)
                {
                    Debug.LogWarning("User " + userName + " is not on the server, sign it up");
                    LoginStatus = LoginRequestStatus.UserNotFound;
                    SignUpAndLogin(userName, password);
                    return;
                }
                if (!Succeeded(response, "Log in"))
                {
                    LoginStatus = LoginRequestStatus.None;
                    return;
                }
                var json = new JSONObject(response.Content);
                User.ObjectId = json.GetStringField("objectId");
                User.SessionToken = json.GetStringField("sessionToken");
                // Changes made here while the server could not be reached are newer than the server's copy.
                if (User.HasUnsentChanges)
                    User.IsDirty = true;
                else
                    User.SetFields(json);
                OnLoggedIn();
                // Stored locally, now with the new id and token.
                LocalUserData = User.GetSerializedJson().ToString();
            });
        }

        public void LogOut()
        {
            // The token goes into the header before it is cleared below; local state is logged out
            // without waiting for the answer, which is only logged.
            var request = new RestRequest("logout", Method.POST);
            request.AddHeader(SESSION_TOKEN_HEADER, User.SessionToken);
            Send(request, response => Succeeded(response, "Log out"));
            User.IsLoggedIn = false;
            User.SessionToken = null;
            LoginStatus = LoginRequestStatus.None;
            LocalUserData = User.GetSerializedJson().ToString();
        }

        public void ChangeUserName(string userName)
        {
            var fields = new JSONObject();
            fields.AddField("username", userName);
            // The local name changes only after the server accepts it; when no one is logged in,
            // nothing changes.
            UpdateUser(fields, saved =>
            {
                if (!saved)
                    return;
                User.UserName = userName;
                LocalUserData = User.GetSerializedJson().ToString();
            });
        }

        public JSONObject GetSettings()
        {
            return User.Settings;
        }

        /// <summary>
        /// Stored on the user and sent by the next Update, not right away.
        /// </summary>
        public void SendSettings(JSONObject jSonObj)
        {
            User.Settings = jSonObj;
            User.IsDirty = true;
        }

        public void SaveGame(string saveData)
        {
            User.SaveData = saveData;
            User.IsDirty = true;
        }

        public string LoadSavedGame()
        {
            return User.SaveData;
        }

        public void SaveRatings(Dictionary<RatingType, int> ratings, string deleteKey)
        {
            var json = new JSONObject();
            foreach (var rating in ratings)
                json.AddField(rating.Key.ToString(), rating.Value);
            // Kept on the user at once; the PlayerPrefs key is deleted only after the server
            // confirms, so it stays there when the write fails.
            User.Ratings = json;
            var fields = new JSONObject();
            fields.AddField("ratings", json);
            UpdateUser(fields, saved =>
            {
                if (saved)
                    PlayerPrefs.DeleteKey(deleteKey);
            });
        }

        public void GetAllRatings()
        {
            // Replaces the local ratings with the server's field; nothing happens when no one is
            // logged in or the request fails.
            GetMe(json => User.Ratings = json["ratings"]);
        }

        public void SetAchievementsProgress(Dictionary<AchievementType, Achievement> achievements, string deleteKey)
        {
            var json = new JSONObject();
            foreach (var achievement in achievements)
                json.AddField(achievement.Key.ToString(), achievement.Value.GetSerializedJson());
            User.Achievements = json;
            var fields = new JSONObject();
            fields.AddField("achievements", json);
            UpdateUser(fields, saved =>
            {
                if (saved)
                    PlayerPrefs.DeleteKey(deleteKey);
            });
        }

        public void GetAllAchievements()
        {
            GetMe(json => User.Achievements = json["achievements"]);
        }

        public void UpdateMoney(int capsData)
        {
            // Money is kept as encrypted text rather than a number, and it goes out with the next
            // Update.
            User.Money = AES.Encrypt(capsData.ToString(), "MONEY_KEY_PLACEHOLDER");
            User.IsDirty = true;
        }

        public string GetMoney()
        {
            return User.Money;
        }

        public List<string> GetRealInAppPurchaseHistory()
        {
            return User.RealInAppAnalytics;
        }

        public void WriteMoneyPurchase(string transactionId)
        {
            // Appended on the server with Parse's Add operation; the id is not kept on the local
            // user.
            UpdateUser(AddToArray("moneyPurchases", transactionId));
        }

        public void WriteItemsPurchases(string name)
        {
            // The counter goes out with the next dirty save, while the item name is appended right
            // away.
            User.BoughtItemsAfterInApp += 1;
            User.IsDirty = true;
            UpdateUser(AddToArray("itemsPurchases", name));
        }

        public void SaveUserId(string id)
        {
            var fields = new JSONObject();
            fields.AddField("googlePlayId", id);
            // Sent only to the server; ParseUser has no field for it, so the local copy never
            // holds it.
            UpdateUser(fields);
        }

        public void LoadReferences(int localRefVersion, GameManager gameManager)
        {
            // The status moves through LoadingRefsInfo and RefsInfoReady, then either straight to
            // RefsFileWritten or through RefsFileLoading and RefsFileLoaded to RefsFileWritten; a
            // failed request ends in RefsLoadFailed.
            gameManager.RefLoadStatus = RefLoadStatus.LoadingRefsInfo;
            Send(new RestRequest("refs/version", Method.GET), response =>
            {
                if (!Succeeded(response, "Reference version"))
                {
                    gameManager.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
                    return;
                }
                var remoteRefVersion = new JSONObject(response.Content).GetIntField("version");
                gameManager.ReferencesManager.RemoteRefVersion = remoteRefVersion;
                gameManager.RefLoadStatus = RefLoadStatus.RefsInfoReady;
                Debug.Log("Reference version: local " + localRefVersion + ", server " + remoteRefVersion);
                // Example: local 3 and server 3 need nothing; local 3 and server 4 download the
                // whole file and write its raw bytes over LocalRefsPath.
                if (remoteRefVersion <= localRefVersion)
                {
                    // The file at LocalRefsPath is already the server's set.
                    gameManager.RefLoadStatus = RefLoadStatus.RefsFileWritten;
                    return;
                }

                gameManager.RefLoadStatus = RefLoadStatus.RefsFileLoading;
                Send(new RestRequest("refs", Method.GET), file =>
                {
                    if (!Succeeded(file, "Reference download"))
                    {
                        gameManager.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
                        return;
                    }
                    gameManager.RefLoadStatus = RefLoadStatus.RefsFileLoaded;
                    File.WriteAllBytes(gameManager.ReferencesManager.LocalRefsPath, file.RawBytes);
                    gameManager.RefLoadStatus = RefLoadStatus.RefsFileWritten;
                });
            });
        }

        public bool IsUserLoggedIn()
        {
            return User != null && User.IsLoggedIn;
        }

        public void CreateDefaultUserModel(int banned = 0)
        {
            // Replaces any current user, so the previous user's credentials and fields are
            // dropped.
            User = new ParseUser(GenerateUserName(), GeneratePassword());
            User.Banned = banned;
            LoginStatus = LoginRequestStatus.None;
        }

        public string GenerateUserName()
        {
            // Format N gives 32 hex digits without hyphens; the first 10 follow the prefix, for a
            // name 14 characters long.
            return "user" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public string GeneratePassword()
        {
            return Guid.NewGuid().ToString("N");
        }

        private void OnLoggedIn()
        {
            User.IsLoggedIn = true;
            LoginStatus = LoginRequestStatus.LoggedIn;
            Debug.Log("Logged in as " + User.UserName);
        }

        /// <summary>
        /// Keeps the changed user on this machine and writes its fields to the server.
        /// </summary>
        private void SaveUser()
        {
            // IsDirty is cleared before sending, so a change made while the request is out marks
            // the user again and causes another save. The unsent flag is stored locally first, so
            // stopping before the answer still leaves it set.
            User.IsDirty = false;
            User.HasUnsentChanges = true;
            LocalUserData = User.GetSerializedJson().ToString();
            UpdateUser(User.GetFieldsJson(), saved =>
            {
                // On failure the flag stays set, and the next successful LogIn pushes the local
                // fields instead of taking the server's.
                User.HasUnsentChanges = !saved;
                LocalUserData = User.GetSerializedJson().ToString();
            });
        }

        private void UpdateUser(JSONObject fields, Action<bool> onSaved = null)
        {
            // The callback runs at once with false, not through the queue.
            if (!IsUserLoggedIn())
            {
                if (onSaved != null)
                    onSaved(false);
                return;
            }
            // Only the given fields are sent; Parse leaves the other fields as they are.
            var request = new RestRequest("users/" + User.ObjectId, Method.PUT);
            request.AddHeader(SESSION_TOKEN_HEADER, User.SessionToken);
            request.AddParameter("application/json", fields.ToString(), ParameterType.RequestBody);
            Send(request, response =>
            {
                var saved = Succeeded(response, "Update user");
                if (onSaved != null)
                    onSaved(saved);
            });
        }

        private void GetMe(Action<JSONObject> onUser)
        {
            // Skipped when no one is logged in; onUser is not called on failure either.
            if (!IsUserLoggedIn())
                return;
            var request = new RestRequest("users/me", Method.GET);
            request.AddHeader(SESSION_TOKEN_HEADER, User.SessionToken);
            Send(request, response =>
            {
                if (Succeeded(response, "Get user"))
                    onUser(new JSONObject(response.Content));
            });
        }

        /// <summary>
        /// Parse's Add operation: the server appends the value to the array field.
        /// </summary>
        private static JSONObject AddToArray(string key, string value)
        {
            // Example: key itemsPurchases with value axe gives {itemsPurchases: {__op: Add,
            // objects: [axe]}}.
            var objects = new JSONObject(JSONObject.Type.ARRAY);
            objects.Add(new JSONObject(JSONObject.Type.STRING) { str = value });
            var operation = new JSONObject();
            operation.AddField("__op", "Add");
            operation.AddField("objects", objects);
            var fields = new JSONObject();
            fields.AddField(key, operation);
            return fields;
        }

        private void Send(RestRequest request, Action<IRestResponse> onAnswer)
        {
            // Only the enqueue happens on RestSharp's thread; onAnswer itself waits for Update.
            _client.ExecuteAsync(request, response =>
            {
                lock (_answers)
                    _answers.Enqueue(() => onAnswer(response));
            });
        }

        private static bool Succeeded(IRestResponse response, string action)
        {
            if (response.IsSuccessful)
                return true;
            // A completed request with an error status logs the code and body; anything else, such
            // as a timeout or no connection, logs the transport error.
            if (response.ResponseStatus == ResponseStatus.Completed)
                Debug.LogWarning(action + " failed: " + (int)response.StatusCode + " " + response.Content);
            else
                Debug.LogWarning(action + " failed: the server cannot be reached (" + response.ErrorMessage + ")");
            return false;
        }
    }
}
