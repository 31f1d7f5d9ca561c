/*
 * Takes the game from its start to the main menu and checks the menu's actions and what a later
 * start reads back from PlayerPrefs and from the NetworkService's local user data. Each test owns
 * its GameStart in a using block. Some pass withServer: true so a login, the server time and the
 * reference set can load, and a test can stop that server partway through. A second ToMenu call
 * plays the part of the next start, and GameStart.Until waits for results that arrive over later
 * frames.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Controllers.GiveawaySystem;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Models;
using Assets.Scripts.UI.MainMenuControllers;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Unlike the level tests, there is no shared field: each test builds its own GameStart, so it
    /// can choose whether a server runs.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void TheStartReachesTheMenuAndShowsThePlayerId()
        {
            using (var start = new GameStart())
            {
                var gameManager = start.ToMenu();
                var panel = UnityEngine.Object.FindObjectOfType<UiMainMenuPanel>();
                // With no server running, the label shows the user name while the user stays
                // logged out.
                Assert.Equal("Player Id: " + gameManager.NetworkService.User.UserName, panel.PlayerIdText.text);
                Assert.False(gameManager.NetworkService.User.IsLoggedIn);
            }
        }

        [Fact]
        public void OptionsAreSavedOnTheAccountAndApplied()
        {
            using (var start = new GameStart())
            {
                var gameManager = start.ToMenu();
                GameStart.Click("OptionsButton");
                // The slider is picked by its title text, since each menu slider uses the same
                // UiMenuSlider component.
                var quality = UnityEngine.Object.FindObjectsOfType<UiMenuSlider>().Single(s => s.Title.text == "Video quality");
                int before = QualitySettings.GetQualityLevel();
                // One click on the scroll bar steps the quality up by one, and the step wraps
                // around.
                UICamera.Click(quality.ScrollBar.gameObject);
                GameStart.Click("SaveAndCloseButton");

                int after = QualitySettings.GetQualityLevel();
                // The new level is (before + 1) % 5. For example, 2 becomes 3 and 4 wraps to 0.
                Assert.Equal((before + 1) % 5, after);
                // The setting is kept on the account as a JSON number, read through .n and cast
                // back to int.
                Assert.Equal(after, (int)gameManager.NetworkService.User.Settings["GraphicsQuality"].n);
                // The local user data is written a little later, so the test waits until the JSON
                // text holds the new value.
                GameStart.Until(() => gameManager.NetworkService.LocalUserData.Contains("\"GraphicsQuality\":" + after));
                Assert.NotNull(UnityEngine.Object.FindObjectOfType<UiMainMenuPanel>());
            }
        }

        [Fact]
        public void ALanguagePickedOnTheMenuRelabelsItAndIsKeptForTheNextStart()
        {
            using (var start = new GameStart())
            {
                var gameManager = start.ToMenu();
                GameStart.Click("LanguageButton");
                var panel = UnityEngine.Object.FindObjectOfType<UiMainMenuPanel>();
                // The click alone relabels the menu that is already open, without a new start.
                Assert.Equal("Новая игра", panel.NewGameButton.GetComponent<UILabel>().text);
                GameStart.Until(() => gameManager.NetworkService.LocalUserData.Contains("\"CurrentLanguage\":\"Russian\""));

                gameManager = start.ToMenu();
                // After the second ToMenu, the saved language is read back and the menu comes up
                // already relabeled.
                Assert.Equal("Russian", gameManager.DataManager.SettingsManager.GetCurrentLanguage());
                panel = UnityEngine.Object.FindObjectOfType<UiMainMenuPanel>();
                Assert.Equal("Новая игра", panel.NewGameButton.GetComponent<UILabel>().text);
            }
        }

        [Fact]
        public void TheDailyBonusIsClaimedOnceAndNotOfferedAgainThatDay()
        {
            using (var start = new GameStart(withServer: true))
            {
                start.ToMenu();
                // The server time arrives asynchronously, so the test waits for it before using
                // it.
                GameStart.Until(() => ServerTimeManager.CurrentServerTime != null);
                // A level entered before the server's time came in leaves the first launch to the next one.
                var time = ServerTimeManager.CurrentServerTime;
                ServerTimeManager.CurrentServerTime = null;
                ServerTimeManager.SetFirstLaunchTime();
                ServerTimeManager.CurrentServerTime = time;
                ServerTimeManager.SetFirstLaunchTime();

                var gameManager = start.ToMenu();
                var money = gameManager.GameMoney.GetMoneyAmount();
                Assert.True(gameManager.GiveawayManager.DailyBonusAvailable);
                GameStart.Click("Day1/GetBonusButton");
                GameStart.Click("Day1/GetBonusBg");
                // The bonus needs both clicks in this order, and it adds 20 to the money.
                Assert.Equal(money + 20, gameManager.GameMoney.GetMoneyAmount());
                // The claim is recorded in PlayerPrefs, where the next start reads it.
                Assert.Equal("1", PlayerPrefs.GetString("TakedDailyBonus"));

                gameManager = start.ToMenu();
                Assert.False(gameManager.GiveawayManager.DailyBonusAvailable);
                // On the next start the first bonus is marked as taken, no bonus is offered, and
                // no bonus panel is shown.
                Assert.Equal(DailyBonusState.Taked, gameManager.GiveawayManager.DailyBonusesModels[0].State);
                Assert.Null(UnityEngine.Object.FindObjectOfType<UiDailyBonusPanel>());
            }
        }

        [Fact]
        public void TheServerTimeIsReadOnADeviceOfAnotherCalendar()
        {
            // DefaultThreadCurrentCulture is shared by the whole process, so it is saved here and
            // restored in finally whatever the test's result.
            var culture = CultureInfo.DefaultThreadCurrentCulture;
            try
            {
                using (new GameStart(withServer: true))
                {
                    // The Date header read on a device whose culture counts years on another calendar.
                    CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("th-TH");
                    ServerTimeManager.CurrentServerTime = null;
                    ServerTimeManager.GetServerTimeAsync();
                    GameStart.Until(() => ServerTimeManager.CurrentServerTime != null);
                    // A read that is correct lands within five minutes of the local clock, which a
                    // wrong year could not do.
                    Assert.InRange(ServerTimeManager.CurrentServerTime.Value, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));
                }
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = culture;
            }
        }

        [Fact]
        public void AReferenceLoadThatFailsKeepsTheVersionOfTheLocalSet()
        {
            using (var start = new GameStart(withServer: true))
            {
                var gameManager = start.ToMenu();
                GameStart.Until(() => gameManager.NetworkService.User.IsLoggedIn);
                gameManager = start.ToMenu();
                // After a logged-in start the stored reference version is 1, the value the failed
                // load must leave unchanged.
                Assert.Equal(1, PlayerPrefs.GetInt("ReferenceVersion"));

                // The references are loaded again, as at a start, with the server gone after the login.
                start.Server.Stop();
                // StartCoroutine with a string starts the manager's coroutine method of that name,
                // the same load that runs at a start.
                gameManager.StartCoroutine("LoadReferencesCoroutine");
                // With the server stopped, the load ends in Abort, and the stored version must
                // stay 1.
                GameStart.Until(() => gameManager.RefLoadStatus == RefLoadStatus.Abort);
                Assert.Equal(1, PlayerPrefs.GetInt("ReferenceVersion"));
            }
        }

        [Fact]
        public void AReferenceSetThatCannotBeWrittenStillLetsTheStartReachTheMenu()
        {
            using (var start = new GameStart(withServer: true))
            {
                var gameManager = start.ToMenu();
                GameStart.Until(() => gameManager.NetworkService.User.IsLoggedIn);
                // The next start downloads the server's set, which cannot be written where it goes; once the
                // download is in, the waits for the write run faster than real time.
                Directory.CreateDirectory(gameManager.ReferencesManager.LocalRefsPath);
                GameHost.Start();
                GameStart.Until(() => GameStart.Game.RefLoadStatus == RefLoadStatus.RefsFileLoaded);
                // Once the file is loaded, time no longer runs in real time, so the 60-second
                // limit below covers the waits for the failing write.
                GameHost.RealTime = false;
                GameStart.Until(() => GameStart.Game.CurrentGameState == GameState.MainMenu, 60f);
            }
        }

        [Fact]
        public void AnAchievementsProgressIsStoredAndReadBack()
        {
            using (var start = new GameStart(withServer: true))
            {
                var gameManager = start.ToMenu();
                GameStart.Until(() => gameManager.NetworkService.User.IsLoggedIn);
                var achievements = gameManager.DataManager.SocialManager.AchievementsController;
                // Seven steps of progress on one achievement, saved locally before the next start.
                achievements.Increment(AchievementType.Lumberjack, 7);
                achievements.SaveLocalAchievements();

                // Still signed in at the next start: the stored progress goes to the platform, and an unearned
                // achievement stays locked.
                var platform = (GooglePlayGames.PlayGamesPlatform)Social.Active;
                gameManager = start.ToMenu();
                var json = gameManager.DataManager.SocialManager.AchievementsController.GetSerializedJson();
                Assert.Equal(7, (int)json["Lumberjack"]["CurrentValue"].n);
                // Only earned or stored progress reaches the platform, so an achievement that was
                // never earned has no entry.
                Assert.False(platform.Progress.ContainsKey("ACHIEVEMENT_ID_FIREMAGE"));
            }
        }
    }
}
