using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Controllers.Shop;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.InApps
{
    /// <summary>
    /// Caps (the game's money): the packs sold for real money (MoneyShop), bought through Unity IAP,
    /// and caps given by the game itself.
    /// </summary>
    public class OihInAppController : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// This is set only when Unity IAP calls OnInitialized, which happens some time after Init.
        /// Until then, BuyConsumable shows the purchase-failed dialog.
        /// </summary>
        public static IStoreController m_StoreController;

        public List<ShopItemMoneyModel> MoneyItems { get; private set; }

        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            MoneyItems = new List<ShopItemMoneyModel>();
            // Each entry in the MoneyShop reference becomes one pack. Its InnerName doubles as the
            // store product id.
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.MoneyShop));
            foreach (var itemJson in reference.list)
            {
                MoneyItems.Add(new ShopItemMoneyModel(itemJson));
            }

            InitializePurchasing();
        }

        private void InitializePurchasing()
        {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var item in MoneyItems)
            {
                builder.AddProduct(item.InnerName, item.ProductType);
            }
            // Initialization runs asynchronously. The outcome arrives through OnInitialized or
            // OnInitializeFailed on this listener.
            UnityPurchasing.Initialize(this, builder);
        }

        /// <summary>
        /// The amounts the shop shows: a pack's caps, the caps its price buys at the first pack's
        /// rate, and the bonus over that in percent.
        /// </summary>
        public void InitializeCurrencyDepensiveData()
        {
            // The first pack sets the base rate, so MoneyItems must contain at least one item. For
            // example, a first pack of 100 caps at price 1 gives a rate of 100. A pack of 600 caps
            // at price 5 then has a RegularAmount of 500 and a PlusPercent of (600 - 500) * 100 /
            // 500 = 20.
            float regularRate = MoneyItems[0].MoneyToAdd.Value / MoneyItems[0].DefaultPriceTag;
            foreach (var item in MoneyItems)
            {
                item.Amount = item.MoneyToAdd.Value;
                item.RegularAmount = Mathf.RoundToInt(item.DefaultPriceTag * regularRate);
                item.PlusPercent = (item.Amount - item.RegularAmount) * 100 / item.RegularAmount;
            }
        }

        /// <summary>
        /// Caps the game gives (the daily bonus): not an in-app purchase.
        /// </summary>
        public void AddCaps(int caps)
        {
            var money = _gameManager.GameMoney.GetMoneyAmount();
            // Caps given by the game are written with 0 as the second argument, where
            // ProcessPurchase passes the purchased amount.
            _gameManager.GameMoney.WriteMoney(money + caps, 0);
            _gameManager.NetworkService.User.IsDirty = true;
        }

        public void BuyConsumable(string productId)
        {
            if (m_StoreController == null)
            {
                Debug.Log("BuyConsumable FAIL. Not initialized.");
                ShowPurchaseFailed();
                return;
            }
            // The result arrives later, through ProcessPurchase or OnPurchaseFailed.
            m_StoreController.InitiatePurchase(productId);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            m_StoreController = controller;
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var product = args.purchasedProduct;
            // The store's product id is matched against InnerName, the same name each product was
            // registered under in InitializePurchasing.
            var item = MoneyItems.Find(moneyItem => moneyItem.InnerName == product.definition.id);
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", product.definition.id));

            var moneyToAdd = item.MoneyToAdd.Value;
            _gameManager.GameMoney.WriteMoney(_gameManager.GameMoney.GetMoneyAmount() + moneyToAdd, moneyToAdd);
            // The transaction id is recorded with the network service, and the user is marked
            // dirty.
            _gameManager.NetworkService.WriteMoneyPurchase(product.transactionID);
            _gameManager.NetworkService.User.IsDirty = true;

            // Complete tells Unity IAP that the purchase is fully handled, so it is not kept as
            // pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.id, failureReason));
            ShowPurchaseFailed();
        }

        private void ShowPurchaseFailed()
        {
            UiWarningDialogPanel warningPanel = UiMenuPanel.ShowPanel("WarningDialogPanel") as UiWarningDialogPanel;
            warningPanel.Init(new Dictionary<string, object> { { "text", "ui-purchase_failed" } });
        }
    }
}
