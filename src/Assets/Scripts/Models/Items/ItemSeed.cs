/*
 * A seed item that names the plant it grows into.
 */
namespace Assets.Scripts.Models.Items
{
    using WorkWithFiles;

    public class ItemSeed : ItemBase
    {
        public string BasePlant;

        public ItemSeed() : base()
        {
            this.ItemCategory = ItemCategory.Seeds;
        }

        public static ItemSeed GetModel(JSONObject jsonObj)
        {
            ItemSeed retVal = new ItemSeed();

            retVal.ReadCommonFields(jsonObj);
            // The "base_plant" value is read after the common fields.
            retVal.BasePlant = jsonObj.GetStringField("base_plant");

            return retVal;
        }
    }
}
