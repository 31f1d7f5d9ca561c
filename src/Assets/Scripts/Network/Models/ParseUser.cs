using System.Collections.Generic;
using Assets.Scripts.Network.Models.ACL;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Network.Models
{
    /// <summary>
    /// The account's user as the Parse server keeps it: the credentials, the session and the game's fields.
    /// </summary>
    public class ParseUser
    {
        public ParseUser(string userName, string password)
        {
            UserName = userName;
            Password = password;
            RealInAppAnalytics = new List<string>();
        }

        public ParseUser(string json)
        {
            var jsonObj = new JSONObject(json);
            ObjectId = jsonObj.GetStringField("objectId", null);
            SessionToken = jsonObj.GetStringField("sessionToken", null);
            UserName = jsonObj.GetStringField("username", null);
            Password = jsonObj.GetStringField("password", null);
            HasUnsentChanges = jsonObj.GetBoolField("unsent");
            SetFields(jsonObj);
        }

        public string ObjectId { get; set; }
        public string SessionToken { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool IsLoggedIn { get; set; }

        /// <summary>
        /// Set by the game when it changed a field; ParseRestApi then writes the user back.
        /// </summary>
        public bool IsDirty { get; set; }

        /// <summary>
        /// Changes kept on this machine only, because the server could not take them yet.
        /// </summary>
        public bool HasUnsentChanges { get; set; }

        public int Banned { get; set; }
        public JSONObject Settings { get; set; }
        public string SaveData { get; set; }
        public string Money { get; set; }
        public int LastTransactionId { get; set; }
        public List<string> RealInAppAnalytics { get; set; }
        public int BoughtItemsAfterInApp { get; set; }
        public JSONObject Ratings { get; set; }
        public JSONObject Achievements { get; set; }
        public ACL.ACL ACL { get; set; }

        /// <summary>
        /// Takes the game's fields from a user as the server sends it.
        /// </summary>
        public void SetFields(JSONObject json)
        {
            Banned = json.GetIntField("banned");
            Settings = GetObjectField(json, "settings");
            SaveData = json.GetStringField("saveData", null);
            Money = json.GetStringField("money", null);
            LastTransactionId = json.GetIntField("lastTransactionId");
            RealInAppAnalytics = json.GetListStringField("realInAppAnalytics");
            BoughtItemsAfterInApp = json.GetIntField("boughtItemsAfterInApp");
            Ratings = GetObjectField(json, "ratings");
            Achievements = GetObjectField(json, "achievements");
            var acl = GetObjectField(json, "ACL");
            ACL = acl == null ? null : new ACL.ACL(acl.ConvertToDictStringObject());
        }

        /// <summary>
        /// The game's fields, as they are sent to the server.
        /// </summary>
        public JSONObject GetFieldsJson()
        {
            var json = new JSONObject();
            json.AddField("banned", Banned);
            if (Settings != null)
                json.AddField("settings", Settings);
            if (SaveData != null)
                json.AddField("saveData", SaveData);
            if (Money != null)
                json.AddField("money", Money);
            json.AddField("lastTransactionId", LastTransactionId);
            var analytics = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var record in RealInAppAnalytics)
                analytics.Add(new JSONObject(JSONObject.Type.STRING) { str = record });
            json.AddField("realInAppAnalytics", analytics);
            json.AddField("boughtItemsAfterInApp", BoughtItemsAfterInApp);
            if (Ratings != null)
                json.AddField("ratings", Ratings);
            if (Achievements != null)
                json.AddField("achievements", Achievements);
            if (ACL != null)
                json.AddField("ACL", ACL.Serialize());
            return json;
        }

        /// <summary>
        /// The whole user, as it is kept on this machine.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            var json = GetFieldsJson();
            json.AddField("username", UserName);
            json.AddField("password", Password);
            if (ObjectId != null)
                json.AddField("objectId", ObjectId);
            if (SessionToken != null)
                json.AddField("sessionToken", SessionToken);
            json.AddField("unsent", HasUnsentChanges);
            return json;
        }

        /// <summary>
        /// Parse's rule for a user: the user itself may read and write it.
        /// </summary>
        public void SetOwnerAcl()
        {
            ACL = new ACL.ACL(new List<AccesPolicy> { new AccesPolicy(ObjectId, true, true) });
        }

        private static JSONObject GetObjectField(JSONObject json, string key)
        {
            var field = json[key];
            return field != null && field.type == JSONObject.Type.OBJECT ? field : null;
        }
    }
}
