namespace Assets.Scripts.Models.Items
{
    using WorkWithFiles;

    public class ItemFurniture : ItemGroundPlaced
    {
        public ItemFurniture() : base()
        {
            this.CraftCategory = CraftCategory.Common;
            this.ItemCategory = ItemCategory.Furniture;
        }

        public static ItemFurniture GetModel(JSONObject jsonObj)
        {
            // A "farming" entry (a garden bed) is an ItemFarming, which the farming manager looks for.
            ItemFurniture retVal = jsonObj.GetBoolField("farming") ? new ItemFarming() : new ItemFurniture();

            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");
            retVal.Icon = jsonObj.GetStringField("icon");
            retVal.Prefab = jsonObj.GetStringField("prefab");
            retVal.TemplatePrefab = jsonObj.GetStringField("template_prefab");

            string localizedDesc = jsonObj.GetStringField("localized_description");
            if (!string.IsNullOrEmpty(localizedDesc))
            {
                retVal.LocalizedDescription = localizedDesc;
            }

            retVal.ShopPrice = new Controllers.LockedData.LockedInt();
            retVal.ShopPrice.Value = jsonObj.GetIntField("shop_price");
            retVal.CraftTime = jsonObj.GetFloatField("craft_time");
            retVal.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn");
            retVal.MaxConditionPoints = jsonObj.GetFloatField("max_condition_points");
            retVal.IsStackable = jsonObj.GetBoolField("is_stackable");
            retVal.MaxInSlot = jsonObj.GetIntField("max_in_slot", 1);
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

            return retVal;
        }
    }
}
