/*
 * Furniture placed on the ground, and the factory that builds it from JSON.
 */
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

            retVal.ReadCommonFields(jsonObj);
            // These two fields are read for both furniture and farming entries.
            retVal.TemplatePrefab = jsonObj.GetStringField("template_prefab");
            retVal.MaxConditionPoints = jsonObj.GetFloatField("max_condition_points");

            return retVal;
        }
    }
}
