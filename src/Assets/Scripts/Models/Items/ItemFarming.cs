namespace Assets.Scripts.Models.Items
{
    public class ItemFarming : ItemBase
    {
        public ItemFarming() : base()
        {
            this.ItemCategory = ItemCategory.Farming;
        }
    }
}
