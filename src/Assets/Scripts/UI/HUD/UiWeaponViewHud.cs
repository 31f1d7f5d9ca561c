/*
 * On initialization, passes the game manager to the ammo widget, enables it, and routes
 * reload-button clicks to the player's reload handler.
 */
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
	public class UiWeaponViewHud : UiBaseWidget
	{
		public UiAmmoWidget AmmoWidget;
		public GameObject ReloadButton;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			AmmoWidget.Initialize(GameManager);
			AmmoWidget.Enable();
			UIEventListener.Get(ReloadButton).onClick += GameManager.LevelManager.Player.ReloadButtonClicked;
		}
	}
}
