/*
 * Pages through the game's recorded errors one at a time, showing the total, the 1-based position,
 * and the condition and stack trace of the current entry. The next and previous buttons move a
 * single index that wraps around at both ends. Each move re-reads the list from
 * GameManager.DataManager, so the display reflects the list's size at that moment.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu {
    public class UiIngameErrorsView : UIView {
        public GameObject CloseWindowButton;
        public GameObject NextErrorButton;
        public GameObject PrevErrorButton;
        public UILabel ErrorsCount;
        public UILabel CurrentError;
        public UILabel CurrentErrorType;
        public UILabel CurrentErrorDescription;

        /// <summary>
        /// Zero-based index into GameErrors; the user sees this value plus one.
        /// </summary>
        private int _currentErrorId;

        #region IUiView

        public override void Init(GameManager gameManager) {
            base.Init(gameManager);

            UIEventListener.Get(NextErrorButton).onClick += OnNextErrorClicked;
            UIEventListener.Get(PrevErrorButton).onClick += OnPrevErrorClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            _currentErrorId = 0;
            RefreshErrorInfo();
        }

        #endregion

        private void OnNextErrorClicked(GameObject go) {
            if (GameManager.DataManager.GameErrors.Count > 0) {
                _currentErrorId++;
                // Wraps past the end: with 3 errors, index 2 advances to 0.
                if (_currentErrorId >= GameManager.DataManager.GameErrors.Count) {
                    _currentErrorId = 0;
                }
                RefreshErrorInfo();
            }
        }

        private void OnPrevErrorClicked(GameObject go) {
            if (GameManager.DataManager.GameErrors.Count > 0) {
                _currentErrorId--;
                // Wraps below zero: with 3 errors, index 0 steps back to 2.
                if (_currentErrorId < 0) {
                    _currentErrorId = GameManager.DataManager.GameErrors.Count - 1;
                }
                RefreshErrorInfo();
            }
        }

        private void RefreshErrorInfo() {
            // An empty list shows the no-errors text and blanks the other labels, so no entry is
            // indexed.
            if (GameManager.DataManager.GameErrors.Count > 0) {
                ErrorsCount.text = Localization.Get("ui-errors_count") + ": " + GameManager.DataManager.GameErrors.Count;
                CurrentError.text = Localization.Get("ui-current_error") + ": " + (_currentErrorId + 1);
                CurrentErrorType.text = GameManager.DataManager.GameErrors[_currentErrorId].Condition;
                CurrentErrorDescription.text = GameManager.DataManager.GameErrors[_currentErrorId].StackTrace;
            } else {
                ErrorsCount.text = Localization.Get("ui-no_errors");
                CurrentError.text = string.Empty;
                CurrentErrorType.text = string.Empty;
                CurrentErrorDescription.text = string.Empty;
            }
        }

        private void OnCloseClicked(GameObject go) {
            Hide();
        }

    }
}
