/*
 * Each time the button is enabled, its icon is resized through SetSpriteSizeByHeight with 90 and
 * 90.
 */
using Assets.Scripts.Controllers.World;
using UnityEngine;

public class GetItemButtonController : MonoBehaviour
{
	public UISprite IconSprite;

	private void OnEnable()
	{
		Assets.Scripts.UI.GameHelper.SetSpriteSizeByHeight(IconSprite, 90, 90);
	}
}
