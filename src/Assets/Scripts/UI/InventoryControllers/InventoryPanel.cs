/*
 * The player's inventory window: the player's slots, the equipment slots and the drop place, with
 * one companion part on the other side chosen by the Show parameters: the craft panel, an item box,
 * a garden bed, or the convert panel of a campfire, furnace or well, which is loaded by its name
 * the first time and bound to the object that opened it. While it shows, the HUD is in its
 * inventory mode.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.UI.Farming;
using Assets.Scripts.UI.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    /// <summary>
    /// Apart from the convert panels, every part is a field set before Init; convert panels are
    /// added to ConvertPanels on first use and kept for reuse.
    /// </summary>
    public class InventoryPanel : UIView
    {
        public InventoryBoxPanel PlayerInventoryPanel;
        public List<EquipmentSlotController> EquipmentSlots;
        public DropPlaceController DropPlace;
        public GameObject CloseButton;

        public CraftPanel CraftPanel;
        public InventoryBoxPanel InventoryBoxPanel;
        public GardenBedPanel GardenBedPanel;
        public GameObject ConvertPanelsPlacer;
        public List<ItemConvertPanel> ConvertPanels = new List<ItemConvertPanel>();

        /// <summary>
        /// The player's inventory, shared by the player slots and every equipment slot.
        /// </summary>
        private Inventory _inventory;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;

            _inventory = gameManager.LevelManager.Player.Inventory;
            PlayerInventoryPanel.Init(gameManager);
            PlayerInventoryPanel.SetInventory(_inventory);
            // Each slot is given its list index, so the order of EquipmentSlots matters.
            for (int i = 0; i < EquipmentSlots.Count; i++)
            {
                EquipmentSlots[i].Init(gameManager, _inventory, i);
            }
            DropPlace.Init(gameManager);

            CraftPanel.Init(gameManager);
            InventoryBoxPanel.Init(gameManager);
            GardenBedPanel.Init(gameManager);

            UIEventListener.Get(CloseButton).onClick += OnCloseClicked;

            // Hidden only after every part is set up, so the first Show finds them ready.
            Hide();
        }

        public override bool Show()
        {
            // Each part's visibility is reset on every Show, so a part shown last time is hidden
            // unless it is asked for again.
            CraftPanel.gameObject.SetActive(GetShowParam("craft_panel", false));

            bool showInventoryBox = GetShowParam("inventory_box_panel", false);
            InventoryBoxPanel.gameObject.SetActive(showInventoryBox);
            if (showInventoryBox)
            {
                // The box panel uses two keys: the flag shows it, and inventory_box_data gives its
                // contents.
                InventoryBoxPanel.SetInventory(GetShowParam<InventoryBase>("inventory_box_data", null));
            }

            // Here the parameter itself is the bed; its presence is what shows the panel.
            GardenBedController gardenBed = GetShowParam<GardenBedController>("garden_bed_panel", null);
            GardenBedPanel.gameObject.SetActive(gardenBed != null);
            if (gardenBed != null)
            {
                GardenBedPanel.SetGardenBed(gardenBed);
            }

            // All convert panels are hidden first, so at most one shows: the one named by
            // item_convert_panel, bound to startable_object.
            foreach (ItemConvertPanel panel in ConvertPanels)
            {
                panel.gameObject.SetActive(false);
            }
            string convertPanelName = GetShowParam<string>("item_convert_panel", null);
            if (convertPanelName != null)
            {
                ItemConvertPanel convertPanel = GetConvertPanel(convertPanelName);
                convertPanel.SetStartableObject(GetShowParam<IStartable>("startable_object", null));
                convertPanel.gameObject.SetActive(true);
            }

            // The parameters are for this Show only; a later Show without them shows the inventory alone.
            ShowParams = null;

            // Switched only when the panel opens, not on a Show while it is already open, so the
            // switch stays paired with the single switch back in Close.
            if (!IsShowing)
            {
                GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(MainHudMode.Inventory);
            }
            bool shown = base.Show();
            // Refresh runs after base.Show on every call.
            Refresh();
            return shown;
        }

        public void Refresh()
        {
            // Every part refreshes, hidden ones included, and the quick slots are flagged to
            // redraw as well.
            PlayerInventoryPanel.Refresh();
            foreach (EquipmentSlotController slot in EquipmentSlots)
            {
                slot.UpdateView();
            }
            InventoryBoxPanel.Refresh();
            GardenBedPanel.Refresh();
            foreach (ItemConvertPanel panel in ConvertPanels)
            {
                panel.Refresh();
            }
            _inventory.NeedsRefreshQuickSlots = true;
        }

        public void Close()
        {
            // Switches back only if the panel was open, so closing a hidden panel leaves the HUD
            // mode alone.
            if (IsShowing)
            {
                GameManager.LevelManager.Player.Interface.MainHud.SwitchToPreviousHudMode();
            }
            Hide();
        }

        private void OnCloseClicked(GameObject go)
        {
            Close();
        }

        private ItemConvertPanel GetConvertPanel(string panelName)
        {
            // Linear search by PanelName; the first match is reused.
            foreach (ItemConvertPanel panel in ConvertPanels)
            {
                if (panel.PanelName == panelName)
                {
                    return panel;
                }
            }

            // When no panel matches, the named reference is created under ConvertPanelsPlacer,
            // named, initialized and kept, so the next Show with the same name finds it instead of
            // creating another.
            ItemConvertPanel newPanel = GameResourcesManager.AddChildFromReference(ConvertPanelsPlacer, panelName).GetComponent<ItemConvertPanel>();
            newPanel.PanelName = panelName;
            newPanel.Init(GameManager);
            ConvertPanels.Add(newPanel);
            return newPanel;
        }

        private T GetShowParam<T>(string key, T defaultValue)
        {
            if (ShowParams != null && ShowParams.ContainsKey(key))
            {
                // A stored value of another type throws InvalidCastException; a missing key or
                // null ShowParams gives the default.
                return (T) ShowParams[key];
            }
            return defaultValue;
        }
    }
}
