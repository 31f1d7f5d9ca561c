/*
 * Owns the main in-game HUD: it wires each child widget to the GameManager, creates the in-game
 * options view, and enables or disables groups of widgets for each HUD mode. Inside this class
 * only SwitchHudMode changes HudMode. Each call records the replaced mode in PreviousHudMode, so
 * SwitchToPreviousHudMode can go back one step. Init must run before any other call, because the
 * widgets and the options view are set up only there.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.UI.HUD.raft;
using Assets.Scripts.UI.InventoryControllers;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class PlayerMainHUD : MonoBehaviour
    {
        public UiPlayerLifeStatsView LifeStatsView;
        public UiGoldInfoWidget GoldInfo;
        public UiAddedInfoItemsView AddedItemsWidget;
        public UiScreenCenterView ScreenCenter;
        public UiFishingWidget FishingWidget;
        public UiActionButtonsView ActionButtons;
        public UiConstructionButtonsView ConstructionButtons;
        public UiModeButtonsView ModeButtons;

        public UiScreenEffectsController UiScreenEffects;
        public QuickslotsPanel QuickSlotsPanel;
        public GameObject OptionsButton;

        private UiIngameOptionsView _optionsView;
        private bool _initialized;
        private bool _isShowing;
        private GameManager _gameManager;
        public MainHudMode HudMode { get; private set; }
        public MainHudMode PreviousHudMode { get; private set; }

        /// <summary>
        /// Order matters: the widgets receive the manager before the first SwitchHudMode enables or
        /// disables them. The options view is created through DisplayManager, initialised and
        /// hidden at once, so it appears only from the options button.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            LifeStatsView.Initialize(gameManager);
            ScreenCenter.Initialize(gameManager);
            ActionButtons.Initialize(gameManager);
            ConstructionButtons.Initialize(gameManager);
            ModeButtons.Initialize(gameManager);
            FishingWidget.Initialize(gameManager);
            GoldInfo.Initialize(gameManager);
            AddedItemsWidget.Initialize(gameManager);
            _optionsView = (_gameManager.DisplayManager.ShowView("IngameOptionsPanel")) as UiIngameOptionsView;
            _optionsView.Init(_gameManager);
            _optionsView.Hide();
            // Call Init once only. With +=, a second Init adds a second handler, and one click
            // would then toggle the options view twice and leave it unchanged.
            UIEventListener.Get(OptionsButton).onClick += OptionsButtonPressed;
            PreviousHudMode = MainHudMode.Simple;
            SwitchHudMode(MainHudMode.Simple);
            _initialized = true;
            // Hide only clears the showing flag and deactivates no widget, so the HUD stays on
            // screen in the mode just set.
            Hide();
        }

        public void SetCenterInfoText(string textStr)
        {
            ScreenCenter.CentralInfoLabel.text = textStr;
        }

        /// <summary>
        /// The log controller starts a coroutine, and Unity cannot start coroutines on an inactive
        /// object. Messages that arrive while the info log is inactive are therefore discarded, not
        /// queued.
        /// </summary>
        public void ShowLogText(string textStr)
        {
            if(ScreenCenter.InfoLog.gameObject.activeInHierarchy) ScreenCenter.InfoLog.ShowText(textStr);
        }

        public void OptionsButtonPressed(GameObject go)
        {
            if (_optionsView.IsShowing) _optionsView.Hide();
            else _optionsView.Show();
        }

        public void EnableConstructionHelpButtons(bool enableButtons)
        {
            if (enableButtons) ConstructionButtons.Enable();
            else ConstructionButtons.Disable();
        }

        /// <summary>
        /// Show, Hide and ToggleView only change _isShowing. No widget visibility in this class
        /// follows from it.
        /// </summary>
        public void Show()
        {
            _isShowing = true;
        }

        public void Hide()
        {
            _isShowing = false;
        }

        public void ToggleView()
        {
            if (_isShowing) Hide();
            else Show();
        }

        public void ShowDamageEffect()
        {
            UiScreenEffects.ShowDamageEffect();
        }

        private void OnDestroy()
        {
        }

        public void EnableWorkbenchMarker(bool needEnable)
        {
        }

        public void EnableNoConstructionMarker(bool needEnable)
        {
        }

        /// <summary>
        /// Each branch sets the whole visible set, so the result does not depend on the previous
        /// mode. Simple and Weapon show the same widgets, Construction adds the construction
        /// buttons, and Inventory keeps only life stats and quick slots. The fishing widget is
        /// disabled in every branch. A mode that matches no branch still updates HudMode and
        /// PreviousHudMode but leaves all widgets as they were.
        /// </summary>
        public void SwitchHudMode(MainHudMode hudMode)
        {
            // Switching to the mode already active makes PreviousHudMode equal to HudMode, so a
            // later SwitchToPreviousHudMode stays in that mode.
            PreviousHudMode = HudMode;
            HudMode = hudMode;
            if (hudMode == MainHudMode.Simple)
            {
                LifeStatsView.Enable();
                ScreenCenter.Enable();
                ActionButtons.Enable();
                ConstructionButtons.Disable();
                ModeButtons.Enable();
                FishingWidget.Disable();
                QuickSlotsPanel.gameObject.SetActive(true);
            }
            else if (hudMode == MainHudMode.Inventory)
            {
                LifeStatsView.Enable();
                ScreenCenter.Disable();
                ActionButtons.Disable();
                ConstructionButtons.Disable();
                ModeButtons.Disable();
                FishingWidget.Disable();
                QuickSlotsPanel.gameObject.SetActive(true);
            }
            else if (hudMode == MainHudMode.Construction)
            {
                LifeStatsView.Enable();
                ScreenCenter.Enable();
                ActionButtons.Enable();
                ConstructionButtons.Enable();
                ModeButtons.Enable();
                FishingWidget.Disable();
                QuickSlotsPanel.gameObject.SetActive(true);
            }
            else if (hudMode == MainHudMode.Weapon)
            {
                LifeStatsView.Enable();
                ScreenCenter.Enable();
                ActionButtons.Enable();
                ConstructionButtons.Disable();
                ModeButtons.Enable();
                FishingWidget.Disable();
                QuickSlotsPanel.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Because SwitchHudMode records the mode it leaves, two calls in a row toggle between two
        /// modes. After Simple then Inventory, this returns to Simple and makes Inventory the
        /// previous mode.
        /// </summary>
        public void SwitchToPreviousHudMode()
        {
            SwitchHudMode(PreviousHudMode);
        }

    }
}
