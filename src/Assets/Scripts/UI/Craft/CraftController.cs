/*
 * Runs one craft at a time for the player. CanStartCraft checks a request, StartNewCraft takes the
 * recipe's resources and records it as CurrentCraft, Update advances it by the frame time and puts
 * the result into the inventory when it is done, and CancelCraft refunds it. Each inventory change
 * also sets the inventory's NeedsRefresh flag.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.CraftModels;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.UI.Craft
{
    public class CraftController
    {
        // The answers of CanStartCraft under the names the raft HUD compares them with.
        public static class ResultCode
        {
            public const TryToStartCraftState Success = TryToStartCraftState.Ok;
        }

        private readonly PlayerViewController _player;

        public CurrentCraft CurrentCraft { get; private set; }

        public CraftController(PlayerViewController player)
        {
            _player = player;
        }

        /// <summary>
        /// Checks in a fixed order and returns the first failure: a craft already running, no
        /// recipe (reported as NotEnoughResources), a missing workbench, too few resources, then no
        /// room for the result.
        /// </summary>
        public TryToStartCraftState CanStartCraft(ItemBase item, int amount)
        {
            if (CurrentCraft != null)
            {
                return TryToStartCraftState.HasCurrentCraft;
            }

            if (item.Recipe == null)
            {
                return TryToStartCraftState.NotEnoughResources;
            }

            if (item.NeedWorkbench && !_player.IsNearWorkbench)
            {
                return TryToStartCraftState.NeedWorkbench;
            }

            foreach (var recipePair in item.Recipe)
            {
                // Each resource must cover the recipe count times the amount; for example, 3 wood
                // per item with amount 2 needs 6, so 5 fails.
                if (_player.Inventory.GetAmountResourceByName(recipePair.Key) < recipePair.Value * amount)
                {
                    return TryToStartCraftState.NotEnoughResources;
                }
            }

            if (!_player.Inventory.IsEnoughPlaceForItems(new Dictionary<ItemBase, int> {{item, amount}}))
            {
                return TryToStartCraftState.NoInventoryPlace;
            }

            return TryToStartCraftState.Ok;
        }

        // The resources are taken when the craft starts and the result is added when its time has
        // passed.
        public void StartNewCraft(ItemBase item, int amount)
        {
            // Repeats the checks, so a call that would fail does nothing and gives no reason.
            if (CanStartCraft(item, amount) != TryToStartCraftState.Ok)
            {
                return;
            }

            foreach (var recipePair in item.Recipe)
            {
                _player.Inventory.RemoveAmountResourceByName(recipePair.Key, recipePair.Value * amount);
            }
            _player.Inventory.NeedsRefresh = true;

            CurrentCraft = new CurrentCraft();
            // The craft is recorded under the item's first name.
            CurrentCraft.SetData(item.Names[0], amount);
        }

        // A cancelled craft gives its resources back.
        public void CancelCraft()
        {
            if (CurrentCraft == null)
            {
                return;
            }

            foreach (var recipePair in CurrentCraft.Item.Recipe)
            {
                // Looks each resource up by name in the item pool and gives back the same count
                // that was taken at the start.
                _player.Inventory.AddItemsPack(FactoryManager.ItemBasePool.GetItem(recipePair.Key), recipePair.Value * CurrentCraft.ItemAmount);
            }
            _player.Inventory.NeedsRefresh = true;
            CurrentCraft = null;
        }

        public void Update(float deltaTime)
        {
            if (CurrentCraft == null)
            {
                return;
            }

            CurrentCraft.Update(deltaTime);
            // Finishes on the frame the passed time reaches the total; the result is added and the
            // slot is cleared for a new craft.
            if (CurrentCraft.PassedTime >= CurrentCraft.TotalTime)
            {
                _player.Inventory.AddItemsPack(CurrentCraft.Item, CurrentCraft.ItemAmount);
                _player.Inventory.NeedsRefresh = true;
                CurrentCraft = null;
            }
        }
    }
}
