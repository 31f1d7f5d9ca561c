/*
 * Init fetches the Ratings and Achievements controllers from the same GameObject and initializes
 * them. It then configures Google Play Games with saved games enabled, activates it as the Social
 * platform and starts authentication if the user is not signed in. A successful sign-in stores the
 * user id through NetworkService and sets IsInitialized.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Network;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Controllers
{
    public class SocialManager : MonoBehaviour
    {
        /// <summary>
        /// Set only by the successful authentication callback; Init does not set it when the local
        /// user is already authenticated.
        /// </summary>
        public bool IsInitialized { get; set; }

        #region SocialVars

        public AchievementsController AchievementsController;
        public RatingsController RatingsController;

        #endregion

        private GameManager _gameManager;
        
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            #region GooglePlay
            // Both controllers must be components on this same GameObject, because GetComponent
            // only searches here.
            RatingsController = gameObject.GetComponent<RatingsController>();
            RatingsController.Init(gameManager);

            AchievementsController = gameObject.GetComponent<AchievementsController>();
            AchievementsController.Init(gameManager);

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration
               .Builder()
               .EnableSavedGames()
               .Build();

            PlayGamesPlatform.InitializeInstance(config);
            // Activate makes PlayGamesPlatform the active Social platform, so the Social.localUser
            // calls below go through Google Play Games.
            PlayGamesPlatform.Activate();

            if (!Social.localUser.authenticated)
            {
                // Authentication finishes asynchronously, so the user id is saved and
                // IsInitialized set after Init has returned.
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        _gameManager.NetworkService.SaveUserId(Social.localUser.id);
                        IsInitialized = true;
                    }
                });
            }
            #endregion
        }
    }
}
