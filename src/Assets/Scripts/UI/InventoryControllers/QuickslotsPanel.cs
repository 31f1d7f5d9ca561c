/*
 * The HUD row of the player's quick slots. On Start it finds the game manager and makes one
 * "InventorySlot" per quick slot of the player's inventory, then shows them again whenever the
 * inventory asks for a quick slots refresh.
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
