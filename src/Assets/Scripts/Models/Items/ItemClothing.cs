/*
 * Wearable item model built from JSON. GetModel reads the shared item fields, an effects map and a
 * wear point string. It converts that string into the WearPoint enum stored in WearPointType,
 * while the raw string stays in WearPoint.
 */
namespace Assets.Scripts.Models.Items
{
    using System.Collections.Generic;
    using Controllers;
    using WorkWithFiles;

    public class ItemClothing : ItemBase
    {
        /// <summary>
        /// This field hides ItemBase.Prefab. GetModel writes here, so code that holds the object as
        /// an ItemBase reads the base property, which stays null.
        /// </summary>
        public string Prefab;

        public string WearPoint;

        public Dictionary<string, int> Effects;

        public WearPoint WearPointType;

        public ItemClothing() : base()
        {
            this.CraftCategory = CraftCategory.Clothing;
            // None stays in place when wear_point matches none of the four strings checked in
            // GetModel.
            this.WearPointType = Items.WearPoint.None;
        }

        public static ItemClothing GetModel(JSONObject jsonObj)
        {
            ItemClothing retVal = new ItemClothing();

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
            retVal.MaxConditionPoints = jsonObj.GetFloatField("max_condition_points");
            // is_stackable and max_in_slot are not read, so clothing keeps the constructor's
            // values: not stackable and one per slot.
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

            retVal.WearPoint = jsonObj.GetStringField("wear_point");
            // Independent, case-sensitive checks. For example, "legs" gives Legs, while "Legs" or
            // "hands" leaves None.
            if (retVal.WearPoint == "head")
            {
                retVal.WearPointType = Items.WearPoint.Head;
            }

            if (retVal.WearPoint == "body")
            {
                retVal.WearPointType = Items.WearPoint.Body;
            }

            if (retVal.WearPoint == "legs")
            {
                retVal.WearPointType = Items.WearPoint.Legs;
            }

            if (retVal.WearPoint == "feet")
            {
                retVal.WearPointType = Items.WearPoint.Feet;
            }

            // Effects is read after the wear point and is independent of it.
            retVal.Effects = jsonObj.GetDictStringInt("effects");

            return retVal;
        }
    }
}
