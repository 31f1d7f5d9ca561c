/*
 * A value in the range 0 to MaxValue that starts full and moves by ChangePerSecond times the frame
 * time. Every change is clamped to the range.
 */
using UnityEngine;

namespace Assets.Scripts.Models.PlayerStats
{
    public class PlayerStatChanging
    {
        public float CurrentValue { get; private set; }
        public float MaxValue { get; private set; }
        public float ChangePerSecond { get; set; }

        public PlayerStatChanging(float maxValue, float changePerSecond)
        {
            MaxValue = maxValue;
            CurrentValue = maxValue;
            ChangePerSecond = changePerSecond;
        }

        public void UpdateStat(float amount)
        {
            // For example, a value of 2 updated by -5 becomes 0, and a value of 98 updated by +5
            // becomes 100.
            CurrentValue = Mathf.Clamp(CurrentValue + amount, 0f, MaxValue);
        }

        public void SetValue(float value)
        {
            CurrentValue = Mathf.Clamp(value, 0f, MaxValue);
        }

        public void Update(float deltaTime)
        {
            UpdateStat(ChangePerSecond * deltaTime);
        }
    }
}
