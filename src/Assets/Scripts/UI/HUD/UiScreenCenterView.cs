/*
 * Holds references to the screen-center info log, crosshair and central label, with no behaviour
 * of its own.
 */
namespace Assets.Scripts.UI.HUD
{
	public class UiScreenCenterView : UiBaseWidget
	{
		public InfoLogTextController InfoLog;
		public UISprite Crosshair;
		public UILabel CentralInfoLabel;
	}
}
