/*
 * Runs the in-game clock: each frame adds real seconds to a 1200-second day cycle, rolls over into
 * the next day and year, and derives hours, minutes and a temperature blended between the month's
 * day and night values. When the day changes, UpdateDayData finds the month holding that day, sets
 * the month name, month day and temperatures, and may start a rain event. Setters and
 * AddRealTimeSeconds apply saved or elapsed time. Initialize must run before UpdateDayData,
 * because rain events need the GameManager.
 */
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Controllers.World.Wheather;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameWorldData;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class GameTimeController : MonoBehaviour
    {
        public int Hours { get; private set; }
        public int Minutes { get; private set; }
        public int MonthDay { get; private set; }
        public string MonthName { get; private set; }
        public int CurrentTemp { get; private set; }

        private float _fullCycleTime = 1200f; //in seconds
        /// <summary>
        /// Seconds already elapsed in the current cycle when the game starts.
        /// </summary>
        private float _currentCycleTime = 130; // in seconds
        /// <summary>
        /// Zero-based day of the year.
        /// </summary>
        private int _currentDay = 122;
        private int _daysInYear = 365;

        private MonthData _currentMonthData;
        private float _dayTemp;
        private float _nightTemp;
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _daysInYear = ModelsData.GameWorldData.DaysInYear;

            ServerTimeManager.SetFirstLaunchTime();
        }

        private void Update()
        {
            IncTime();
        }

        public float GetDayNightCycleSmoothPercent()
        {
            return _currentCycleTime / _fullCycleTime;
        }

        private void IncTime()
        {
            _currentCycleTime += Time.deltaTime;
            if (_currentCycleTime > _fullCycleTime)
            {
                _currentCycleTime -= _fullCycleTime;
                _currentDay++;
                // Days run from 0 to _daysInYear - 1.
                if (_currentDay >= _daysInYear)
                {
                    _currentDay = 0;
                }
                UpdateDayData();
            }

            var timePercent = _currentCycleTime / _fullCycleTime;
            // Example: 330 of 1200 seconds is 0.275, or 6.6 hours, so Hours is 6 and Minutes is
            // floor(396) - 360 = 36.
            Hours = Mathf.FloorToInt(timePercent * 24f);
            Minutes = Mathf.FloorToInt(timePercent * 24f * 60f) - Hours * 60;
            UpdateCurrentTemp();
        }

        public void UpdateDayData()
        {
            foreach (var monthData in ModelsData.GameWorldData.MonthsData)
            {
                // Both ends are inclusive; if several months match, the last one wins, and if none
                // matches the previous month's data stays.
                if (monthData.StartDay <= _currentDay && monthData.EndDay >= _currentDay)
                {
                    _currentMonthData = monthData;
                    // MonthDay is 1-based: the month's StartDay gives 1.
                    MonthDay = _currentDay - _currentMonthData.StartDay + 1;
                    MonthName = monthData.Name;
                    _dayTemp = monthData.DayTemp;
                    _nightTemp = monthData.NightTemp;

                    //rain logic
                    if (Random.Range(0f, 100f) < monthData.RainChance)
                    {
                        NormalRainWeatherEvent rainEvent = new NormalRainWeatherEvent();
                        rainEvent.Initialize(_gameManager, Random.Range(0.1f, 0.6f), Random.Range(30, 60),
                            Random.Range(120, 240), Random.Range(30, 60));
                        _gameManager.LevelManager.WorldController.WeatherManager.AddWeatherEvent(rainEvent);
                    }
                }
            }
        }

        private void UpdateCurrentTemp()
        {
            // The factor is 1 at cycle start and end and 0 at mid-cycle, so mid-cycle gives the
            // day temperature and the ends the night one; at 0.25 it is 0.5, halfway between.
            var timerFactor = Mathf.Abs((GetDayNightCycleSmoothPercent() - 0.5f) * 2f);
            CurrentTemp = (int)Mathf.Lerp(_dayTemp, _nightTemp, timerFactor);
        }

        public float GetCurrentCycleTime()
        {
            return _currentCycleTime;
        }

        public int GetCurrentGameDay()
        {
            return _currentDay;
        }

        public void SetCurrentGameDay(int day)
        {
            // Month data is not recomputed here; it changes only when UpdateDayData next runs.
            _currentDay = day;
        }

        public void SetCurrentCycleTime(float time)
        {
            _currentCycleTime = time;
        }

        public void AddRealTimeSeconds(int seconds)
        {
            // Example: day 10, cycle 1100 and 200 added seconds give 10 + 1300/1200 ≈ 11.083, so
            // day 11 with 100 seconds into the cycle.
            float fullPart = _currentDay + (_currentCycleTime + seconds)/_fullCycleTime;
            _currentDay = Mathf.FloorToInt(fullPart) % _daysInYear;
            _currentCycleTime = _fullCycleTime * (fullPart % 1f);

            // Month data is recomputed for the new day, and a rain event may start.
            UpdateDayData();
        }

        public float GetFullCycleTime()
        {
            return _fullCycleTime;
        }
    }
}
