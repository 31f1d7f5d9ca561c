/*
 * Decorative placeable item model in the Decor craft category. GetModel fills it from JSON with
 * the shared item fields, both prefab names and the stacking values.
 */
namespace Assets.Scripts.Models.Items
{
    using Controllers;
    using WorkWithFiles;

    public class ItemDecor : ItemGroundPlaced
    {
        public ItemDecor() : base()
        {
            // Kept as set here, since GetModel reads no category.
            this.CraftCategory = CraftCategory.Decor;
        }

        public static ItemDecor GetModel(JSONObject jsonObj)
        {
            ItemDecor retVal = new ItemDecor();

            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");
            retVal.Icon = jsonObj.GetStringField("icon");
            // Prefab and TemplatePrefab are not declared in this class; these assignments reach
            // members inherited through ItemGroundPlaced.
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
            // Read without the extra argument that ReadCommonFields passes, so the constructor's
            // value is replaced by whatever GetIntField returns for this key.
            retVal.MaxInSlot = jsonObj.GetIntField("max_in_slot");
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

            return retVal;
        }
    }
}
