/*
 * Contract for the online account and save service, covering accounts, settings, saved games,
 * ratings, achievements, money, purchase records and reference data. Initialize takes the game
 * manager; User, LoginStatus and ReadyToPlay expose the current session state.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Network.Models;

namespace Assets.Scripts.Network
{
    public interface IApiService
    {
        string LocalUserData { get; set; }

        LoginRequestStatus LoginStatus { get; set; }

        ParseUser User { get; set; }

        bool ReadyToPlay { get; set; }

        void Initialize(GameManager gameManager);

        /// <summary>
        /// Create the random user.
        /// </summary>
        void CreateRandomUser();

        /// <summary>
        /// Creates the new user (SignUp) and login.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        void SignUpAndLogin(string userName, string password);

        /// <summary>
        /// Login the specified userName and password.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        void LogIn(string userName, string password, string sesstionToken = "");

        void LogOut();

        void ChangeUserName(string userName);

        /// <summary>
        /// Settings travel both ways as a JSONObject, read here and sent by SendSettings.
        /// </summary>
        JSONObject GetSettings();

        void SendSettings(JSONObject jSonObj);

        /// <summary>
        /// Saves are opaque strings; LoadSavedGame returns the same string form.
        /// </summary>
        void SaveGame(string saveData);

        string LoadSavedGame();

        /// <summary>
        /// Sends one integer per rating category, along with a separate delete key string.
        /// </summary>
        void SaveRatings(Dictionary<RatingType, int> ratings, string deleteKey);

        void GetAllRatings();

        void SetAchievementsProgress(Dictionary<AchievementType, Achievement> achievements, string deleteKey);

        void GetAllAchievements();

        /// <summary>
        /// Money is written as an integer but GetMoney returns it as a string.
        /// </summary>
        void UpdateMoney(int capsData);

        string GetMoney();

        List<string> GetRealInAppPurchaseHistory();

        void WriteMoneyPurchase(string transactionId);

        void WriteItemsPurchases(string name);

        void SaveUserId(string id);

        /// <summary>
        /// Receives the local reference version number alongside the game manager.
        /// </summary>
        void LoadReferences(int localRefVersion, GameManager gameManager);

        bool IsUserLoggedIn();

        /// <summary>
        /// banned defaults to 0 when the caller omits it.
        /// </summary>
        void CreateDefaultUserModel(int banned = 0);

        string GenerateUserName();

        string GeneratePassword();
    }
}
