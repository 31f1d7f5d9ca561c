/*
 * Reads the game calendar from JSON: days per year, defaulting to 0, and one MonthData per entry
 * of the "months" object.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.GameWorldData
{
    public class GameWorldTimeData
    {
        public GameWorldTimeData(JSONObject json)
        {
            DaysInYear = json.GetIntField("days_in_year", 0);
            MonthsData = new List<MonthData>();

            var monthsJsonList = json.GetDictStringObject("months");

            // Months are added in the order the collection yields them and are not sorted by
            // StartDay.
            foreach (var monthJson in monthsJsonList.Values)
            {
                MonthData monthData = new MonthData(monthJson);
                MonthsData.Add(monthData);
            }
        }

        public List<MonthData> MonthsData { get; private set; }
        public int DaysInYear { get; private set; }
    }
}
