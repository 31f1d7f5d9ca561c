/*
 * Builds ItemHolder objects either from an item id and amount or from a saved ItemHolderSaveModel.
 * Both paths resolve the model through FactoryManager.ItemBasePool.GetItem and set starting state
 * in CreateItemHolder. The save path then writes the saved state over it.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Models
{
    public class ItemHolderFactory
    {
        public ItemHolderFactory()
        {
        }

        public ItemHolder GetItem(string itemId, int amount)
        {
            ItemHolder itemHolder = null;

            ItemBase itemBase = FactoryManager.ItemBasePool.GetItem(itemId);
            if (itemBase != null)
            {
                itemHolder = this.CreateItemHolder(itemBase, amount);
            }

            // A missing id is logged both here and in ItemBasePool.GetItem, so it produces two
            // error entries and a null result.
            if (itemHolder == null)
            {
                UnityEngine.Debug.LogError("Item not found : " + itemId);
            }

            return itemHolder;
        }

        public ItemHolder GetItem(ItemHolderSaveModel savedItemHolder)
        {
            ItemHolder itemHolder = this.GetItem(savedItemHolder.ItemName, savedItemHolder.Amount);
            // Saved values are copied after CreateItemHolder, so they replace its starting values,
            // such as FluidAmount set to CanVolume.
            if (itemHolder != null)
            {
                itemHolder.AmmoAmount = savedItemHolder.AmmoAmount;
                itemHolder.Condition = savedItemHolder.Condition;
                itemHolder.FluidAmount = savedItemHolder.FluidAmount;
            }

            return itemHolder;
        }

        public ItemHolder CreateItemHolder(ItemBase item, int itemAmount)
        {
            ItemHolder itemHolder = new ItemHolder(item, itemAmount, 0);
            if (item is ItemFluidCan)
            {
                // Only ItemFluidCan models get a starting FluidAmount, equal to their CanVolume.
                itemHolder.FluidAmount = (item as ItemFluidCan).CanVolume;
            }

            // Condition starts at the model's maximum, which is 0 for types that never read
            // max_condition_points, such as ItemAmmo.
            itemHolder.Condition = item.MaxConditionPoints;
            itemHolder.AmmoAmount = 0;
            return itemHolder;
        }
    }
}
