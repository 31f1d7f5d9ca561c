/*
 * Tracks one Google Play Games achievement. CurrentValue holds the local progress, and ServerValue
 * holds the part the server has confirmed. Progress is always applied locally, and it is reported
 * to Play Games only while the local user is authenticated. An achievement round-trips through
 * JSON via GetSerializedJson and DeserializeJson, which use the same field keys.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.WorkWithFiles;
using GooglePlayGames;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class Achievement
    {
        private GameManager _gameManager;

        public Achievement(string googleId, string name, int currentValue, int targetValue, int serverValue,
            AchievementType type, GameManager gameManager)
        {
            GoolgeID = googleId;
            Name = name;
            CurrentValue = currentValue;
            TargetValue = targetValue;
            ServerValue = serverValue;
            Type = type;
            _gameManager = gameManager;
        }

        public string GoolgeID { get; private set; }
        public string Name { get; private set; }
        public int CurrentValue { get; set; }
        public int TargetValue { get; private set; }
        public int ServerValue { get; set; }
        public AchievementType Type { get; private set; }

        public void Increment(int amount)
        {
            // Local progress moves up even when the user is offline or the report fails.
            CurrentValue += amount;
            if (Social.localUser.authenticated)
            {
                PlayGamesPlatform.Instance.IncrementAchievement(GoolgeID, amount, success =>
                {
                    if (success)
                    {
                        // ServerValue grows only when Play Games confirms the increment, so it can
                        // lag behind CurrentValue.
                        ServerValue += amount;
                    }
                });
            }
        }

        public void Unlock()
        {
            // Unlocking jumps local progress straight to the target and reports 100 percent
            // completion.
            CurrentValue = TargetValue;
            if (Social.localUser.authenticated)
            {
                Social.ReportProgress(GoolgeID, 100, success => { });
            }
        }

        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            json.AddField("GoogleId", GoolgeID);
            json.AddField("Name", Name);
            json.AddField("CurrentValue", CurrentValue);
            json.AddField("TargetValue", TargetValue);
            json.AddField("ServerValue", ServerValue);
            json.AddField("Type", Type.ToString());
            return json;
        }

        /// <summary>
        /// Any missing field falls back to an empty string or 0. The type string is converted back
        /// by AchievementsController.
        /// </summary>
        public static Achievement DeserializeJson(JSONObject json, GameManager gameManager)
        {
            return new Achievement(
                json.GetStringField("GoogleId", string.Empty),
                json.GetStringField("Name", string.Empty),
                json.GetIntField("CurrentValue", 0),
                json.GetIntField("TargetValue", 0),
                json.GetIntField("ServerValue", 0),
                AchievementsController.StringToAchivementType(json.GetStringField("Type", string.Empty)),
                gameManager);
        }
    }
}
