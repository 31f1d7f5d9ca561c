/*
 * Item model for custom construction pieces, read from JSON much like ItemConstruction. It is
 * classified by the construction_type_custom key into one of three ConstructionCustomType values.
 */
namespace Assets.Scripts.Models.Items
{
    using Controllers;
    using WorkWithFiles;

    public class ItemConstructionCustom : ItemBase
    {
        /// <summary>
        /// This field hides ItemBase.Prefab, so the value GetModel reads is visible only through an
        /// ItemConstructionCustom reference.
        /// </summary>
        public string Prefab;

        public string TemplatePrefab;

        public ConstructionCustomType ConstructionType;
        
        public ItemConstructionCustom() : base()
        {
            // Same category and selectability as ItemConstruction, set here rather than read from
            // JSON.
            this.CraftCategory = CraftCategory.Construction;
            this.IsSelectable = true;
        }

        public static ItemConstructionCustom GetModel(JSONObject jsonObj)
        {
            ItemConstructionCustom retVal = new ItemConstructionCustom();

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
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.IsStackable = jsonObj.GetBoolField("is_stackable");
            // Read without the extra argument that ReadCommonFields passes, so the constructor's 1
            // is replaced by whatever GetIntField returns.
            retVal.MaxInSlot = jsonObj.GetIntField("max_in_slot");
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

            // Uses a different key from ItemConstruction's construction_type. Matching is exact
            // and case-sensitive: "wallplaced" gives WallPlaced, while "wall_placed" or
            // "WallPlaced" leaves the enum default.
            string constructionType = jsonObj.GetStringField("construction_type_custom");
            if (constructionType == "window")
            {
                retVal.ConstructionType = ConstructionCustomType.Window;
            }
            else if (constructionType == "door")
            {
                retVal.ConstructionType = ConstructionCustomType.Door;
            }
            else if (constructionType == "wallplaced")
            {
                retVal.ConstructionType = ConstructionCustomType.WallPlaced;
            }

            return retVal;
        }
    }
}
