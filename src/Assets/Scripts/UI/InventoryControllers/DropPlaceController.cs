/*
 * Turns inventory items into world objects spawned at the player's carry point. Dropping an
 * inventory slot onto this object spawns its contents and empties the slot.
 * CreateWorldObjectsFromRecipe spawns each recipe ingredient. CreateWorldObject splits stackable
 * amounts into full stacks plus a remainder. Init must supply the game manager before anything is
 * spawned.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class DropPlaceController : MonoBehaviour
	{
		private GameManager _gameManager;

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;
		}

		/// <summary>
		/// Receives NGUI's OnDrop message with the dragged object.
		/// </summary>
		private void OnDrop(GameObject go)
		{
			DropObject(go);
		}

		private void DropObject(GameObject go)
		{
			InventorySlotController slotContr = go.GetComponent<InventorySlotController>();
			// Only slot objects that hold an item are handled. The slot is cleared and redrawn
			// after its contents are spawned.
			if ((slotContr != null) && (slotContr.ItemHolder != null))
			{
				CreateWorldObject(slotContr.ItemHolder);
				slotContr.ItemHolder = null;
				slotContr.UpdateView();
			}
		}

		public void CreateWorldObjectsFromRecipe(ItemBase item)
		{
			foreach (var pair in item.Recipe)
			{
				ItemHolder returnedItem = FactoryManager.ItemHolderFactory.GetItem(pair.Key, pair.Value);
				CreateWorldObject(returnedItem);
			}
		}	
		
		public void CreateWorldObject(ItemHolder item)
		{
			if (item.Item.IsStackable)
			{
				// A stackable amount of zero or less spawns nothing.
				if(item.Amount <= 0)
					return;
				
				// For example, an amount of 25 with MaxInSlot 10 gives a tail of 5, so one stack
				// of 5 and two stacks of 10 are spawned. An amount of 20 gives a tail of 0 and two
				// stacks of 10.
				int tail = item.Amount % item.Item.MaxInSlot;
				int numberOfFull = 0;
                if(tail == 0)
                    numberOfFull = item.Amount / item.Item.MaxInSlot;
                else
                {
                    numberOfFull = (item.Amount - tail) / item.Item.MaxInSlot;
                    _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem(item.Item.Names[0], tail), _gameManager.LevelManager.Player.CarryObjectPoint.transform.position,
                        new Vector3(0f, 0f, 0f), -1);
                }

				for (int i = 0; i < numberOfFull; i++)
				{
					_gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(FactoryManager.ItemHolderFactory.GetItem(item.Item.Names[0], item.Item.MaxInSlot), _gameManager.LevelManager.Player.CarryObjectPoint.transform.position, new Vector3(0f, 0f, 0f), -1);
				}

			}
			else
			{
				// A non-stackable item is spawned once per unit, each time from the same holder.
				for (int i = 0; i < item.Amount; i++)
				{
					_gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(item, _gameManager.LevelManager.Player.CarryObjectPoint.transform.position, new Vector3(0f, 0f, 0f), -1);
				}
			}
		}

	}
}
