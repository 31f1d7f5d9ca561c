/*
 * The HUD row of the player's quick slots. On Start it finds the game manager and makes one
 * "InventorySlot" per quick slot of the player's inventory, then shows them again whenever the
 * inventory asks for a quick slots refresh. A click on a slot puts its item in the player's hands,
 * a second click on the same slot empties them.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class QuickslotsPanel : MonoBehaviour
    {
        public UIGrid SlotsGrid;
        public List<InventorySlotController> Slots;

        private GameManager _gameManager;
        private Inventory _inventory;

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            _inventory = _gameManager.LevelManager.Player.Inventory;

            Slots = new List<InventorySlotController>();
            for (int i = 0; i < _inventory.QuickSlots.Count; i++)
            {
                GameObject slotObj = GameResourcesManager.AddChildFromReference(SlotsGrid.gameObject, "InventorySlot");
                slotObj.name = "QuickSlot_" + i;
                InventorySlotController slotController = slotObj.GetComponent<InventorySlotController>();
                slotController.IsQuickSlot = true;
                slotController.Init(_gameManager, _inventory, i);
                UIEventListener.Get(slotObj).onClick += OnSlotClicked;
                Slots.Add(slotController);
            }
            SlotsGrid.Reposition();
            Refresh();
        }

        public void Refresh()
        {
            foreach (InventorySlotController slotController in Slots)
            {
                if (slotController.ItemHolder != null && slotController.ItemHolder.Amount == 0)
                {
                    slotController.ItemHolder = null;
                }
                slotController.UpdateView();
            }
        }

        private void OnSlotClicked(GameObject go)
        {
            var equipment = _gameManager.LevelManager.Player.PlayerEquipmentController;
            var itemHolder = go.GetComponent<InventorySlotController>().ItemHolder;
            var current = equipment.GetCurrentItemController();
            if (itemHolder != null && current != null && current.SelectedItem == itemHolder)
            {
                itemHolder = null;
            }
            equipment.SelectItem(itemHolder);
        }

        private void Update()
        {
            if (_inventory.NeedsRefreshQuickSlots)
            {
                _inventory.NeedsRefreshQuickSlots = false;
                Refresh();
            }
        }
    }
}
