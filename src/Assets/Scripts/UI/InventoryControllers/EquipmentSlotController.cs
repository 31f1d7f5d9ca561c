/*
 * Inventory slot bound to one clothing wear point. Its ItemHolder reads and writes the matching
 * hat, vest, pants or boots slot of the underlying Inventory rather than an indexed slot. Setting
 * it accepts only ItemClothing whose WearPointType matches, and drops from other slots follow the
 * same rule before reaching the base handler. Init sets the shared fields directly, records the
 * icon height and hides the condition object.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class EquipmentSlotController : InventorySlotController
	{
		public InventoryPanel ParentPanel;
		public WearPoint WearPoint;

		public override ItemHolder ItemHolder
		{
			get
			{
				return GetCurrentItem();
			}
			set
			{
				// A non-clothing or mismatched item is silently ignored and leaves the slot
				// unchanged, while null clears it.
				if (value != null)
				{
					var clothing = value.Item as ItemClothing;
					if (clothing != null)
					{
						if (clothing.WearPointType == WearPoint)
						{
							SetCurrentItem(value);
						}
					}
				}
				else
				{
					SetCurrentItem(null);
				}
			}
		}

		public ItemHolder GetCurrentItem()
		{
			// Inventory must be the concrete Inventory type or the cast throws. Wear points other
			// than these four yield null.
			if (WearPoint == WearPoint.Head)
			{
				return ((Inventory) Inventory).HatSlot;
			}
			if (WearPoint == WearPoint.Body)
			{
				return ((Inventory) Inventory).VestSlot;
			}
			if (WearPoint == WearPoint.Legs)
			{
				return ((Inventory) Inventory).PantsSlot;
			}
			if (WearPoint == WearPoint.Feet)
			{
				return ((Inventory) Inventory).BootsSlot;
			}
			return null;
		}

		public void SetCurrentItem(ItemHolder itemHolder)
		{
			// Checks are independent ifs, and a wear point other than the four listed stores
			// nothing.
			if (WearPoint == WearPoint.Head)
			{
				((Inventory) Inventory).HatSlot = itemHolder;
			}
			if (WearPoint == WearPoint.Body)
			{
				((Inventory) Inventory).VestSlot = itemHolder;
			}
			if (WearPoint == WearPoint.Legs)
			{
				((Inventory) Inventory).PantsSlot = itemHolder;
			}
			if (WearPoint == WearPoint.Feet)
			{
				((Inventory) Inventory).BootsSlot = itemHolder;
			}
		}

		public override void Init(GameManager gameManager, InventoryBase inventory, int inventorySlotId)
		{
			GameManager = gameManager;
			InventorySlotId = inventorySlotId;
			Inventory = inventory;
			ParentPanel = gameManager.LevelManager.Player.Interface.InventoryPanel;
			StartImageHeight = ItemIcon.height;
			if (ConditionObject != null)
			{
				ConditionObject.SetActive(false);
			}
		}

		protected override void AnotherSlotDropped(InventorySlotController slotContr)
		{
			// Only clothing that fits this wear point reaches the base drop logic, and anything
			// else is refused.
			var itemClothing = slotContr.ItemHolder.Item as ItemClothing;
			if (itemClothing != null)
			{
				if (itemClothing.WearPointType == WearPoint)
				{
					base.AnotherSlotDropped(slotContr);
				}
			}
		}
	}
}
