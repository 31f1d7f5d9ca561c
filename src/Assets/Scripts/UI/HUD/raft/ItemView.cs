/*
 * Unity component that shows an item icon and a two-number count label, both set through Init.
 */
using UnityEngine;

namespace Assets.Scripts.UI.HUD.raft
{
	public class ItemView : MonoBehaviour
	{
		public UISprite Icon;
		public UILabel CountLabel;

		public void Init(UISprite icon, int inventoryCount, int recipeCount)
		{
			Icon = icon;
			// For example, inventoryCount 3 and recipeCount 5 display as "3/5".
			CountLabel.text = string.Format("{0}/{1}", inventoryCount, recipeCount);
		}
	}
}
