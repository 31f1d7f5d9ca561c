/*
 * Plays queued weather events one at a time. Each frame, only the event at index 0 is advanced.
 * When that event reports Stopped, it is removed, and the next event starts on the following
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class WeatherManager : MonoBehaviour
    {
        // Events run one after another: the first one in the list is the current weather.
        public List<NormalRainWeatherEvent> WeatherEvents { get; private set; }

        private void Awake()
        {
            // AddComponent runs Awake right away, so the list already exists by the time
            // WorldController.Init returns and events can be added.
            WeatherEvents = new List<NormalRainWeatherEvent>();
        }

        public void AddWeatherEvent(NormalRainWeatherEvent weatherEvent)
        {
            WeatherEvents.Add(weatherEvent);
        }

        private void Update()
        {
            if (WeatherEvents.Count == 0)
            {
                return;
            }

            var currentEvent = WeatherEvents[0];
            currentEvent.UpdateEvent(Time.deltaTime);
            if (currentEvent.Status == WeatherStatus.Stopped)
            {
                // The next event, if there is one, begins updating on the next frame and not
                // during this one.
                WeatherEvents.RemoveAt(0);
            }
        }
    }
}
