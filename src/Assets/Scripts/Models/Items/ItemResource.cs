/*
 * A resource item. A conversion is read from JSON only when present.
 */
namespace Assets.Scripts.Models.Items
{
    using WorkWithFiles;

    public class ItemResource : ItemBase
    {
        public ConversionOfItem Conversion;

        public ItemResource() : base()
        {
            this.CraftCategory = CraftCategory.Resource;
            this.ItemCategory = ItemCategory.Resources;
        }

        public static ItemResource GetModel(JSONObject jsonObj)
        {
            ItemResource retVal = new ItemResource();

            retVal.ReadCommonFields(jsonObj);

            // When "converter_type" is absent, Conversion stays null, the same as for ItemFood.
            if (jsonObj.HasField("converter_type"))
            {
                retVal.Conversion = new ConversionOfItem();
                retVal.Conversion.ConverterType = jsonObj.GetStringField("converter_type");
                retVal.Conversion.ConvertResult = jsonObj.GetDictStringInt("convert_result");
            }

            return retVal;
        }
    }
}
