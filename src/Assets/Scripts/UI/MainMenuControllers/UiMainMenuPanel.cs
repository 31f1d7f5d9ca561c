/*
 * Drives the main menu: it wires each button, sets up the language selector, shows the player's
 * user name and opens the daily bonus panel on top when a bonus is available. New game asks for
 * confirmation through a dialog and only then starts the intro, while continue loads the save
 * directly. Both send the current settings first. Options passes the game manager to the options
 * panel, which depends on it, and closes this menu.
 */
using UnityEngine;
using Assets.Scripts.Controllers;
using System.Collections.Generic;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiMainMenuPanel : UiMenuPanel {

        public UILabel PlayerIdText;

        public LanguageSelector LanguageWidget;

        public GameObject NewGameButton;
        public GameObject ContinueGameButton;
        public GameObject OptionsButton;
        public GameObject AchievementsButton;
        public GameObject RatingsButton;
        public GameObject ExitButton;

        GameManager _gameManager;

        /// <summary>
        /// Unlike the other panels, this one initialises itself when the scene starts, so showing
        /// it through ShowPanel alone is enough.
        /// </summary>
        void Start() {
            Init();
        }

        public override void Init(Dictionary<string, object> param = null) {
            base.Init(param);

            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

            UIEventListener.Get(NewGameButton).onClick = NewGameClicked;
            UIEventListener.Get(ContinueGameButton).onClick = ContinueGameClicked;
            UIEventListener.Get(OptionsButton).onClick = OptionsClicked;
            UIEventListener.Get(ExitButton).onClick = ExitClicked;
            UIEventListener.Get(AchievementsButton).onClick = AchievementsClicked;
            UIEventListener.Get(RatingsButton).onClick = RatingsClicked;

            LanguageWidget.Initialize(_gameManager);

            PlayerIdText.text = "Player Id: " + _gameManager.NetworkService.User.UserName;

            if(_gameManager.GiveawayManager.DailyBonusAvailable) {
                // ShowPanel does not call Init, so the bonus panel is initialised here.
                UiDailyBonusPanel bonusPanel = ShowPanel("DailyBonusPanel") as UiDailyBonusPanel;
                bonusPanel.Init();
            }
        }

        void NewGameClicked(GameObject go) {
            _gameManager.DataManager.SettingsManager.SendSettings();
            UiConfirmDialogPanel confirmWindow = ShowPanel("ConfirmDialogPanel") as UiConfirmDialogPanel;
            // The "text" key is localised by the warning dialog's base Init.
            confirmWindow.Init(new Dictionary<string, object> { { "text", "ui-confirm_delete_progress" } });
            confirmWindow.TitleLabel.text = Localization.Get("ui-warning");
            // StartNewGame runs only when the player presses Yes; Back closes the dialog without
            // it.
            confirmWindow.OnConfirm += StartNewGame;
        }

        void ContinueGameClicked(GameObject go) {
            _gameManager.DataManager.SettingsManager.SendSettings();
            ContinueGame();
        }

        void ContinueGame() {
            _gameManager.DataManager.SaveLoadManager.LoadGame();
            Hide();
        }

        void StartNewGame() {
            _gameManager.DataManager.SaveLoadManager.StartIntro();
            Hide();
        }

        void OptionsClicked(GameObject go) {
            UiMenuPanel panel = UiMenuPanel.ShowPanel("OptionsPanel");
            // The options panel reads its GameManager from this key, so it must be passed.
            panel.Init(new Dictionary<string, object> { { "GameManager", _gameManager } });
            Hide();
        }

        void ExitClicked(GameObject go) {
            Application.Quit();
        }

        void AchievementsClicked(GameObject go) {
            _gameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        void RatingsClicked(GameObject go) {
            _gameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }
    }
}
