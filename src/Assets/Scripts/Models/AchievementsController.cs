/*
 * Tracks progress for a fixed set of achievements and pushes it to two places: the game's network
 * service and Google Play Games. Init builds one Achievement per AchievementType. If an encrypted
 * snapshot is stored in PlayerPrefs and the user is logged in, Init restores values from it with
 * FillData and then sends them with SendParseAchievements and SendSocialAchievements. During play,
 * Increment and Unlock change entries in the shared dictionary. SaveLocalAchievements serializes
 * that dictionary back into the same PlayerPrefs key, and GetSerializedJson and
 * StringToAchivementType keep the key names consistent in both directions.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class AchievementsController : MonoBehaviour
    {
        private GameManager _gameManager;
        /// <summary>
        /// One entry per AchievementType except None. It is filled in Init, so every other method
        /// needs Init to have run first.
        /// </summary>
        private Dictionary<AchievementType, Achievement> _achievementsDictionary;
        /// <summary>
        /// PlayerPrefs key that holds the encrypted JSON snapshot. It is also passed to the network
        /// service when sending.
        /// </summary>
        private const string NOT_UPLOADED_ACHIEVEMENTS = "NotUploadedAchievements";

        /// <summary>
        /// Plain JSON text of the last snapshot. SaveLocalAchievements writes it, and Init sets it
        /// from decrypted PlayerPrefs data before FillData parses it.
        /// </summary>
        public string CurrentAchievementsString { get; set; }

        /// <summary>
        /// Rebuilds the dictionary from scratch, so any progress held earlier is discarded until
        /// FillData restores it.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            _achievementsDictionary = new Dictionary<AchievementType, Achievement>();
            _achievementsDictionary.Add(AchievementType.Lumberjack,
                new Achievement("ACHIEVEMENT_ID_LUMBERJACK", "lumberjack", 0, 1000, 0, AchievementType.Lumberjack, _gameManager));
            _achievementsDictionary.Add(AchievementType.Miner,
                new Achievement("ACHIEVEMENT_ID_MINER", "miner", 0, 1000, 0, AchievementType.Miner, _gameManager));
            _achievementsDictionary.Add(AchievementType.BeginnerHunter, new Achievement("ACHIEVEMENT_ID_BEGINNER_HUNTER",
                "beginner_hunter", 0, 3, 0, AchievementType.BeginnerHunter, _gameManager));
            _achievementsDictionary.Add(AchievementType.Hunter,
                new Achievement("ACHIEVEMENT_ID_HUNTER", "hunter", 0, 1, 0, AchievementType.Hunter, _gameManager));
            _achievementsDictionary.Add(AchievementType.ProfessionalHunter, new Achievement("ACHIEVEMENT_ID_PROFESSIONAL_HUNTER",
                "professional_hunter", 0, 10, 0, AchievementType.ProfessionalHunter, _gameManager));
            _achievementsDictionary.Add(AchievementType.Firemage,
                new Achievement("ACHIEVEMENT_ID_FIREMAGE", "firemage", 0, 1, 0, AchievementType.Firemage, _gameManager));
            _achievementsDictionary.Add(AchievementType.Watermage,
                new Achievement("ACHIEVEMENT_ID_WATERMAGE", "watermage", 0, 1, 0, AchievementType.Watermage, _gameManager));
            _achievementsDictionary.Add(AchievementType.Workman,
                new Achievement("ACHIEVEMENT_ID_WORKMAN", "workman", 0, 500, 0, AchievementType.Workman, _gameManager));
            _achievementsDictionary.Add(AchievementType.Bowman,
                new Achievement("ACHIEVEMENT_ID_BOWMAN", "bowman", 0, 100, 0, AchievementType.Bowman, _gameManager));
            _achievementsDictionary.Add(AchievementType.Richman,
                new Achievement("ACHIEVEMENT_ID_RICHMAN", "richman", 0, 100000, 0, AchievementType.Richman, _gameManager));
            _achievementsDictionary.Add(AchievementType.RabbitLover, new Achievement("ACHIEVEMENT_ID_RABBIT_LOVER",
                "rabbit_hunter", 0, 100000, 0, AchievementType.RabbitLover, _gameManager));

            Debug.Log("PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS) " +
                      PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS));

            //check if we have saved achievements in local storage
            if (PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS) && _gameManager.NetworkService.User.IsLoggedIn)
            {
                var notUploadedAchievements = PlayerPrefs.GetString(NOT_UPLOADED_ACHIEVEMENTS);
                // The stored string is encrypted, so it must be decrypted with the same key that
                // SaveLocalAchievements used before it can be parsed as JSON.
                CurrentAchievementsString = AES.Decrypt(notUploadedAchievements, "ACHIEVEMENTS_KEY_PLACEHOLDER");
                Debug.Log("ACHIEVEMENTS FROM LOCAL" + CurrentAchievementsString);

                // FillData has to run before both sends, because they read CurrentValue and
                // ServerValue from the dictionary it updates.
                FillData();
                SendParseAchievements();
                SendSocialAchievements();
            }
        }

        /// <summary>
        /// Parses CurrentAchievementsString as a JSON object keyed by enum names and copies only
        /// CurrentValue and ServerValue into the existing entries. Every other field of each entry
        /// keeps the value Init gave it.
        /// </summary>
        public void FillData()
        {
            JSONObject json = new JSONObject(CurrentAchievementsString);
            var achievementDict = json.ConvertToDictStringObject();
            foreach (var achievement in achievementDict)
            {
                // A key that is not one of the listed names maps to AchievementType.None. None has
                // no dictionary entry, so the indexer below throws KeyNotFoundException.
                var achievementTypeFromString = StringToAchivementType(achievement.Key);
                var loadedAchievement = Achievement.DeserializeJson(achievement.Value, _gameManager);

                _achievementsDictionary[achievementTypeFromString].CurrentValue = loadedAchievement.CurrentValue;
                _achievementsDictionary[achievementTypeFromString].ServerValue = loadedAchievement.ServerValue;
            }
        }

        /// <summary>
        /// Does nothing unless a social user is authenticated. Counting achievements send a step
        /// increment, and every other type is reported as complete only once its target is reached.
        /// </summary>
        private void SendSocialAchievements()
        {
            Debug.Log("SendSocialAchievements()");
            if (Social.localUser.authenticated)
            {
                foreach (var achievement in _achievementsDictionary)
                {
                    switch (achievement.Key)
                    {
                        case AchievementType.Lumberjack:
                        case AchievementType.Miner:
                        case AchievementType.BeginnerHunter:
                        case AchievementType.Hunter:
                        case AchievementType.ProfessionalHunter:
                        case AchievementType.Workman:
                        case AchievementType.RabbitLover:
                            // Example of the increment: CurrentValue 250 with ServerValue 200
                            // sends 50. If ServerValue is 0, the whole CurrentValue of 250 is sent
                            // and also stored as ServerValue.
                            int increment = 0;
                            if (achievement.Value.ServerValue == 0)
                            {
                                increment = achievement.Value.CurrentValue;
                                achievement.Value.ServerValue = increment;
                            }
                            else
                            {
                                increment = achievement.Value.CurrentValue - achievement.Value.ServerValue;
                            }


                            // The callback ignores the success flag, so a failed increment is
                            // neither retried nor recorded here.
                            GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(
                                achievement.Value.GoolgeID, increment, success => { });
                            break;
                        default:
                            // Firemage, Watermage, Bowman and Richman land here. They are sent
                            // only when CurrentValue reaches TargetValue; until then nothing is
                            // reported.
                            if (achievement.Value.CurrentValue >= achievement.Value.TargetValue)
                            {
                                // Social.ReportProgress takes a percentage, so 100 marks the
                                // achievement as fully unlocked.
                                Social.ReportProgress(achievement.Value.GoolgeID, 100, success => { });
                            }
                            break;
                    }
                }
            }
        }

        private void SendParseAchievements()
        {
            Debug.Log("SendParseAchievements()");
            // Hands the whole dictionary and the PlayerPrefs key name to the network service.
            _gameManager.NetworkService.SetAchievementsProgress(_achievementsDictionary, NOT_UPLOADED_ACHIEVEMENTS);
        }

        public void ShowUI()
        {
            // Returns silently when no user is signed in. Otherwise the cast below requires that
            // the active social platform is PlayGamesPlatform.
            if (!Social.localUser.authenticated)
            {
                return;
            }

            ((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowAchievementsUI();
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type with no entry, such as None. Progress is kept
        /// only in memory until SaveLocalAchievements runs.
        /// </summary>
        public void Increment(AchievementType achievementType, int amount = 1)
        {
            _achievementsDictionary[achievementType].Increment(amount);
        }

        public void Unlock(AchievementType achievementType)
        {
            _achievementsDictionary[achievementType].Unlock();
        }

        public void ResetAchievements()
        {
        }

        /// <summary>
        /// Each key is the enum name from ToString, which StringToAchivementType maps back, so a
        /// saved snapshot can be read by FillData.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            var json = new JSONObject();
            foreach (var nameAndAchievement in _achievementsDictionary)
            {
                json.AddField(nameAndAchievement.Key.ToString(), nameAndAchievement.Value.GetSerializedJson());
            }

            return json;
        }

        /// <summary>
        /// Overwrites CurrentAchievementsString with the current dictionary state before encrypting
        /// it.
        /// </summary>
        public void SaveLocalAchievements()
        {
            CurrentAchievementsString = GetSerializedJson().ToString();
            Debug.Log("SaveLocalAchievements : "+ CurrentAchievementsString);
            
            PlayerPrefs.SetString(NOT_UPLOADED_ACHIEVEMENTS, AES.Encrypt(CurrentAchievementsString, "ACHIEVEMENTS_KEY_PLACEHOLDER"));
            // Flushes PlayerPrefs to storage immediately instead of waiting for the application to
            // quit.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Inverse of AchievementType.ToString for the eleven stored types. The match is exact and
        /// case-sensitive.
        /// </summary>
        public static AchievementType StringToAchivementType(string input)
        {
            switch (input)
            {
                case "Lumberjack":
                    return AchievementType.Lumberjack;
                case "Miner":
                    return AchievementType.Miner;
                case "Hunter":
                    return AchievementType.Hunter;
                case "BeginnerHunter":
                    return AchievementType.BeginnerHunter;
                case "ProfessionalHunter":
                    return AchievementType.ProfessionalHunter;
                case "Firemage":
                    return AchievementType.Firemage;
                case "Watermage":
                    return AchievementType.Watermage;
                case "Workman":
                    return AchievementType.Workman;
                case "Bowman":
                    return AchievementType.Bowman;
                case "Richman":
                    return AchievementType.Richman;
                case "RabbitLover":
                    return AchievementType.RabbitLover;
            }

            // Any other string, including null, falls through to None.
            return AchievementType.None;
        }
    }
}
