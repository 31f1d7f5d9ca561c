/*
 * Works out the state of each daily bonus day. CheckDailyBonus computes today's day number from
 * the time since first launch and reads the taken days from PlayerPrefs. It then rebuilds the
 * model list from the DailyBonus reference and flags whether today's bonus is open. Each call
 * replaces the list and resets the flag, so callers read DailyBonusesModels and
 * DailyBonusAvailable after calling it.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Controllers.MainManagers;
using UnityEngine;

namespace Assets.Scripts.Controllers.GiveawaySystem
{
    /// <summary>
    /// The daily bonus: day N counts from the first launch (by server time), and the days already
    /// taken are those UiDailyBonusPanel records in PlayerPrefs "TakedDailyBonus" ("1|2|...").
    /// </summary>
    public class GiveawayManager
    {
        private const string TAKED_DAILY_BONUS = "TakedDailyBonus";

        private GameManager _gameManager;

        public List<DailyBonusModel> DailyBonusesModels { get; private set; }
        public bool DailyBonusAvailable { get; set; }

        public GiveawayManager(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void CheckDailyBonus()
        {
            // Without the server time or a first launch the current day is unknown (0), and no bonus is due.
            var timeFromFirstLaunch = ServerTimeManager.GetTimeSpanFromFirstLaunch();
            // The day count from first launch starts at zero, so the first day is day 1. For
            // example, a span of 2 days 5 hours gives day 3.
            int currentDay = timeFromFirstLaunch != null ? timeFromFirstLaunch.Value.Days + 1 : 0;
            var takedDays = GetTakedDays();

            DailyBonusesModels = new List<DailyBonusModel>();
            DailyBonusAvailable = false;
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.DailyBonus));
            foreach (var bonusJson in reference.list)
            {
                var model = new DailyBonusModel(bonusJson);
                // Order matters: a taken day stays Taked even when it is today, so
                // DailyBonusAvailable is set only for an untaken current day. For example, at day
                // 3 with day 1 taken, the days come out as 1 Taked, 2 Past, 3 Now and 4 Future.
                if (takedDays.Contains(model.Day))
                {
                    model.State = DailyBonusState.Taked;
                }
                else if (model.Day < currentDay)
                {
                    model.State = DailyBonusState.Past;
                }
                else if (model.Day == currentDay)
                {
                    model.State = DailyBonusState.Now;
                    DailyBonusAvailable = true;
                }
                else
                {
                    model.State = DailyBonusState.Future;
                }
                DailyBonusesModels.Add(model);
            }
            Debug.Log("Daily bonus day " + currentDay + ", available: " + DailyBonusAvailable);
        }

        private List<int> GetTakedDays()
        {
            var takedDays = new List<int>();
            if (PlayerPrefs.HasKey(TAKED_DAILY_BONUS))
            {
                // Parses the stored list; for example, "1|2|4" gives days 1, 2 and 4. When the key
                // is absent, no day counts as taken.
                foreach (var day in PlayerPrefs.GetString(TAKED_DAILY_BONUS).Split('|'))
                {
                    takedDays.Add(int.Parse(day));
                }
            }
            return takedDays;
        }
    }
}
