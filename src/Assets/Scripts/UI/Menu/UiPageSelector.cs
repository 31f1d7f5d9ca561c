/*
 * Builds one button per page of a UiSlideScreenView and keeps the highlighted button in step with
 * the selected page in both directions. A click highlights its button and tells the view to select
 * that page. SetActiveButton lets the view highlight the button for a page it selected itself.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu {
    public class UiPageSelector : MonoBehaviour {
        public UIGrid PageButtonsGrid;
        public GameObject ButtonPrefab;

        private UiSlideScreenView _screenView;
        private bool _initialized;
        /// <summary>
        /// Button order matches page order, so a button's index in this list is its page index.
        /// </summary>
        private List<ButtonController> _buttonsList = new List<ButtonController>();

        public void Initialize(UiSlideScreenView screenView) {
            _screenView = screenView;
            var count = screenView.GetPagesCount();
            for (int i = 0; i < count; i++) {
                var newButton = NGUITools.AddChild(PageButtonsGrid.gameObject, ButtonPrefab);
                UIEventListener.Get(newButton).onClick += OnPageButtonClicked;
                _buttonsList.Add(newButton.GetComponent<ButtonController>());
            }

            _initialized = true;
        }

        public void SetActiveButton(int buttonIndex) {
            // Calls made before Initialize are ignored, because the list is still empty.
            if (_initialized) {
                SetActiveButtonsAndResetOthers(_buttonsList[buttonIndex]);
            }
        }

        private void OnPageButtonClicked(GameObject go) {
            var buttonController = go.GetComponent<ButtonController>();
            SetActiveButtonsAndResetOthers(buttonController);
            var selectedPageIndex = _buttonsList.IndexOf(buttonController);
            _screenView.SelectPage(selectedPageIndex);
        }

        private void SetActiveButtonsAndResetOthers(ButtonController buttonController) {
            foreach (var button in _buttonsList) {
                // Turns every icon off before turning the chosen one on, so exactly one button is
                // highlighted.
                button.IconSprite.enabled = false;
            }
            buttonController.IconSprite.enabled = true;
        }

    }
}
