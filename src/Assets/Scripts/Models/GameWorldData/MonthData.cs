/*
 * Reads one calendar month from JSON. There are no defaults, and numbers are cast from floats, so
 * 12.7 becomes 12.
 */
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.GameWorldData
{
    public class MonthData
    {
        public MonthData(JSONObject inputJson)
        {
            Name = inputJson["name"].str;
            StartDay = (int) inputJson["start_day"].n;
            EndDay = (int) inputJson["end_day"].n;
            DayTemp = (int) inputJson["day_temp"].n;
            NightTemp = (int) inputJson["night_temp"].n;
            // Rain chance stays a float, unlike the truncated day and temperature fields.
            RainChance = inputJson["rain_chance"].n;
        }

        public string Name { get; private set; }
        public int StartDay { get; private set; }
        public int EndDay { get; private set; }
        public int DayTemp { get; private set; }
        public int NightTemp { get; private set; }
        public float RainChance { get; private set; }
    }
}
