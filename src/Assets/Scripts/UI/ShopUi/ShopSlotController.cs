/*
 * Fills a shop slot for a single item and forwards button clicks. Init writes the icon, localized
 * name, optional description and price, and shows the buy-and-use button only for consumable
 * items. Both buttons raise events carrying this slot rather than buying directly, so the listener
 * reads SlotItem to act.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Shop;
using Assets.Scripts.Models.Items;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI.ShopUi
{
    public class ShopSlotController : MonoBehaviour
    {
        public ItemBase SlotItem { get; protected set; }

        public UISprite IconSprite;

        public UILabel NameLabel;

        public UILabel DescriptionLabel;

        public UILabel PriceLabel;

        public GameObject BuyButton;

        public GameObject BuyAndUseButton;

        public System.Action<ShopSlotController> OnSlotBuyClicked;

        public System.Action<ShopSlotController> OnSlotBuyAndUseClicked;
        
        private GameManager _gameManager;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;
            SlotItem = item;
            InitItemInfo();
            // Handlers are added with +=, so a second Init on the same slot makes each click raise
            // its event twice.
            UIEventListener.Get(BuyButton).onClick += BuyClicked;
            UIEventListener.Get(BuyAndUseButton).onClick += BuyAndUseClicked;
        }

        private void InitItemInfo()
        {
            IconSprite.spriteName = SlotItem.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, 132, 132);
            NameLabel.text = Localization.Get(SlotItem.LocalizedName);
            // An empty description key leaves the label's existing text unchanged.
            if (!string.IsNullOrEmpty(SlotItem.LocalizedDescription))
            {
                DescriptionLabel.text = Localization.Get(SlotItem.LocalizedDescription);
            }
            PriceLabel.text = SlotItem.ShopPrice.Value.ToString(); ;

            BuyAndUseButton.SetActive(SlotItem.IsConsumable);
        }

        /// <summary>
        /// With no listener attached, a click does nothing.
        /// </summary>
        public void BuyClicked(GameObject go) { if (OnSlotBuyClicked != null) OnSlotBuyClicked.Invoke(this); }

        public void BuyAndUseClicked(GameObject go) { if (OnSlotBuyAndUseClicked != null) OnSlotBuyAndUseClicked.Invoke(this); }
    }//End of class
}//End of namespace
