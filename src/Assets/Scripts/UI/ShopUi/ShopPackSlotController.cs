/*
 * Fills a shop slot for a package of items and reports buy clicks. Init stores the item and
 * manager, writes the icon, name and price, and adds one ShopItemPackagePart child to ItemsGrid
 * per package entry. The slot does not buy anything itself; clicking the button raises
 * OnSlotBuyClicked with this slot, so a listener can read SlotItem.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.ShopUi
{
    public class ShopPackSlotController: MonoBehaviour
    {
        public ItemBase SlotItem { get; protected set; }

        public UISprite IconSprite;

        public UILabel NameLabel;

        public UILabel PriceLabel;

        public UIGrid ItemsGrid;

        public GameObject BuyButton;

        public System.Action<ShopPackSlotController> OnSlotBuyClicked;

        private GameManager _gameManager;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;
            SlotItem = item;
            InitItemInfo();
            UIEventListener.Get(BuyButton).onClick += BuyClicked;
        }

        private void InitItemInfo()
        {
            IconSprite.spriteName = SlotItem.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, 132, 132);
            NameLabel.text = Localization.Get(SlotItem.LocalizedName);
            PriceLabel.text = SlotItem.ShopPrice.Value.ToString(); ;

            var package = SlotItem as ItemShopPackageOfItems;
            {
                var slotIndex = 0;
                // Each entry maps an item key to the amount shown; the key is resolved through the
                // item pool to get the icon. Children are named slot_0, slot_1 and so on, in
                // order.
                foreach (var inPackage in package.ItemsInPackage)
                {
                    var go = GameResourcesManager.AddChildFromReference(ItemsGrid.gameObject, "ShopItemPackagePart");
                    go.name = "slot_" + slotIndex;
                    var slot = go.GetComponent<ShopItemPackagePart>();

                    var packageItem = FactoryManager.ItemBasePool.GetItem(inPackage.Key);
                    slot.Initialize(packageItem.Icon, inPackage.Value);
                    slotIndex++;
                }
                // Repositioned once after all parts are added, so the grid lays them out together.
                ItemsGrid.Reposition();
            }
        }

        public void BuyClicked(GameObject go) { if (OnSlotBuyClicked != null) OnSlotBuyClicked.Invoke(this); }
    }//End of class
}//End of namespace
