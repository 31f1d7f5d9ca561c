/*
 * Death screen whose one button reloads the last save.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.Menu {
    public class UiDeadView : UIView {
        public GameObject LoadLastSaveButton;

        public override void Init(GameManager gameManager) {
            base.Init(gameManager);

            UIEventListener.Get(LoadLastSaveButton).onClick += OnLoadClicked;
        }

        /// <summary>
        /// Clears the level's submanagers, destroys every UIView under the first UIRoot and the
        /// main HUD, shows the loader, then loads the save. Object.Destroy takes effect at the end
        /// of the frame, so the method keeps running even if this view is among those destroyed.
        /// </summary>
        void OnLoadClicked(GameObject go) {
            GameManager.LevelManager.ClearAllSubmanagers();
            UIView[] views = UIRoot.list[0].GetComponentsInChildren<UIView>();
            foreach(UIView uiView in views) {
                Object.Destroy(uiView.gameObject);
            }
            if(GameManager.LevelManager.Player.Interface.MainHud != null) {
                Object.Destroy(GameManager.LevelManager.Player.Interface.MainHud.gameObject);
            }
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DataManager.SaveLoadManager.LoadGame();
            CloseWindow(null);
        }

        void CloseWindow(GameObject go) {
            Object.Destroy(gameObject);
        }
    }
}
