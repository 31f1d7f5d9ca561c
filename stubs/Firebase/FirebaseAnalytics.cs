// Stand-in for Firebase Analytics (Firebase.Analytics): records each logged event in LoggedEvents instead of sending it.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventSpendVirtualCurrency = "spend_virtual_currency";
        public const string ParameterItemName = "item_name";

        // Every event logged so far, in order (tests read it).
        public static readonly List<(string name, string parameterName, string parameterValue)> LoggedEvents =
            new List<(string name, string parameterName, string parameterValue)>();

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            lock (LoggedEvents)
            {
                LoggedEvents.Add((name, parameterName, parameterValue));
            }
        }
    }
}
