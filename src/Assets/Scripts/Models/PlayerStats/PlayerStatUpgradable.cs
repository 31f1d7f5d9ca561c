/*
 * A skill made of accumulated points and the level those points reach. MaxOnLevels holds ascending
 * thresholds. Every change goes through SetValue, which clamps the points and works out the level
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerStats
{
    public class PlayerStatUpgradable
    {
        public string StatIcon { get; private set; }
        public string StatNameLocalized { get; private set; }
        public int CurrentLevel { get; private set; }
        // Points gathered since the start; each level ends at its entry in MaxOnLevels.
        public float CurrentValue { get; private set; }
        public List<float> MaxOnLevels { get; private set; }

        public PlayerStatUpgradable(string statIcon, string statNameLocalized, List<float> maxOnLevels)
        {
            StatIcon = statIcon;
            StatNameLocalized = statNameLocalized;
            MaxOnLevels = maxOnLevels;
            SetValue(0f);
        }

        public void AddPoints(float points)
        {
            SetValue(CurrentValue + points);
        }

        public void SetValue(float value)
        {
            // The last threshold is the ceiling, so the list must not be empty.
            CurrentValue = Mathf.Clamp(value, 0f, MaxOnLevels[MaxOnLevels.Count - 1]);
            CurrentLevel = 0;
            // With the thresholds {1,3,6,10,15}, 4 points pass 1 and 3 and stop at 6, giving level
            // 2. At 15 points the loop stops at the last index, giving level 4.
            while (CurrentLevel < MaxOnLevels.Count - 1 && CurrentValue >= MaxOnLevels[CurrentLevel])
            {
                CurrentLevel++;
            }
        }

        public float GetProgressToMax()
        {
            // Progress from 0 to 1 against the last threshold, for example 6 / 15 = 0.4.
            return CurrentValue / MaxOnLevels[MaxOnLevels.Count - 1];
        }
    }
}
