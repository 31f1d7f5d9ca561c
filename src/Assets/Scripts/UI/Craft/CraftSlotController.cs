/*
 * One entry in the craft recipe list. Init shows the item's icon and localized name and hooks up
 * the click, which goes to the craft panel. The panel then calls Selected on every slot to colour
 * the chosen one.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftSlotController : MonoBehaviour
    {
        public UISprite BackgroundSprite;
        public UISprite IconSprite;

        public UILabel NameLabel;
        public Color SelectedColor;
        public Color UnselectedColor;

        private ItemBase _item;
        private GameManager _gameManager;

        private bool _isSelected;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;

            _item = item;

            // The icon's height before the sprite swap is kept and passed to the resize call, so
            // each icon is sized against the slot's original height.
            int height = IconSprite.height;
            IconSprite.spriteName = _item.Icon;
            GameHelper.SetSpriteSizeByHeight(IconSprite, height, height);

            NameLabel.text = Localization.Get(_item.LocalizedName);

            UIEventListener.Get(gameObject).onClick += Clicked;
        }

        public void Clicked(GameObject go)
        {
            _gameManager.LevelManager.Player.Interface.InventoryPanel.CraftPanel.OnCraftSlotClicked(_item);
        }

        public void Selected(bool isSelected)
        {
            _isSelected = isSelected;
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            BackgroundSprite.color = _isSelected ? SelectedColor : UnselectedColor;
        }
    }
}
