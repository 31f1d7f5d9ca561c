/*
 * Shows an oxygen bar only while the player's O2 value is below 100, polling the stats every frame
 * once Init has supplied the player controller.
 */
using System;
using Assets.Scripts.Models;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.UI.HUD
{
	public class UiOxygenLevelView : MonoBehaviour
	{
		private PlayerViewController _playerViewController;
		private bool _enabled;
		public GameObject RootObj;
		public UISprite StateSprite;

		public void Init(PlayerViewController playerVC)
		{
			_playerViewController = playerVC;
			_enabled = false;
			RootObj.SetActive(false);
		}

		private void Update()
		{
			if (_playerViewController == null) return;
			Models.PlayerStats.PlayerStatChanging o2Level = _playerViewController.PlayerStatsManager.O2Level;
			// Visibility uses a fixed threshold of 100, while the fill divides by MaxValue. For
			// example, a value of 50 with a maximum of 100 gives a fill of 0.5.
			if (o2Level.CurrentValue < 100f)
			{
				// _enabled caches the shown state, so SetActive is called only when visibility
				// changes.
				if (!_enabled)
				{
					_enabled = true;
					RootObj.SetActive(true);
				}
				StateSprite.fillAmount = o2Level.CurrentValue / o2Level.MaxValue;
			}
			else if (_enabled)
			{
				_enabled = false;
				RootObj.SetActive(false);
			}
		}
	}
}
