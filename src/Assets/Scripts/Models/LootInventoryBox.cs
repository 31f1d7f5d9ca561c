/*
 * Fills a non-movable loot container with randomized starting items when it is initialized. Init
 * runs the base setup with the GameManager before SetReward, which reads player luck and the
 * in-game day count through _gameManager. SetReward sets eight slots and fills InitialItems
 * according to LootBoxType, then SpawnInventory(true) runs on that prepared dictionary. For fuel
 * boxes, SpawnGas afterwards adds a partly filled gas can straight into the inventory. Amounts are
 * rolled with UnityEngine.Random.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class LootInventoryBox : InventoryBox
    {
        public LootType LootBoxType;
        private float _luckCoeff;
        private int _rewardType;

        public LootInventoryBox()
        {
        }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            SetReward();
            SpawnInventory(true);
            SpawnGas();
            Unmoveable = true;
        }

        private void SpawnGas()
        {
            if (LootBoxType == LootType.GasStationFuel)
            {
                // The holder's item must be an ItemFluidCan, otherwise the as-cast yields null and
                // reading CanVolume throws. The float Random.Range includes both ends, so a can
                // volume of 20 gets 2 to 14 units of fluid.
                var itemHolder = FactoryManager.ItemHolderFactory.GetItem("gas_can_medium", 1);
                var canVolume = (itemHolder.Item as ItemFluidCan).CanVolume;
                itemHolder.FluidAmount = canVolume * UnityEngine.Random.Range(0.1f, 0.7f);
                _inventory.Add(itemHolder);
            }
        }

        private void SetReward()
        {
            MaxSlots = 8;
            // A new dictionary is made on every call, so loot types without a branch below end up
            // with no initial items.
            InitialItems = new Dictionary<string, int>();
            if (LootBoxType == LootType.Simple)
            {
                // The integer Random.Range excludes its maximum, so Range(1, 2) always gives 1,
                // and Range(0, 2) in the gas station branch gives 0 or 1.
                InitialItems["water_bottle"] = UnityEngine.Random.Range(1, 2);
                InitialItems["canned_food_fish"] = UnityEngine.Random.Range(1, 2);
                // Luck progress is scaled to a coefficient starting at 1; a progress of 0.5 gives
                // 1 + 0.5 * 2 = 2.
                _luckCoeff = 1f + _gameManager.LevelManager.Player.PlayerStatsManager.UpgradableStats["Luck"].GetProgressToMax() * 2f;
                int daysCount = _gameManager.DataManager.SaveLoadManager.GetIngameDays();
                // Capping the day count at 6 limits the exclusive roll below to reward types 0 to
                // 5. For example, on day 3 the roll is 0, 1 or 2, and on day 1 it is always 0.
                if (daysCount > 6)
                {
                    daysCount = 6;
                }
                _rewardType = UnityEngine.Random.Range(0, daysCount);
                if (_rewardType == 0)
                {
                    AddItem("stone_hatchet", 0, 1);
                    AddItem("ammo_colt", 0, 12);
                }
                if (_rewardType == 1)
                {
                    AddItem("metal_hatchet", 0, 1);
                    AddItem("ammo_colt", 0, 8);
                }
                if (_rewardType == 2)
                {
                    AddItem("wood_plank", 0, 6);
                    AddItem("glass_fragment", 0, 11);
                }
                if (_rewardType == 3)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                }
                if (_rewardType == 4)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("gunpowder", 12, 16);
                    AddItem("glass_wall", 0, 1);
                }
                if (_rewardType == 5)
                {
                    AddItem("wood_plank", 5, 16);
                    AddItem("glass_fragment", 4, 18);
                    AddItem("metal_fragment", 12, 16);
                }
            }
            else if (LootBoxType == LootType.GasStation)
            {
                InitialItems["water_bottle"] = UnityEngine.Random.Range(0, 2);
                InitialItems["canned_food_fish"] = UnityEngine.Random.Range(0, 2);
                AddItem("metal_fragment", 0, 16);
                AddItem("wood_plank", 0, 6);
                AddItem("glass_fragment", 0, 8);
            }
            Name = "Loot";
        }

        private void AddItem(string itemId, int minAmount, int maxAmount)
        {
            // Adding 1 makes the maximum inclusive, so AddItem("wood_plank", 5, 16) yields 5 to
            // 16. A repeated itemId overwrites the earlier amount.
            InitialItems[itemId] = UnityEngine.Random.Range(minAmount, maxAmount + 1);
        }
    }
}
