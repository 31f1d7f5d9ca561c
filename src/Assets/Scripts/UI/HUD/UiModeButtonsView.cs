/*
 * Handles three HUD buttons that open the item shop or the interactive panel, the panel either in
 * normal or in shop mode. Each handler first calls IsHook and does nothing while an equipped raft
 * hook is out of its Stay state.
 */
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.HUD.raft;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiModeButtonsView : UiBaseWidget
    {
        public GameObject InteractivePanelButton;
        public GameObject ItemsShopButton;
        public GameObject ItemSingleShopButton;
        private Models.PlayerViewController _player;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _player = GameManager.LevelManager.Player;
            UIEventListener.Get(InteractivePanelButton).onClick += OnInteractiveClick;
            UIEventListener.Get(ItemsShopButton).onClick += OnItemsShopClick;
            UIEventListener.Get(ItemSingleShopButton).onClick += OnItemSingleShopClick;
        }

        /// <summary>
        /// The spawned panel must be a UiNewShopView, because the cast result is used without a
        /// null check. SetMoneyMode(false) is applied after Init.
        /// </summary>
        private void OnItemsShopClick(GameObject go)
        {
            if (IsHook()) return;
            var panel = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, "IngameShopPanel").GetComponent<UIView>();
            panel.Init(GameManager);
            var newShopPanel = (panel as UiNewShopView);
            newShopPanel.SetMoneyMode(false);
        }
        /// <summary>
        /// Opens the same InteractiveHUDPanel as OnInteractiveClick; only AsShop differs. AsShop is
        /// set before Init, so the value is already in place when Init runs.
        /// </summary>
        private void OnItemSingleShopClick(GameObject go)
        {
            if (IsHook()) return;
            InteractiveHudPanel interactiveHudPanel = GameManager.DisplayManager.ShowView("InteractiveHUDPanel") as InteractiveHudPanel;
            interactiveHudPanel.AsShop = true;
            interactiveHudPanel.Init(GameManager);
        }

        private void OnInteractiveClick(GameObject go)
        {
            if (IsHook()) return;
            InteractiveHudPanel interactiveHudPanel = GameManager.DisplayManager.ShowView("InteractiveHUDPanel") as InteractiveHudPanel;
            interactiveHudPanel.AsShop = false;
            interactiveHudPanel.Init(GameManager);
        }

        /// <summary>
        /// Returns true only when the current item controller is a RaftHookController whose
        /// HookState is not Stay. With any other item, or with the hook at rest, the buttons work.
        /// </summary>
        private bool IsHook()
        {
            var hookController = GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as  RaftHookController;
            if (hookController != null && hookController.HookState != RaftHookController.HookMode.Stay) return true;
            return false;
        }
    }
}
