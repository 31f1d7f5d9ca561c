/*
 * When the widget initializes, it wires the health, hunger and thirst views to the player's stat
 * objects. The oxygen view gets the whole player controller, because it reads O2Level itself each
 * frame.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
	public class UiPlayerLifeStatsView : UiBaseWidget
	{
		protected override void OnInitialize()
		{
			PlayerViewController player = GameManager.LevelManager.Player;
			HealthView.Init(player.PlayerStatsManager.Health);
			HungerView.Init(player.PlayerStatsManager.Hunger);
			ThirstView.Init(player.PlayerStatsManager.Thirst);
			OxygenLevelView.Init(player);
		}

		public UiChangingStatView HealthView;
		public UiChangingStatView HungerView;
		public UiChangingStatView ThirstView;
		public UiOxygenLevelView OxygenLevelView;
	}
}
