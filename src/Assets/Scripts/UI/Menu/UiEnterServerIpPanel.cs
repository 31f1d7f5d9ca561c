/*
 * Collects a server address typed on an on-screen keypad and passes it to the multiplayer
 * controller to start a client connection. Init wires the close, clear, connect and keypad buttons
 * and resets the typed text. Each keypad press appends one character, clear removes the last one,
 * and each edit is copied into IpAdressLabel. Connecting or closing hides the panel.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;

using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu {
    public class UiEnterServerIpPanel : UIView {
        public UIGrid ButtonsGrid;
        public GameObject CloseWindowButton;
        public GameObject ClearButton;
        public GameObject ConnectToServerButton;
        /// <summary>
        /// A button's position in this list decides what it types: indexes 0 to 9 type that digit,
        /// index 10 types a dot, and any later button types nothing.
        /// </summary>
        public List<GameObject> DigitButtons;
        public UILabel IpAdressLabel;

        private string _currentIpAdress;

        #region IUiView

        public override void Init(GameManager gameManager) {
            base.Init(gameManager);
            Hideable = true;

            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            UIEventListener.Get(ClearButton).onClick += OnClearClicked;
            UIEventListener.Get(ConnectToServerButton).onClick += ConnectToServerClicked;

            foreach (var digitButton in DigitButtons) {
                UIEventListener.Get(digitButton).onClick += OnDigitButtonClicked;
            }

            _currentIpAdress = string.Empty;
            IpAdressLabel.text = _currentIpAdress;

            RefreshStatus();
        }

        #endregion

        private void RefreshStatus() {
            ButtonsGrid.Reposition();
        }

        private void OnDigitButtonClicked(GameObject go) {
            // Caps input at 15 characters, the length of the longest dotted IPv4 address, such as
            // 255.255.255.255.
            if (_currentIpAdress.Length == 15) {
                return;
            }

            for (int i = 0; i < DigitButtons.Count; i++) {
                if (DigitButtons[i] == go) {
                    if (i < 10) {
                        // Appends the index as text, so the button at index 7 adds "7".
                        _currentIpAdress += i;
                    }
                    if (i == 10) {
                        _currentIpAdress += ".";
                    }
                }
            }

            IpAdressLabel.text = _currentIpAdress;
        }

        private void OnClearClicked(GameObject go) {
            if (_currentIpAdress.Length > 0) {
                // Works as a backspace: "10.0." becomes "10.0", and an empty string stays empty.
                _currentIpAdress = _currentIpAdress.Remove(_currentIpAdress.Length - 1);
            }

            IpAdressLabel.text = _currentIpAdress;
        }

        private void Disconnect(GameObject go) {
            GameManager.MultiplayerManager.MainMultiplayerController.Disconnect();
            Hide();
        }

        private void OnCloseClicked(GameObject go) {
            Hide();
        }

        private void ConnectToServerClicked(GameObject go) {
            // Passes the text exactly as typed, with no format check here.
            GameManager.MultiplayerManager.MainMultiplayerController.StartClient(_currentIpAdress);
            Hide();
        }

        public override bool Show() {
            RefreshStatus();
            return base.Show();
        }
    }
}
