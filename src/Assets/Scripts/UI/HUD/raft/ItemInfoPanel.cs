/*
 * Detail view for one item, in either shop mode (Buy button and price) or craft mode (Craft button
 * and recipe rows), chosen once by Init. ShowPanel stores the current item, fills the icon,
 * localized texts and up to three recipe rows. It then colours the action button green or red
 * depending on whether the action is possible. A click on the bottom area either starts a craft or
 * runs a purchase. After a craft starts, Update waits for it to finish before refreshing the
 * counts. A purchase checks money and space, pays, adds the items, and records the sale.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.Craft;
using UnityEngine;

namespace Assets.Scripts.UI.HUD.raft
{
	public class ItemInfoPanel : MonoBehaviour
	{

		public UISprite Icon;
		public UILabel ItemNameLabel;
		public UILabel Description;
		public ItemShopPriceWidget ShopPriceWidget;
		public UISprite CraftButton;
		public UISprite BuyButton;


		public GameObject BottomPartClickable;

		public ItemBase ShowedItem;

		public List<ItemView> Views;
		public UIGrid RecipeViewsGrid;

		public void Init(GameManager gameManager, bool asShop)
		{
			_asShop = asShop;
			_gameManager = gameManager;

			if (_asShop)
			{
				BuyButton.gameObject.SetActive(true);
				CraftButton.gameObject.SetActive(false);
				ShopPriceWidget.gameObject.SetActive(true);
				RecipeViewsGrid.gameObject.SetActive(false);

				// Assigned with = rather than +=, so calling Init again replaces the handler
				// instead of stacking it.
				UIEventListener.Get(BottomPartClickable.gameObject).onClick = OnBuyButtonClicked;
			}
			else
			{
				BuyButton.gameObject.SetActive(false);
				CraftButton.gameObject.SetActive(true);
				ShopPriceWidget.gameObject.SetActive(false);
				RecipeViewsGrid.gameObject.SetActive(true);

				UIEventListener.Get(BottomPartClickable.gameObject).onClick = OnCraftButtonClicked;
			}
		}

		public void ShowPanel(ItemBase item)
		{
			// Must be set before FillView, whose shop branch checks money for _currentItem rather
			// than for its argument.
			_currentItem = item;
			FillView(item);
			gameObject.SetActive(true);
			CheckButtonColor(_asShop);
		}

		public void ClosePanel()
		{
			gameObject.SetActive(false);
		}

		private void OnCraftButtonClicked(GameObject go)
		{
			// Starts a craft of one unit, then re-evaluates whether another craft could start,
			// which updates the button colour.
			_gameManager.LevelManager.Player.CraftController.StartNewCraft(_currentItem, 1);
			_craftStarted = true;
			CheckButtonColor(_asShop);
		} 

		void Update()
		{
			// Polls each frame while a craft is pending. Once CurrentCraft becomes null, FillView
			// re-reads the inventory counts for the recipe rows.
			if (_craftStarted)
			{
				if (_gameManager.LevelManager.Player.CraftController.CurrentCraft == null)
				{
					_craftStarted = false;						
					FillView(_currentItem);
				}
			}
		}

		private void OnBuyButtonClicked(GameObject go)
		{
			PlayerViewController player = _gameManager.LevelManager.Player;
			var enoghMoney = IsEnoughMoneyToBuyItem(_currentItem);
			// Holds the item-to-amount map to add, or null when the inventory lacks room.
			var isEnoughPlace = GetFittingToInventoryItemsDict(_currentItem, 1);

			// Both checks must pass before any money is taken.
			if (enoghMoney && isEnoughPlace != null)
			{
				PayPriceForItem(_currentItem);
				foreach (var keyValuePair in isEnoughPlace)
				{
					AddItemToPlayerInventory(keyValuePair.Key, keyValuePair.Value);
				}
				player.Interface.InventoryPanel.Refresh();
				// Names[0] serves as the item's key for the purchase record and the analytics
				// event.
				_gameManager.NetworkService.WriteItemsPurchases(_currentItem.Names[0]);
				_gameManager.DataManager.Analytics.LogEvent("Buy", _currentItem.Names[0], _currentItem.Names[0], 1);
			}
			CheckButtonColor(_asShop);
		}

		private void FillView(ItemBase item)
		{
			Icon.spriteName = item.Icon;
			ItemNameLabel.text = Localization.Get(item.LocalizedName);
			Description.text = Localization.Get(item.LocalizedDescription);
			if (_asShop)
			{
				ShopPriceWidget.PriceLabel.text = item.ShopPrice.Value.ToString();
				BuyButton.color = IsEnoughMoneyToBuyItem(_currentItem) ? Color.green : Color.red;
			}


			// All three rows are hidden first, so an item with fewer ingredients or no recipe
			// leaves no stale rows. Views must hold at least three entries.
			Views[0].gameObject.SetActive(false);
			Views[1].gameObject.SetActive(false);
			Views[2].gameObject.SetActive(false);

			if (item.Recipe == null)
				return;

			int index = 0;
			// Each entry maps an ingredient name to the required count, and the row shows
			// have/need. For example, 2/5 is shown in red and 5/5 in white.
			foreach (var itemData in item.Recipe)
			{
				ItemBase craftItem = FactoryManager.ItemBasePool.GetItem(itemData.Key);
				Views[index].Icon.spriteName = craftItem.Icon;
				int inventoryAmount = _gameManager.LevelManager.Player.Inventory.GetAmountResourceByName(itemData.Key);
				Views[index].CountLabel.text = string.Format("{0}/{1}", inventoryAmount, itemData.Value);

				if (inventoryAmount < itemData.Value)
				{
					Views[index].CountLabel.color = Color.red;
				}
				else
				{
					Views[index].CountLabel.color = Color.white;
				}
				Views[index].gameObject.SetActive(true);
				// Only three rows exist, so the loop stops after the third ingredient and any
				// further ingredients are not shown.
				if (index == 2)
				{
					index++;
					break;
				}

				index++;
			}

			RecipeViewsGrid.Reposition();
		}

		private void CheckButtonColor(bool asShop)
		{
			if (asShop)
			{
				BuyButton.color = IsEnoughMoneyToBuyItem(_currentItem) ? Color.green : Color.red;
			}
			else
			{
				if (_gameManager.LevelManager.Player.CraftController.CanStartCraft(_currentItem, 1) ==
				    CraftController.ResultCode.Success)
				{
					CraftButton.color = Color.green;
				}
				else
				{
					CraftButton.color = Color.red;
				}
			}
		}

		private bool IsEnoughMoneyToBuyItem(ItemBase itemToBuy)
		{
			var _playerMoneyAmount = _gameManager.GameMoney.GetMoneyAmount();
			// A negative price counts as not purchasable.
			bool flag = itemToBuy.ShopPrice.Value <= _playerMoneyAmount && itemToBuy.ShopPrice.Value >= 0;
			return flag;
		}

		private Dictionary<ItemBase, int> GetFittingToInventoryItemsDict(ItemBase item, int amount)
		{
			var player = _gameManager.LevelManager.Player;
			var returnDict = new Dictionary<ItemBase, int>();
			// A package expands into its contained items and counts, and the amount argument is
			// ignored. Any other item maps to itself with the given amount.
			var shopItemOfPackage = item as ItemShopPackageOfItems;

			if (shopItemOfPackage != null)
			{
				foreach (var pair in shopItemOfPackage.ItemsInPackage)
				{
					returnDict[FactoryManager.ItemBasePool.GetItem(pair.Key)] = pair.Value;
				}
			}
			else
			{
				returnDict[item] = amount;
			}

			// The whole set must fit at once, otherwise null signals that there is no room.
			bool isEnoughPlaceForItems = player.Inventory.IsEnoughPlaceForItems(returnDict);
			return isEnoughPlaceForItems ? returnDict : null;
		}

		private void PayPriceForItem(ItemBase item)
		{
			var _playerMoneyAmount = _gameManager.GameMoney.GetMoneyAmount();
			int itemPrice = item.ShopPrice.Value;
			// Repeats the affordability check, so the balance is only reduced when it covers the
			// price.
			if (itemPrice <= _playerMoneyAmount && itemPrice >= 0)
			{
				_playerMoneyAmount -= itemPrice;
				// WriteMoney receives the new total and the signed change. For example, a balance
				// of 100 and a price of 30 write 70 and -30.
				_gameManager.GameMoney.WriteMoney(_playerMoneyAmount, -itemPrice);
			}
		}


		void AddItemToPlayerInventory(ItemBase item, int amount)
		{
			var player = _gameManager.LevelManager.Player;
			player.Inventory.AddItemsPack(item, amount);
		}

		ItemBase _currentItem;
		bool _asShop;
		private GameManager _gameManager;
		bool _craftStarted;
	}
}
