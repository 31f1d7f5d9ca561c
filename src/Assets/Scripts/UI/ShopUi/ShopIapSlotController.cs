/*
 * Fills one shop slot for a real-money currency pack from a ShopItemMoneyModel and starts its
 * purchase. Init sets the icon and amount, shows a bonus percentage and an optional tag, and
 * prices the buy button from the Unity IAP store when the store controller exists. The model's
 * InnerName serves as the product id both for the price lookup and for BuyConsumable.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Shop;
using Assets.Scripts.InApps;
using UnityEngine;
using UnityEngine.Purchasing;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI.ShopUi
{
    public class ShopIapSlotController : MonoBehaviour
    {
        public UISprite Icon;

        public UILabel AmountLabel;

        public UILabel PlusPercentLabel;

        public GameObject TagObject;

        public UILabel TagLabel;

        public ButtonController BuyButton;

        private GameManager _gameManager;

        private ShopItemMoneyModel _itemModel;

        public void Init(GameManager gameManager, ShopItemMoneyModel shopItem)
        {
            _gameManager = gameManager;
            _itemModel = shopItem;

            Icon.spriteName = _itemModel.Icon;
            AmountLabel.text = _itemModel.Amount.ToString();

            InitializeProfitFields();
            SetPrice();

            // Added with +=, so calling Init twice on one slot adds a second handler, and one
            // click would then start two purchases.
            UIEventListener.Get(BuyButton.gameObject).onClick += BuyClicked;
        }

        private void InitializeProfitFields()
        {
            if (_itemModel.PlusPercent > 0)
            {
                var percRaw = _itemModel.PlusPercent;
                // Drops the remainder modulo 5 and adds 5: 12 becomes 15, and an exact 20 becomes
                // 25.
                var percTruncated = percRaw - (percRaw % 5) + 5;
                PlusPercentLabel.text = "+" + percTruncated + "%";
            }
            else
            {
                // A zero or negative bonus hides the label entirely.
                PlusPercentLabel.enabled = false;
            }

            if (!string.IsNullOrEmpty(_itemModel.Tag))
            {
                TagObject.SetActive(true);
                TagLabel.text = Localization.Get(_itemModel.Tag);
            }
            else
            {
                TagObject.SetActive(false);
            }
        }

        private void SetPrice()
        {
            if (OihInAppController.m_StoreController != null)
            {
                Product p = OihInAppController.m_StoreController.products.WithID(_itemModel.InnerName);
                BuyButton.Label.text = p.metadata.localizedPriceString + " " + p.metadata.isoCurrencyCode;
            }
            else
            {
                // Without a store controller, the model's default price tag is shown followed by
                // USD.
                BuyButton.Label.text = _itemModel.DefaultPriceTag + "USD";
            }
        }

        public void BuyClicked(GameObject go)
        {
            _gameManager.ShopManager.InAppController.BuyConsumable(_itemModel.InnerName);
        }
    }
}
