/*
 * Forwards session starts, screen views and game events to Firebase Analytics, one LogEvent call
 * per method.
 */
using Firebase.Analytics;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Sessions, screens and events, handed on to Firebase Analytics.
    /// </summary>
    public class AnalyticsSystem : MonoBehaviour
    {
        public void StartSession()
        {
            FirebaseAnalytics.LogEvent("session_start", string.Empty, string.Empty);
        }

        public void LogScreen(string screenName)
        {
            FirebaseAnalytics.LogEvent("screen_view", "screen_name", screenName);
        }

        public void LogEvent(string category, string action, string label, int value)
        {
            // The category becomes the Firebase event name, the action the parameter name and the
            // label its value.
            FirebaseAnalytics.LogEvent(category, action, label);
        }
    }
}
