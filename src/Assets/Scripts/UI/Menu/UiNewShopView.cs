/*
 * Runs the in-game shop window, with two tabs: real-money purchase slots and item packs bought
 * with in-game money. Init prepares the currency data, shows the balance and keeps it current
 * through OnMoneyChanged. It spawns one slot per money item and per shop pack, then opens on the
 * money tab. Buying a pack checks the price against the balance and the pack's contents against
 * free inventory space. Only when both checks pass does it charge the price, add the items and log
 * analytics events. Closing stops any ad and destroys the window, whose OnDestroy removes the
 * money subscription.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.ShopUi;
using UnityEngine;
using Firebase.Analytics;

namespace Assets.Scripts.UI.Menu
{
    public class UiNewShopView : UIView {
        public GameObject MoneyModeButton;
        public GameObject ItemsModeButton;
        public UILabel MoneyBalanceLabel;
        public GameObject WatchAdButton;
        public GameObject CloseWindowButton;
        public GameObject ContentGrid;
        public UIGrid PacksGrid;

        private bool _moneyMode;

        #region IGameUiWindow

        public override void Init(GameManager gameManager) {
            base.Init(gameManager);

            // Runs before InitInappSlots, which reads MoneyItems from the same InAppController.
            GameManager.ShopManager.InAppController.InitializeCurrencyDepensiveData();
            //Initialize money Label
            MoneyBalanceLabel.text = GameManager.GameMoney.GetMoneyAmount().ToString();
            // Unsubscribed in OnDestroy so the money event stops calling into a destroyed window.
            GameManager.GameMoney.OnMoneyChanged += OnMoneyChanged;

            //Initialize Inapp slots
            InitInappSlots();

            //Initialize Itempacks slots
            InitPackSlots();
            UIEventListener.Get(WatchAdButton).onClick += WatchAdClicked;

            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(MoneyModeButton).onClick += OnMoneyModeClicked;
            UIEventListener.Get(ItemsModeButton).onClick += OnItemsModeClicked;

            SetMoneyMode(true);
        }

        #endregion

        private void OnMoneyModeClicked(GameObject go) {
            SetMoneyMode(true);
        }

        private void OnItemsModeClicked(GameObject go) {
            SetMoneyMode(false);
        }

        public void SetMoneyMode(bool moneyMode) {
            _moneyMode = moneyMode;
            // Exactly one of the two grids is active at a time.
            if (_moneyMode) {
                ContentGrid.SetActive(true);
                PacksGrid.gameObject.SetActive(false);
            }
            else {
                ContentGrid.SetActive(false);
                PacksGrid.gameObject.SetActive(true);  
            }
        }

        private void InitInappSlots() {
            var inAppItems = GameManager.ShopManager.InAppController.MoneyItems;
            for (int i = 0; i < inAppItems.Count; i++) {
                var reference = GameResourcesManager.AddChildFromReference(ContentGrid, "ShopInappSlot");
                // Slots are named by position in MoneyItems order, e.g. slot_0, slot_1.
                reference.name = "slot_" + i;
                var controller = reference.GetComponent<ShopIapSlotController>();
                controller.Init(GameManager, inAppItems[i]);
            }
            ContentGrid.GetComponent<UIGrid>().Reposition();
        }

        private void InitPackSlots() {
            var num = 0;
            // Creates one slot per value of the shop item table; each slot reports buy clicks back
            // through OnPackBuyClicked.
            var packItems = Controllers.ModelsManager.ModelsData.ShopItems;
            foreach (var packItem in packItems) {
                var reference = GameResourcesManager.AddChildFromReference(PacksGrid.gameObject, "ShopItemPackageSlot");
                reference.name = "slot_" + num;
                var controller = reference.GetComponent<ShopPackSlotController>();
                controller.Init(packItem.Value, GameManager);
                controller.OnSlotBuyClicked += OnPackBuyClicked;
                num++;
            }
            PacksGrid.Reposition();
        }

        private void OnPackBuyClicked(ShopPackSlotController slot) {
            var slotItem = slot.SlotItem as ItemShopPackageOfItems;
            var player = GameManager.LevelManager.Player;

            var isMoneyEnough = IsEnoughMoneyToBuyItem(slotItem);
            var itemsToAdd = GetFittingToInventoryItemsDict(slotItem, 1);

            // Both checks run before anything changes, so a purchase that fails either check
            // leaves the balance and inventory untouched.
            if (isMoneyEnough && itemsToAdd != null) {
                PayPriceForItem(slotItem);
                foreach (var pair in itemsToAdd) {
                    AddItemToPlayerInventory(pair.Key, pair.Value);
                }
                player.Interface.InventoryPanel.Refresh();
                // Both analytics events identify the pack by its first name.
                GameManager.DataManager.Analytics.LogEvent("Buy", slotItem.Names[0], slotItem.Names[0], 1);
                FirebaseAnalytics.LogEvent(
                    FirebaseAnalytics.EventSpendVirtualCurrency,
                    FirebaseAnalytics.ParameterItemName,
                    slotItem.Names[0]
                );
            }
        }

        private bool IsEnoughMoneyToBuyItem(ItemBase itemToBuy) {
            var balance = GameManager.GameMoney.GetMoneyAmount();
            // Accepts prices from 0 up to the balance. With 100 money, a price of 100 passes,
            // while a price of 101 or a negative price fails.
            return itemToBuy.ShopPrice.Value <= balance && itemToBuy.ShopPrice.Value >= 0;
        }

        private Dictionary<ItemBase, int> GetFittingToInventoryItemsDict(ItemBase item, int amount) {
            var player = GameManager.LevelManager.Player;
            var result = new Dictionary<ItemBase, int>();

            // A pack expands into its contained items, looked up by key in the item pool, with
            // their counts; any other item is added as itself with the given amount.
            var itemsPackage = item as ItemShopPackageOfItems;
            if (itemsPackage != null) {
                foreach (var pair in itemsPackage.ItemsInPackage) {
                    result[FactoryManager.ItemBasePool.GetItem(pair.Key)] = pair.Value;
                }
            }
            else {
                result[item] = amount;
            }

            // Returns null when the inventory cannot take the whole set, which the caller treats
            // as a refusal.
            return player.Inventory.IsEnoughPlaceForItems(result) ? result : null;
        }

        private void PayPriceForItem(ItemBase item) {
            var balance = GameManager.GameMoney.GetMoneyAmount();
            var priceValue = item.ShopPrice.Value;
            // Repeats the price check, then writes the new balance along with the change as a
            // negative delta: a balance of 100 and a price of 30 give WriteMoney(70, -30).
            if (priceValue <= balance && priceValue >= 0) {
                balance -= priceValue;
                GameManager.GameMoney.WriteMoney(balance, -priceValue);
            }
        }

        private void AddItemToPlayerInventory(ItemBase item, int amount) {
            var player = GameManager.LevelManager.Player;
            player.Inventory.AddItemsPack(item, amount);
        }

        private void WatchAdClicked(GameObject go) {
            GameManager.AdPlayer.PlayAd();
        }

        private void CloseWindow(GameObject go) {
            // Stops any ad started by WatchAdClicked before the window is destroyed.
            GameManager.AdPlayer.StopAd();
            Destroy(gameObject);
        }

        private void OnMoneyChanged(int money) {
            MoneyBalanceLabel.text = money.ToString();
        }

        private void OnDestroy() {
            GameManager.GameMoney.OnMoneyChanged -= OnMoneyChanged;
        }
    }
}
