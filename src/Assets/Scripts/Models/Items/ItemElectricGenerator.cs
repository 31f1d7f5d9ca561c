/*
 * Placeable item model with an integer Power read from the "power" key. GetModel reads exactly the
 * same JSON keys as ItemElectricConsumer, so the two models differ only in their class. The
 * constructor sets the Common craft category.
 */
namespace Assets.Scripts.Models.Items
{
    using Controllers;
    using WorkWithFiles;

    public class ItemElectricGenerator : ItemGroundPlaced
    {
        /// <summary>
        /// Stored as read from JSON, with no sign or range check.
        /// </summary>
        public int Power;

        public ItemElectricGenerator() : base()
        {
            this.CraftCategory = CraftCategory.Common;
        }

        public static ItemElectricGenerator GetModel(JSONObject jsonObj)
        {
            ItemElectricGenerator retVal = new ItemElectricGenerator();

            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");
            retVal.Icon = jsonObj.GetStringField("icon");
            // Prefab and TemplatePrefab are inherited through ItemGroundPlaced, not declared here.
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
            // Stacking keys are not read, so IsStackable and MaxInSlot stay as the constructors
            // set them.
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.Power = jsonObj.GetIntField("power");
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

            return retVal;
        }
    }
}
