/*
 * An item that holds fluid, read from JSON with its volume.
 */
namespace Assets.Scripts.Models.Items
{
    using WorkWithFiles;

    public class ItemFluidCan : ItemBase
    {
        public float CanVolume;

        public ItemFluidCan() : base()
        {
            this.ItemCategory = ItemCategory.FluidCans;
        }

        public static ItemFluidCan GetModel(JSONObject jsonObj)
        {
            ItemFluidCan retVal = new ItemFluidCan();

            retVal.ReadCommonFields(jsonObj);
            // This is read after the common fields from the "can_volume" key.
            retVal.CanVolume = jsonObj.GetFloatField("can_volume");

            return retVal;
        }
    }
}
