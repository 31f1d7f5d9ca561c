/*
 * Displays the date, time and temperature from the world's game time controller, refreshing every
 * frame while Root is active in the hierarchy.
 */
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiGameTimeWidget : UiBaseWidget
    {
        public UILabel DateLabel;
        public UILabel TimeLabel;
        public UILabel TemperatureLabel;
        private GameTimeController _gameTime;

        private void Update()
        {
            if(Root.activeInHierarchy) Refresh();
        }

        /// <summary>
        /// The controller is fetched lazily: the call that finds it only stores it, and the labels
        /// are first filled on the next call. Minutes are zero-padded and hours are not, so 9 h 5
        /// min shows "9 : 05".
        /// </summary>
        public void Refresh()
        {
            if (_gameTime != null)
            {
                DateLabel.text = _gameTime.MonthName + " " + _gameTime.MonthDay;
                TimeLabel.text = _gameTime.Hours + " : " + (_gameTime.Minutes >= 10 ? string.Empty : "0") + _gameTime.Minutes;
                TemperatureLabel.text = _gameTime.CurrentTemp + " c";
            }

            else if (GameManager.LevelManager != null && GameManager.LevelManager.WorldController != null)
            {
                _gameTime = GameManager.LevelManager.WorldController.GameTimeController;
            }
            
        }
    }
}
