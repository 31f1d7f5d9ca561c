/*
 * A category button in the craft panel. The panel passes itself in Initialize, and Select colours
 * the background with the panel's active or inactive colour, so Initialize must come first.
 */
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftCategoryController : MonoBehaviour {

        public CraftCategory Category;

        public UISprite Background;

        private CraftPanel _panel;

        private bool _isSelected;

        public void Initialize(CraftPanel panel)
        {
            _panel = panel;
        }

        public void Select(bool selected)
        {
            _isSelected = selected;

            Background.color = _isSelected ? _panel.CategoryActiveColor : _panel.CategoryInactiveColor;
        }
    }
}
