/*
 * Drives one rain shower through the phases None, Starting, InProgress, Finishing and Stopped,
 * moving a bit further on each UpdateEvent call. CurrentIntensity rises from 0 to the target,
 * holds there, then falls back to 0. Each phase has its own timer, which SetStatus resets, so the
 * whole shower lasts about startingTime + durationTime + finishingTime seconds. Initialize must be
 * called before the first update. Once the status is Stopped, further calls do nothing.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class NormalRainWeatherEvent
    {
        public WeatherStatus Status { get; private set; }
        public float CurrentIntensity { get; private set; }

        private float _intensity;
        private int _startingTime;  // in seconds
        private int _durationTime;  // in seconds
        private int _finishingTime; // in seconds
        private float _timer;

        public void Initialize(GameManager gameManager, float intensity, int startingTime, int durationTime, int finishingTime)
        {
            _intensity = intensity;
            _startingTime = startingTime;
            _durationTime = durationTime;
            _finishingTime = finishingTime;
            _timer = 0;
            CurrentIntensity = 0;
            Status = WeatherStatus.None;
        }

        public void UpdateEvent(float deltaTime)
        {
            switch (Status)
            {
                case WeatherStatus.None:
                    Debug.Log("Rain starts, intensity " + _intensity);
                    // The None phase only logs and switches to Starting. It adds no time, so the
                    // ramp begins on the following call.
                    SetStatus(WeatherStatus.Starting);
                    break;
                case WeatherStatus.Starting:
                    _timer += deltaTime;
                    // The intensity ramps up linearly over _startingTime. For example, with
                    // intensity 0.8 and startingTime 10, a _timer of 5 gives 0.4.
                    CurrentIntensity = Mathf.Lerp(0f, _intensity, _timer / _startingTime);
                    if (_timer >= _startingTime)
                    {
                        SetStatus(WeatherStatus.InProgress);
                    }
                    break;
                case WeatherStatus.InProgress:
                    _timer += deltaTime;
                    CurrentIntensity = _intensity;
                    // _timer was reset when the Starting phase ended, so _durationTime counts only
                    // the full-strength part of the shower.
                    if (_timer >= _durationTime)
                    {
                        SetStatus(WeatherStatus.Finishing);
                    }
                    break;
                case WeatherStatus.Finishing:
                    _timer += deltaTime;
                    CurrentIntensity = Mathf.Lerp(_intensity, 0f, _timer / _finishingTime);
                    if (_timer >= _finishingTime)
                    {
                        CurrentIntensity = 0;
                        // Stopped has no case in the switch, so UpdateEvent leaves the event
                        // unchanged after this point.
                        SetStatus(WeatherStatus.Stopped);
                        Debug.Log("Rain stops");
                    }
                    break;
            }
        }

        /// <summary>
        /// This also resets _timer to 0. Any time that overshot the end of the previous phase is
        /// dropped, not carried into the next one.
        /// </summary>
        private void SetStatus(WeatherStatus status)
        {
            Status = status;
            _timer = 0;
        }
    }
}
