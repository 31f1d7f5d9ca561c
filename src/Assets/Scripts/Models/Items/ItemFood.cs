/*
 * A consumable food item. It may carry a conversion, which is read from JSON only when present.
 */
namespace Assets.Scripts.Models.Items
{
    using WorkWithFiles;

    public class ItemFood : ItemConsumable
    {
        public ConversionOfItem Conversion;

        public ItemFood() : base()
        {
            this.ItemCategory = ItemCategory.Food;
        }

        public static ItemFood GetModel(JSONObject jsonObj)
        {
            ItemFood retVal = new ItemFood();

            retVal.ReadCommonFields(jsonObj);

            // Without "converter_type" in the JSON, Conversion stays null.
            if (jsonObj.HasField("converter_type"))
            {
                retVal.Conversion = new ConversionOfItem();
                retVal.Conversion.ConverterType = jsonObj.GetStringField("converter_type");
                // The conversion result maps names to counts, read from "convert_result".
                retVal.Conversion.ConvertResult = jsonObj.GetDictStringInt("convert_result");
            }

            return retVal;
        }
    }
}
