/*
 * Wraps a scroll bar as a slider with levels: the label shows the truncated level, and listeners
 * get the raw 0–1 value on each change.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiMenuSlider : MonoBehaviour {

        public UILabel Title;
        public UIScrollBar ScrollBar;
        public UILabel AmountLabel;

        public System.Action<float> OnSliderValueChange;

        public int MaxLevel = 100;

        void Start() {
            EventDelegate.Add(ScrollBar.onChange, OnSliderChange);
            // The level is the value times MaxLevel, truncated: 0.57 with 100 shows "57 / 100".
            AmountLabel.text = ((int)(ScrollBar.value * MaxLevel)).ToString() + " / " + MaxLevel.ToString();
        }

        void OnSliderChange() {
            AmountLabel.text = ((int)(ScrollBar.value * MaxLevel)).ToString() + " / " + MaxLevel.ToString();
            if(OnSliderValueChange != null) {
                OnSliderValueChange(ScrollBar.value);
            }
        }

        void OnDestroy() {
            EventDelegate.Remove(ScrollBar.onChange, OnSliderChange);
        }
    }
}
