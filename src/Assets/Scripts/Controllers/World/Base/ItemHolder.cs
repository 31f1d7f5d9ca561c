/*
 * A stack of one item kind with its amount, ammo, condition and fluid level. GetModel copies these
 * field by field into an ItemHolderSaveModel for saving.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.World.Base
{
    public class ItemHolder
    {
        public ItemBase Item { get; set; }
        public int Amount { get; set; }
        public int AmmoAmount { get; set; }
        public float Condition { get; set; }
        public float FluidAmount { get; set; }

        public ItemHolder(ItemBase item, int amount, int ammoAmount = 0)
        {
            Item = item;
            Amount = amount;
            AmmoAmount = ammoAmount;
        }

        public int GetFreeItemCapacity(ItemBase item)
        {
            // The room left in the stack: with MaxInSlot 20 and Amount 15 the result is 5. The
            // limit comes from the argument's item, not from Item.
            return item.MaxInSlot - Amount;
        }

        public ItemHolderSaveModel GetModel()
        {
            ItemHolderSaveModel model = new ItemHolderSaveModel();
            // The item is saved by its first name only.
            model.ItemName = Item.Names[0];
            model.Amount = Amount;
            model.AmmoAmount = AmmoAmount;
            model.Condition = Condition;
            model.FluidAmount = FluidAmount;
            return model;
        }
    }
}
