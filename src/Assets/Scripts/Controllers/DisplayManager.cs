/*
 * Owns the NGUI interface. Initialize binds the first UIRoot and the loader, camera and
 * full-screen text under it, sets the root height from the screen aspect and shows the loader.
 * ShowView instantiates view prefabs and records them. Each frame while a level is initialized,
 * Update checks those records and locks or unlocks player movement when the need changes. CanShow
 * and IsOpenedLockMovementViews answer questions from the same list, and ClearUi destroys all
 * views and the main HUD.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.ScriptedScenes;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class DisplayManager : MonoBehaviour
    {
        public LoaderScreen LoaderScreen;
        public BackgroundCameraSelector CameraSelector;
        public UIRoot UIRoot { get; private set; }
        public UICamera InterfaceCamera { get; private set; }
        public FullScreenTextController FullScreenText { get; private set; }
		private GameManager _gameManager;

        private List<UIView> _openedViews;
        private bool _playerViewLocked = false;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            // UIRoot.list is NGUI's list of active roots, so at least one must exist when
            // Initialize runs; everything below is looked up under it.
            UIRoot = UIRoot.list[0];
            LoaderScreen = UIRoot.gameObject.GetComponentInChildren<LoaderScreen>();
            InterfaceCamera = UIRoot.gameObject.GetComponentInChildren<UICamera>();
            FullScreenText = UIRoot.gameObject.GetComponentInChildren<FullScreenTextController>();
            _openedViews = new List<UIView>();

            _playerViewLocked = false;
            InitDefaults();
            LoaderScreen.Initialize();
            LoaderScreen.Show();
        }

        /// <summary>
        /// Picks the root's manualHeight by aspect: 4:3 (1.33) gives 1280, 3:2 (1.5) gives 1180 and
        /// 16:9 (1.78) gives 1080. At 1.2 or below the height is left unchanged.
        /// </summary>
        private void InitDefaults()
        {
            var realAspect = Screen.width/(float)Screen.height;
            //4:3
            if (realAspect > 1.2f && realAspect < 1.45f)
            {
                UIRoot.list[0].manualHeight = 1280;
            }
            else if (realAspect >= 1.45f && realAspect < 1.52f)
            {
                UIRoot.list[0].manualHeight = 1180;
            }

            else if (realAspect >= 1.52f)
            {
                UIRoot.list[0].manualHeight = 1080;
            }
            Application.targetFrameRate = 30;
        }

        public void ClearUi()
        {
            // Passing true includes inactive views. Destroyed entries stay in _openedViews, but
            // Unity compares them equal to null, and the loops below skip them.
            var views = UIRoot.list[0].GetComponentsInChildren<UIView>(true);
            foreach (var view in views)
            {
                Destroy(view.gameObject);
            }

            if (_gameManager.LevelManager.Player != null && _gameManager.LevelManager.Player.Interface.MainHud != null)
            {
                Destroy(_gameManager.LevelManager.Player.Interface.MainHud.gameObject);
            }
        }

        public UIView ShowView(GameObject viewPrefab, GameObject placer = null)
        {
            // AddChild instantiates the prefab under the given parent; without a parent, views go
            // under the interface camera object.
            var newViewGameObject = NGUITools.AddChild(placer != null ? placer : InterfaceCamera.gameObject, viewPrefab);
            var newViewBase = newViewGameObject.GetComponent<UIView>();
            _openedViews.Add(newViewBase);
            return newViewBase;
        }

        public UIView ShowView(string viewPrefab, GameObject placer = null)
        {
            var viewGameObject = GameResourcesManager.LoadPrefabFromReference(viewPrefab);
            var newViewGameObject = NGUITools.AddChild(placer != null ? placer : InterfaceCamera.gameObject, viewGameObject);
            var newViewBase = newViewGameObject.GetComponent<UIView>();
            _openedViews.Add(newViewBase);
            return newViewBase;
        }

        private void Update()
        {
            if (_gameManager.CurrentGameState == GameState.LevelInitialized)
            {
                var needLock = NeedToLockPlayerView();
                // LockPlayerView is called only when the answer changes, not every frame.
                if (needLock != _playerViewLocked)
                {
                    _playerViewLocked = needLock;
                    LockPlayerView(needLock);
                }
            }
        }

        private bool NeedToLockPlayerView()
        {
            foreach (var openedView in _openedViews)
            {
                if (openedView != null && openedView.LockMovement)
                {
                    // A hideable view locks movement only while shown, while a non-hideable one
                    // locks it for as long as it exists.
                    if (!openedView.Hideable || openedView.IsShowing)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CanShow(UIView view)
        {
            foreach (var openedView in _openedViews)
            {
                if (openedView != null && openedView.IsShowing)
                {
                    // Each flag marks a screen side that holds a single view, so the new view is
                    // refused if a shown view already takes the same side.
                    if (openedView.LeftSideSingle && view.LeftSideSingle)
                        return false;
                    if (openedView.RightSideSingle && view.RightSideSingle)
                        return false;
                    if (openedView.CenterSideSingle && view.CenterSideSingle)
                        return false;
                }
            }
            return true;
        }

        public bool IsOpenedLockMovementViews()
        {
            foreach (var openedView in _openedViews)
            {
                // Unlike NeedToLockPlayerView, this requires IsShowing even for views that are not
                // hideable.
                if (openedView != null && openedView.IsShowing && openedView.LockMovement)
                {
                    return true;
                }
            }
            return false;
        }

        private void LockPlayerView(bool needLock)
        {
            _gameManager.LevelManager.Player.LockMovement(needLock);
        }
    }
}
