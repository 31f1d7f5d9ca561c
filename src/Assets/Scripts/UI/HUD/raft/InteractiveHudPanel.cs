/*
 * Opens the interactive HUD panel by initializing its base view and left panel, then showing the
 * player's inventory panel with the craft panel. When ShowInventoryBox is set, BoxInventory is
 * shown alongside. A click on the background hides this view and closes the inventory panel.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.UI.HUD.raft
{
	public class InteractiveHudPanel : UIView
	{
		public InteractiveHudLeftPanel leftpanel;
		public GameObject Background;

		public bool AsShop;
		public bool ShowInventoryBox;
		public InventoryBase BoxInventory;

		public override void Init(GameManager gameManager)
		{
			// Kept for the background-click handler, which runs long after Init returns.
			_gameManager = gameManager;
			base.Init(gameManager);
			leftpanel.Init(gameManager, AsShop);

			if (ShowInventoryBox)
			{
				InventoryPanel inventory = gameManager.LevelManager.Player.Interface.InventoryPanel;

				// These keys are read by InventoryPanel.Show. In this branch inventory_box_panel
				// is always true, and inventory_box_data carries the box's inventory.
				Dictionary<string, object> parametersDict = new Dictionary<string, object>
				{
					{"craft_panel", true},
					{"inventory_box_panel", ShowInventoryBox},
					{"inventory_box_data", BoxInventory}
				};
				inventory.Show(parametersDict);
			}
			else
			{
				InventoryPanel inventory = gameManager.LevelManager.Player.Interface.InventoryPanel;

				Dictionary<string, object> parametersDict = new Dictionary<string, object>
				{
					{"craft_panel", true},
				};
				inventory.Show(parametersDict);
			}
			
			// Refreshes after Show so the displayed slots match the current inventory contents.
			gameManager.LevelManager.Player.Interface.InventoryPanel.Refresh();

			UIEventListener.Get(Background).onClick += OnBackgroundClick;
		}
		
		private void OnBackgroundClick(GameObject go)
		{
			Hide();
			_gameManager.LevelManager.Player.Interface.InventoryPanel.Close();
		}

		private GameManager _gameManager;
	}
}
