/*
 * Shows one upgradable player stat: icon, localized name, level, a current/max text and a fill
 * sprite, all read from the PlayerStatUpgradable passed to Initialize. UpdateView can be called
 * again to refresh after the stat changes.
 */
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI.PlayerStats
{
    public class UpgradableStatView : MonoBehaviour
    {
        public UISprite StatIcon;

        public UILabel StatTitle;

        public UILabel StatLevelInfo;

        public UILabel StatProgressInfo;

        public UISprite StatProgressSprite;

        private PlayerStatUpgradable _stat;

        public void Initialize(PlayerStatUpgradable stat)
        {
            _stat = stat;
            UpdateView();
        }

        public void UpdateView()
        {
            StatIcon.spriteName = _stat.StatIcon;
            StatTitle.text = Localization.Get(_stat.StatNameLocalized);
            // The level index starts at zero, so level 0 is shown as 1.
            StatLevelInfo.text = Localization.Get("ui-level") + " " + (_stat.CurrentLevel + 1);
            StatProgressInfo.text = GetStatProgressString();
            // Fill is the current value over the cap for the current level, so CurrentLevel must
            // be a valid index into MaxOnLevels.
            StatProgressSprite.fillAmount = _stat.CurrentValue/_stat.MaxOnLevels[_stat.CurrentLevel];
        }

        private string GetStatProgressString()
        {
            return _stat.CurrentValue.ToString("0") + "/" + _stat.MaxOnLevels[_stat.CurrentLevel].ToString("0");
        }
    }//End of class
}//End of namespace
