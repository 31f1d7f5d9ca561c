/*
 * Offers a load-game button and a back button inside a running game. Loading clears the level
 * submanagers and the UI, shows the loader screen, starts the load and then hides this view.
 */
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu {
    public class UiIngameLoadSaveView : UIView {
        public UiMenuButton LoadGameButton;
        public UiMenuButton BackButton;
        
        public override void Init(Controllers.GameManager gameManager) {
            base.Init(gameManager);
            Hideable = false;
            // Assigning with = instead of += replaces any earlier handlers, so calling Init again
            // still leaves one handler per button.
            UIEventListener.Get(LoadGameButton.gameObject).onClick = LoadGameButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        public void LoadGameButtonClicked(GameObject go) {
            GameManager.LevelManager.ClearAllSubmanagers();
            GameManager.DisplayManager.ClearUi();
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DataManager.SaveLoadManager.LoadGame();
            Hide();
        }

        private void BackButtonClicked(GameObject go) {
            Hide();
        }
    }

}
