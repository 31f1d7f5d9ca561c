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
            retVal.BasePlant = jsonObj.GetStringField("base_plant");

            return retVal;
        }
    }
}
