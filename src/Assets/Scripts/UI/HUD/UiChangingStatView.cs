/*
 * Shows a player stat as a fill bar and turns on a scale tween while the bar is at or below 20
 * percent. Init must run first, and the GameObject needs a TweenScale component.
 */
using Assets.Scripts.Models.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiChangingStatView : MonoBehaviour
    {
        public UISprite FillSprite;
        private PlayerStatChanging _stat;
        private string _maxStatLevel;
        private bool _initialized;
        public bool TweenerEnabled;
        private TweenScale _scaleTweener;

        public void Init(PlayerStatChanging changingStat)
        {
            _stat = changingStat;
            _maxStatLevel = _stat.MaxValue.ToString("0");
            _initialized = true;
            _scaleTweener = GetComponent<TweenScale>();
        }

        /// <summary>
        /// The _initialized guard keeps Update from reading _stat before Init. For example, 15 of
        /// 100 gives 0.15 and enables the tween, while 50 of 100 disables it.
        /// </summary>
        private void Update()
        {
            if (_initialized)
            {
                FillSprite.fillAmount = _stat.CurrentValue / _stat.MaxValue;
                TweenerEnabled = FillSprite.fillAmount <= 0.2f;
                _scaleTweener.enabled = TweenerEnabled;
            }
        }

        /// <summary>
        /// Refreshes the bar at once without changing the tween.
        /// </summary>
        public void FullUpdate()
        {
            _maxStatLevel = _stat.MaxValue.ToString("0");
            FillSprite.fillAmount = _stat.CurrentValue / _stat.MaxValue;
        }
    }
}
