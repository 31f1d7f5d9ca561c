/*
 * Tracks one crafting job. Its total time is the item's CraftTime multiplied by the amount, and
 * elapsed time is advanced by frame deltas scaled by SpeedCoeff. SetStartTime can instead rebuild
 * elapsed time from a stored wall-clock start.
 */
using System;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.CraftModels
{
    public class CurrentCraft
    {
        public ItemBase Item { get; private set; }
        public string ItemName { get; private set; }
        public int ItemAmount { get; private set; }
        public float PassedTime { get; private set; }
        public float TotalTime { get; private set; }
        public DateTime StartTime { get; private set; }

        public float SpeedCoeff = 1f;

        public void SetData(string item, int amount)
        {
            ItemName = item;
            ItemAmount = amount;
            StartTime = DateTime.Now;

            Item = FactoryManager.ItemBasePool.GetItem(item);
            // Example: CraftTime 5 and amount 3 give a TotalTime of 15.
            TotalTime = Item.CraftTime * amount;
            PassedTime = 0f;
        }

        public void SetStartTime(DateTime dateTime, float speedCoeff = 1f)
        {
            StartTime = dateTime;
            // Elapsed real seconds since the given start, scaled by the coefficient, so a resumed
            // job catches up at once.
            PassedTime = (float)DateTime.Now.Subtract(dateTime).TotalSeconds * speedCoeff;
            SpeedCoeff = speedCoeff;
        }

        public void Update(float deltaTime)
        {
            PassedTime += deltaTime * SpeedCoeff;
        }

        public float GetRemainingTime()
        {
            // Converts the remaining craft time into real seconds. Example: total 15, passed 6 and
            // coefficient 2 give 4.5.
            return (this.TotalTime - this.PassedTime) / SpeedCoeff;
        }

        public float GetTotalProgress()
        {
            // Not clamped, so the result can go above 1 once PassedTime passes TotalTime.
            return PassedTime / TotalTime;
        }
    }
}
