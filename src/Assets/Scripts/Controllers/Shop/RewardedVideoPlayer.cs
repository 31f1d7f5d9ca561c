/*
 * Plays Unity Ads rewarded videos for in-game money. Start initializes Ads when supported, and
 * Initialize must supply the GameManager before any result arrives. PlayAd uses a flag to refuse
 * overlapping requests, then a coroutine polls every 0.1 s, up to 5 s, for an ad to be ready. It
 * shows the ad or an error panel. The result callback grants 30 money and logs analytics only for
 * a finished ad; a skipped or failed ad shows a warning panel instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using Assets.Scripts.UI.MainMenuControllers;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Shop
{
    public class RewardedVideoPlayer : MonoBehaviour
    {
        private GameManager _gameManager;
        private Coroutine _playAdCoroutine;
        /// <summary>
        /// Amount added for each finished ad.
        /// </summary>
        private const int MoneyToWatch = 30;
        private const float WaitForAdTime = 5f;
        /// <summary>
        /// True from an accepted PlayAd until the coroutine ends or StopAd runs, so repeated taps
        /// are ignored.
        /// </summary>
        private bool _tryingToStartAd = false;

        [SerializeField] private bool testMode = false;
        [SerializeField] private string androidGameId = "YOUR_ANDROID_GAME_ID";
        [SerializeField] private string iosGameId = "YOUR_IOS_GAME_ID";

        void Start()
        {
            InitializeAds();
        }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _tryingToStartAd = false;
        }

        /// <summary>
        /// Initializes only on supported platforms and only once; later calls do nothing after Ads
        /// is initialized.
        /// </summary>
        private void InitializeAds()
        {
            if (Advertisement.isSupported)
            {
                if (!Advertisement.isInitialized)
                {
                    Advertisement.Initialize(androidGameId, testMode);
                }
            }
        }

        public void PlayAd()
        {
            if (_tryingToStartAd)
            {
                return;
            }    
            _tryingToStartAd = true;

            // When Ads is not initialized yet, this starts initialization and returns without
            // playing, so the caller must call PlayAd again.
            if (!Advertisement.isInitialized)
            {
                InitializeAds();
                _tryingToStartAd = false;
                return;
            }

            _playAdCoroutine = StartCoroutine(PlayAdCoroutine());
        }

        public void StopAd()
        {
            // Does nothing unless PlayAd has started a coroutine. Clearing the flag lets PlayAd
            // run again.
            if (_playAdCoroutine != null)
            {
                StopCoroutine(_playAdCoroutine);
                _tryingToStartAd = false;
            }
        }

        private IEnumerator PlayAdCoroutine()
        {
            // Waits about 50 steps of 0.1 s at most. WaitForSeconds uses scaled time, so the wait
            // does not advance while Time.timeScale is 0.
            for (float currentAdWaitTime = 0f; !Advertisement.IsReady() && currentAdWaitTime < WaitForAdTime; currentAdWaitTime += 0.1f)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = VideoAdPlayerHandleShowResult;
                Advertisement.Show(options);


            }
            else
            {
                ShowErrorWindow();
            }

            // The flag clears once Show has been called or the error panel shown, not when the
            // result callback arrives.
            _tryingToStartAd = false;
        }

        private void ShowErrorWindow()
        {
            // Passes a localization key as the panel's "text" entry.
            UiWarningDialogPanel warningPanel = UiMenuPanel.ShowPanel("WarningDialogPanel") as UiWarningDialogPanel;
            warningPanel.Init(new Dictionary<string, object> { { "text", "ui-ads_not_available" } });
        }

        //Callback
        void VideoAdPlayerHandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    {
                        // The new total is the current amount plus 30, for example 120 becomes
                        // 150. WriteMoney receives both the total and the amount added.
                        int currentMoney = _gameManager.GameMoney.GetMoneyAmount();
                        currentMoney += MoneyToWatch;
                        _gameManager.GameMoney.WriteMoney(currentMoney, MoneyToWatch);
                    }
                    break;
                // A skipped ad grants nothing and shows the "ui-ad_was_skipped" warning.
                case ShowResult.Skipped:
                    {
                        //Money for watching not given.
                        UiWarningDialogPanel warningPanel = UiMenuPanel.ShowPanel("WarningDialogPanel") as UiWarningDialogPanel;
                        warningPanel.Init(new Dictionary<string, object> { { "text", "ui-ad_was_skipped" } });
                        Debug.Log("The ad was skipped before reaching the end.");
                    }
                    break;
                case ShowResult.Failed:
                    {
                        //Money for watching not given.
                        ShowErrorWindow();

                        Debug.LogError("The ad failed to be shown.");
                    }
                    break;
            }

            //Analytic.
            if (result == ShowResult.Finished)
            {
                _gameManager.DataManager.Analytics.LogEvent("Watch video", "Watch video", "Watch video", 1);
            }
        }
    }
}
