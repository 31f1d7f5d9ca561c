/*
 * Builds the slot list for one category of the raft menu. ShowPanel picks a hard-coded list of
 * item names, and some lists differ between shop and craft modes. InitCategorySlots destroys the
 * old slots, creates one slot per name, stretches the widget to fit, and repositions the grid.
 * Clicking a slot shows that item in ItemInfoPanel. Init must run first, because it caches the
 * UIWidget and the shop flag.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.Craft;
using UnityEngine;

namespace Assets.Scripts.UI.HUD.raft
{
	public class InteractiveHudSubpanel : MonoBehaviour
	{

		public ItemInfoPanel ItemInfoPanel;
		public GameObject PanelSlotPrefab;
		public UIGrid SlotsGrid;
		public List<GameObject> Slots = new List<GameObject>();
		private UIWidget _widget;
		private bool _isShop;
		
		public void Init(GameManager gameManager, bool asShop)
		{
			_widget = GetComponent<UIWidget>();
			_isShop = asShop;
			ItemInfoPanel.Init(gameManager, asShop);
		}

		public void ShowPanel(SubPanelType type)
		{
			switch (type)
			{
				case SubPanelType.Tools:
					var toolItems = new List<string>()
					{
						"fishing_rod",
						"hatchet",
						"hook",
						"building_hammer",
						"modern_hammer"
					};
					InitCategorySlots(toolItems);
					break;
				case SubPanelType.Devices:
					// In shop mode the devices list has two more entries than in craft mode.
					if (_isShop)
					{
						var devicesItems = new List<string>()
						{
							"grill",
							"water_purifier",
							"garden_bed_small",
							"garden_bed_tree",
							"raw_potato",
							"seed_palm"
						};
						InitCategorySlots(devicesItems);
					}
					else
					{
						var devicesItems = new List<string>()
						{
							"grill",
							"water_purifier",
							"garden_bed_small",
							"garden_bed_tree"
						};
						InitCategorySlots(devicesItems);
					}

					break;
				case SubPanelType.Enviroment:
					var enviromentItems = new List<string>()
					{
						"wood_table",
						"wood_chair",
						"item_box",
						"standing_light",
						"modern_bed",
						"modern_table",
						"modern_nightstand",
						"modern_chair"
					};
					InitCategorySlots(enviromentItems);
					break;
				case SubPanelType.ResourcesCraft:
					// The shop lists eight resources, while craft mode lists only three.
					if (_isShop)
					{
						var craftResourcesItems = new List<string>()
						{
							"wood",
							"rope",
							"nail",
							"tincan_water",
							"grilled_shark_meat",
							"seaweed",
							"metal_scrap",
							"bottle"
						};
						InitCategorySlots(craftResourcesItems);
					}
					else
					{
						var craftResourcesItems = new List<string>()
						{
							"rope",
							"nail",
							"tincan"
						};
						InitCategorySlots(craftResourcesItems);
					}
					break;
				// Any type not matched above falls back to the first four tools entries.
				default:
					var defaultItems = new List<string>()
					{
						"fishing_rod",
						"hatchet",
						"hook",
						"building_hammer"
					};
					InitCategorySlots(defaultItems);
					break;
			}

			gameObject.SetActive(true);
		}
		
		private void InitCategorySlots(List<string> catItems)
		{
			// Old slots are destroyed and the list is cleared, so switching categories never
			// accumulates slots. Destroy takes effect only at the end of the frame, so the grid
			// still holds the old objects for now.
			if (Slots.Count > 0)
			{
				foreach (var slot in Slots)
				{
					Destroy(slot);
				}
				Slots.Clear();
			}

			
			foreach (var catItem in catItems)
			{			
				GameObject slot = NGUITools.AddChild(SlotsGrid.gameObject, PanelSlotPrefab);
				InitSlot(slot, catItem);
				Slots.Add(slot);
			}

			// The height is one cell per slot plus 20. For example, 5 tools with a cellHeight of
			// 80 give 420, so the bottom anchor becomes -420.
			var heightValue = SlotsGrid.cellHeight * Slots.Count + 20;
            _widget.bottomAnchor.absolute = -(int)heightValue;

            // After this pair of calls the object is active, so the activeSelf branch below is the
            // one taken here.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
            
		    if (gameObject.activeSelf)
		    {
		        // Repositioning waits until the end of the frame, by which time the Destroy calls
		        // above have taken effect.
		        StartCoroutine(DelayedGridReposition());
		    }
		    else
		    {
		        SlotsGrid.repositionNow = true;
		    }
		}
		
		private IEnumerator DelayedGridReposition()
		{
		    yield return new WaitForEndOfFrame();
		    SlotsGrid.Reposition();
		}
		/// <summary>
		/// Looks up the item by name for its icon and stores the name on the slot's
		/// CustomCraftSlotController, which the click handler reads back.
		/// </summary>
		private void InitSlot(GameObject slotGo, string itemName)
		{
			var buttonContr = slotGo.GetComponent<ButtonController>();
			buttonContr.IconSprite.spriteName = FactoryManager.ItemBasePool.GetItem(itemName).Icon;

			CustomCraftSlotController craftSlotController = slotGo.GetComponent<CustomCraftSlotController>();
			craftSlotController.Initialize(itemName);

			UIEventListener.Get(slotGo).onClick += OnItemButtonClicked;
		}

		public void ClosePanel()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Resolves the clicked slot's stored name back to an ItemBase from the pool.
		/// </summary>
		private void OnItemButtonClicked(GameObject go)
		{
			ItemInfoPanel.ShowPanel(FactoryManager.ItemBasePool.GetItem(go.GetComponent<CustomCraftSlotController>().ItemName));
		}
		
	}
}
