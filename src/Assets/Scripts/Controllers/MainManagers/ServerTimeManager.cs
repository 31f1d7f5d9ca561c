/*
 * Gets the time from a remote server's HTTP Date header and compares it with launch times kept in
 * PlayerPrefs. GetServerTimeAsync fills CurrentServerTime in a RestSharp callback, and the span
 * and first-launch helpers return null until that has happened. SetFirstLaunchTime stores the
 * server time only once, under the FirstLaunchTime key. GetTimeSpanFromFirstLaunch caches its
 * first non-null result for the rest of the process.
 */
using System;
using System.Globalization;
using System.Linq;
using RestSharp;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class ServerTimeManager
    {
        public static RestClient Client { get; set; }

        public static DateTime? CurrentServerTime { get; set; }
        public static DateTime? FirstLaunchTime { get; set; }

        /// <summary>
        /// The static constructor creates the shared client before any member is used, with a 5000
        /// ms request timeout.
        /// </summary>
        static ServerTimeManager()
        {
            Client = new RestClient(Assets.Scripts.Network.ParseRestApi.ServerUrl);
            Client.Timeout = 5000;
        }
        /// <summary>
        /// Writes only when no value is stored yet and the server time is known, so the first
        /// successful call after install wins.
        /// </summary>
        public static void SetFirstLaunchTime()
        {
            if (!PlayerPrefs.HasKey("FirstLaunchTime") && CurrentServerTime != null)
            {
                Debug.Log(string.Format("SET FIRST LAUNCH TIME - {0}", CurrentServerTime));
                PlayerPrefs.SetString("FirstLaunchTime", CurrentServerTime.ToString());
                PlayerPrefs.Save();
            }
        }



        private static string LAST_LAUNCH_TIME = "LastLaunchTime";
        /// <summary>
        /// Once a span is computed it is cached and returned as is, so later changes to
        /// CurrentServerTime do not affect it.
        /// </summary>
        public static TimeSpan? GetTimeSpanFromFirstLaunch()
        {
            if (_timeSpanFromFirstLaunch == null)
            {
                var firstLaunchTime = GetFirstLaunchTime();
                if (firstLaunchTime != null)
                {
                    if (CurrentServerTime != null)
                    {
                        _timeSpanFromFirstLaunch = CurrentServerTime - firstLaunchTime;
                        Debug.Log(_timeSpanFromFirstLaunch);
                        return _timeSpanFromFirstLaunch;
                    }
                }
                return null;
            }
            return _timeSpanFromFirstLaunch;
        }

       
        private static TimeSpan? _timeSpanFromFirstLaunch;
        /// <summary>
        /// Reads the server time from the response's Date header, strips quotes, and parses it with
        /// the invariant culture. A missing header or a parse failure returns early and leaves
        /// CurrentServerTime as it was.
        /// </summary>
        public static void GetServerTimeAsync()
        {

            var request = new RestSharp.RestRequest(Method.GET);
            Client.ExecuteAsync(request, response =>
            {
                DateTime time = new DateTime();
                var dt = response.Headers.FirstOrDefault(x => x.Name == "Date");
                if (dt == null || dt.Value == null)
                {
                    return;
                }
                if (!DateTime.TryParse(dt.Value.ToString().Replace("\"", string.Empty), CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
                {
                    return;
                }
                CurrentServerTime = time;
                Debug.Log("GOT Google TIME");
            });
        }


        /// <summary>
        /// Returns null when the key is missing or the stored string does not parse.
        /// </summary>
        private static DateTime? GetFirstLaunchTime()
        {
            if (PlayerPrefs.HasKey("FirstLaunchTime"))
            {
                var s = PlayerPrefs.GetString("FirstLaunchTime");
                DateTime time;
                if(DateTime.TryParse(s, out time))
                {
                    return time;
                }
                return null;
            }
            return null;
        }


        /// <summary>
        /// Lifted DateTime? subtraction gives null if either the server time or the stored last
        /// launch time is null.
        /// </summary>
        public static TimeSpan? GetTimeSpanFromLastLaunch()
        {
            var lastLaunchTime = GetLastLaunchTime();
            var timeSpanFromLastLaunch = CurrentServerTime - lastLaunchTime;
  
            return timeSpanFromLastLaunch;
        }

        /// <summary>
        /// An empty stored string is treated like a missing key.
        /// </summary>
        private static DateTime? GetLastLaunchTime()
        {
            if (PlayerPrefs.HasKey(LAST_LAUNCH_TIME))
            {
                var s = PlayerPrefs.GetString(LAST_LAUNCH_TIME);
                if (!string.IsNullOrEmpty(s))
                {
                    DateTime time;
                    if (DateTime.TryParse(s, out time))
                    {
                        return time;
                    }
                }
                return null;
            }
            return null;
        }



    }
}
