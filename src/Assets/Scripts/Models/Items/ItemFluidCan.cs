namespace Assets.Scripts.Models.Items
{
    public class ItemFluidCan : ItemBase
    {
        public float CanVolume;

        public ItemFluidCan() : base()
        {
            this.ItemCategory = ItemCategory.FluidCans;
        }
    }
}
