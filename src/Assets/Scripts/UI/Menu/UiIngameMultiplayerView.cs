/*
 * Shows the in-game multiplayer menu and adapts it to the connection state each time it is shown.
 * When online it offers only Disconnect, plus the player's own address when hosting. When offline
 * it offers starting a local server or connecting to one. Connecting opens a separate
 * address-entry panel, which is created on first use and reused afterwards, and each action hides
 * this view.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Multiplayer;
using UnityEngine;

namespace Assets.Scripts.UI.Menu {
    public class UiIngameMultiplayerView : UIView {
        public UIGrid ButtonsGrid;
        public GameObject CloseWindowButton;
        public GameObject StartLocalServerButton;
        public GameObject ConnectToServerButton;
        public GameObject DisconnectButton;
        public UILabel MyIpAdressLabel;
        public GameObject ConnectToServerPanelPrefab;

        /// <summary>
        /// Created lazily by ConnectToServerClicked and kept, so later clicks show the same panel
        /// instead of spawning another.
        /// </summary>
        private UiEnterServerIpPanel ConnectToServerPanel;

        #region IUiView

        public override void Init(GameManager gameManager) {
            base.Init(gameManager);
            Hideable = true;

            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            RefreshStatus();
        }

        #endregion

        private void RefreshStatus() {
            // Hidden by default and shown again only for a host.
            MyIpAdressLabel.gameObject.SetActive(false);
            if (GameManager.MultiplayerManager.MainMultiplayerController.IsOnline()) {
                if (GameManager.MultiplayerManager.MainMultiplayerController.MpState == MultiplayerControllerState.Host) {
                    MyIpAdressLabel.gameObject.SetActive(true);
                    MyIpAdressLabel.text = "My IP Adress is: " +
                                           GameManager.MultiplayerManager.MainMultiplayerController.GetMyIpAdress();
                }
                DisconnectButton.SetActive(true);
                StartLocalServerButton.SetActive(false);
                ConnectToServerButton.SetActive(false);

                // Removing the handler before adding it keeps exactly one subscription, since
                // RefreshStatus runs from Init and again on every Show.
                UIEventListener.Get(DisconnectButton).onClick -= Disconnect;
                UIEventListener.Get(DisconnectButton).onClick += Disconnect;
            }
            else {
                DisconnectButton.SetActive(false);
                StartLocalServerButton.SetActive(true);
                ConnectToServerButton.SetActive(true);

                UIEventListener.Get(StartLocalServerButton).onClick -= StartLocalServerClicked;
                UIEventListener.Get(StartLocalServerButton).onClick += StartLocalServerClicked;
                UIEventListener.Get(ConnectToServerButton).onClick -= ConnectToServerClicked;
                UIEventListener.Get(ConnectToServerButton).onClick += ConnectToServerClicked;
            }
            // Re-lays out the grid because the set of active buttons may have changed.
            ButtonsGrid.Reposition();
        }

        private void Disconnect(GameObject go) {
            GameManager.MultiplayerManager.MainMultiplayerController.Disconnect();
            Hide();
        }

        private void OnInviteClicked(GameObject go) {
        }

        private void ShowInvitesClicked(GameObject go) {
        }

        private void OnCloseClicked(GameObject go) {
            Hide();
        }

        private void StartLocalServerClicked(GameObject go) {
            GameManager.MultiplayerManager.MainMultiplayerController.StartServer();
            Hide();
        }

        private void ConnectToServerClicked(GameObject go) {
            if (ConnectToServerPanel == null) {
                ConnectToServerPanel =
                    GameManager.DisplayManager.ShowView(ConnectToServerPanelPrefab) as UiEnterServerIpPanel;
                // Init runs only once, on the instance just created; later visits only call Show.
                ConnectToServerPanel.Init(GameManager);
            }
            ConnectToServerPanel.Show();
            Hide();
        }

        public override bool Show() {
            // Refreshes before showing so the buttons match the current connection state.
            RefreshStatus();
            return base.Show();
        }
    }

}
