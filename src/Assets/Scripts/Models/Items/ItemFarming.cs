namespace Assets.Scripts.Models.Items
{
    // A ground-placed item that things grow in (a garden bed); its data is loaded with the furniture.
    public class ItemFarming : ItemFurniture
    {
        public ItemFarming() : base()
        {
            this.ItemCategory = ItemCategory.Farming;
        }
    }
}
