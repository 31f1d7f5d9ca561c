/*
 * Displays an InventoryBase as a grid of slot controllers. SetInventory builds one slot per
 * MaxSlotsAmount and binds each slot to its index. Refresh nulls holders whose amount fell to zero
 * and redraws every slot. Update triggers Refresh while the panel is active and the inventory's
 * NeedsRefresh flag is set. Init must run before SetInventory so the slots receive the game
 * manager.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class InventoryBoxPanel : MonoBehaviour
	{
		public int SlotsCount = 0;
		public List<InventorySlotController> Slots;

		protected GameManager GameManager;
		public UIGrid SlotsGrid;


		protected InventoryBase Inventory;

		public virtual void Init(GameManager gameManager)
		{
			GameManager = gameManager;
		}

		protected virtual void InitSlots(int slotsAmount)
		{
			// Existing slot objects are destroyed first, so repeated SetInventory calls replace
			// the slots rather than append to them.
			if (Slots != null)
			{
				foreach (InventorySlotController slotController in Slots)
				{
					Object.Destroy(slotController.gameObject);
				}

				Slots.Clear();
			}
			else
			{
				Slots = new List<InventorySlotController>();
			}


			for (int i = 0; i < slotsAmount; i++)
			{
				// Slots are created from the resource reference named InventorySlot, and the name
				// suffix is the slot index.
				GameObject slotObj = GameResourcesManager.AddChildFromReference(SlotsGrid.gameObject, "InventorySlot");
				slotObj.name = "Slot_" + i;
				InventorySlotController slotController = slotObj.GetComponent<InventorySlotController>();
				
				Slots.Add(slotController);
			}
			SlotsGrid.Reposition();
		}

		public void SetInventory(InventoryBase inventory)
		{
			Inventory = inventory;
			InitSlots(Inventory.MaxSlotsAmount);
			for (int j = 0; j < Slots.Count; j++)
			{
				Slots[j].Init(GameManager, inventory, j);
			}
		}

		public virtual void Refresh()
		{
			if (Inventory == null) return;

			for (int i = 0; i < Slots.Count; i++)
			{
				// A stack with Amount 0 is turned into null so the slot shows as free.
				if (Slots[i].ItemHolder != null && Slots[i].ItemHolder.Amount == 0)
				{
					Slots[i].ItemHolder = null;
				}
				Slots[i].UpdateView();
			}

			SlotsGrid.Reposition();
		}    

		private void Update()
		{
			if (gameObject.activeInHierarchy)
				OnUpdate();
		}

		protected virtual void OnUpdate()
		{
			if (Inventory != null && Inventory.NeedsRefresh)
			{
				// The flag is cleared before refreshing, so one request triggers one refresh.
				Inventory.NeedsRefresh = false;
				Refresh();
			}
		}
	}
}
