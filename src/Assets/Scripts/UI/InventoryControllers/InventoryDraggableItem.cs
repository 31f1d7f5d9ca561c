/*
 * Fills the icon shown while an item is dragged. The amount is shown only for stackable items, and
 * SetSpriteSizeByHeight is called with the sprite's current height for both arguments.
 */
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
	public class InventoryDraggableItem : MonoBehaviour
	{
		public UISprite IconSprite;
		public UILabel ItemAmountLabel;

		public void Init(ItemHolder itemHolder)
		{
			if (itemHolder.Item.IsStackable)
			{
				ItemAmountLabel.text = itemHolder.Amount.ToString();
			}
			else
			{
				ItemAmountLabel.text = string.Empty;
			}
			IconSprite.spriteName = itemHolder.Item.Icon;
			Assets.Scripts.UI.GameHelper.SetSpriteSizeByHeight(IconSprite, IconSprite.height, IconSprite.height);
		}
	}
}
