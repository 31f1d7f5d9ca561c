/*
 * Shows the in-game options menu, with Init connecting the save, exit and close buttons to this
 * view's handlers. The other handlers each open another view by name through DisplayManager or
 * GameResourcesManager and call Init on it with the same GameManager, usually hiding this menu
 * afterwards. The rest call social, respawn or scene-loading services directly.
 */
using System.Collections.Generic;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class UiIngameOptionsView : UIView {
        public GameObject CloseWindowButton;
        public GameObject SaveButton;
        public GameObject ExitButton;

        #region IUiView

        public override void Init(Controllers.GameManager gameManager) {
            base.Init(gameManager);
            Hideable = true;

            UIEventListener.Get(SaveButton).onClick += OnSaveClicked;
            UIEventListener.Get(ExitButton).onClick += OnExitClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
        }

        #endregion

        private void  OnErrorLogButtonClicked(GameObject go) {
            // A view opened by name needs Init with the shared GameManager before use; this menu
            // then hides itself.
            var view = GameManager.DisplayManager.ShowView("ErrorsLogPanel");
            view.Init(GameManager);
            Hide();
        }

        private void OnSaveClicked(GameObject go) {
            // Saving overwrites the existing saved game, so it waits for confirmation; SaveGame
            // runs only from the dialog's OnConfirm.
            var dialog = UiMenuPanel.ShowPanel("ConfirmDialogPanel") as UiConfirmDialogPanel;
            dialog.Init(new Dictionary<string, object>() {{"text", "ui-overwrite_saved_game"}});
            dialog.TitleLabel.text = Localization.Get("ui-warning");
            dialog.OnConfirm += SaveGame;
        }

        private void SaveGame() {
            GameManager.DataManager.SaveLoadManager.SaveGame(false);
            Hide();
        }

        private void OnLoadClicked() {
            // Opens the load view only when the multiplayer controller permits saving, but hides
            // this menu in either case.
            if (GameManager.MultiplayerManager.MainMultiplayerController.IsCanSaveGame()) {
                var loadOptionsView = GameManager.DisplayManager.ShowView("IngameLoadGameView");
                loadOptionsView.Init(GameManager);
            }
            Hide();
        }

        private void OnShopClicked(GameObject go) {
            // Attaches the shop under the first registered UIRoot rather than going through
            // DisplayManager, and keeps this menu open.
            var shopUi = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, "IngameShopPanel").GetComponent<UIView>();
            shopUi.Init(GameManager);
        }

        private void OnHelpClicked(GameObject go) {
            var view = GameManager.DisplayManager.ShowView("HelperScreenPanel");
            // Unlike most of the other openers, this leaves the options menu visible.
            view.Init(GameManager);
        }

        private void OnStatsClicked(GameObject go) {
            var view = GameManager.DisplayManager.ShowView("CharacterStatsPanel");
            view.Init(GameManager);
            Hide();
        }

        private void OnMultiplayerClicked(GameObject go) {
            var view = GameManager.DisplayManager.ShowView("IngameMultiplayerPanel");
            view.Init(GameManager);
            Hide();
        }

        private void OnMapClicked(GameObject go) {
            var view = GameManager.DisplayManager.ShowView("UIMapPanel");
            view.Init(GameManager);
            Hide();
        }

        private void OnRespawnClicked(GameObject go) {
            GameManager.LevelManager.Player.RespawnController.Respawn();
            Hide();
        }

        private void OnExitClicked(GameObject go) {
            // Does not call Hide; control passes straight to GameManager.LoadMainMenu.
            GameManager.LoadMainMenu();
        }

        /// <summary>
        /// Show achievements list
        /// </summary>
        /// <param name="go"></param>
        public void OnAchievementsClicked(GameObject go) {
            GameManager.DataManager.SocialManager.AchievementsController.ShowUI();
        }

        /// <summary>
        /// Show ratings
        /// </summary>
        /// <param name="go"></param>
        private void OnRatingsClicked(GameObject go) {
            GameManager.DataManager.SocialManager.RatingsController.ShowUI();
        }

        private void OnCloseClicked(GameObject go) {
            Hide();
        }
    }

}
