/*
 * One daily bonus entry read from JSON: its day number and gift amount. State keeps its default
 * until GiveawayManager assigns it.
 */
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
    public class DailyBonusModel
    {
        public int Day { get; private set; }
        public int Gift { get; private set; }
        public DailyBonusState State { get; set; }

        public DailyBonusModel(JSONObject json)
        {
            Day = json.GetIntField("day");
            Gift = json.GetIntField("gift");
        }
    }
}
