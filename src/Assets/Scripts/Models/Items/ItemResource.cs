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

            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");
            retVal.Icon = jsonObj.GetStringField("icon");
            retVal.Prefab = jsonObj.GetStringField("prefab");

            string localizedDesc = jsonObj.GetStringField("localized_description");
            if (!string.IsNullOrEmpty(localizedDesc))
            {
                retVal.LocalizedDescription = localizedDesc;
            }

            retVal.ShopPrice = new Controllers.LockedData.LockedInt();
            retVal.ShopPrice.Value = jsonObj.GetIntField("shop_price");
            retVal.CraftTime = jsonObj.GetFloatField("craft_time");
            retVal.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn");
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.IsStackable = jsonObj.GetBoolField("is_stackable");
            retVal.MaxInSlot = jsonObj.GetIntField("max_in_slot", 1);
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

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
