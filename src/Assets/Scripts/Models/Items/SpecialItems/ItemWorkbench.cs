/*
 * Builds a workbench item model from a JSON object. The constructor passes null to ItemBase and
 * files the item under Common. GetModel reads names, icon, the placed prefab and a separate
 * template prefab, price, crafting values, condition and the recipe, then two storage values.
 * Every value comes from one snake_case key, with an empty string, zero or false passed as its
 * default.
 */
using Assets.Scripts.Controllers.LockedData;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemWorkbench : ItemBase
    {
        public string Prefab;
        public string TemplatePrefab;
        public bool HaveInventory;
        public int InventorySlots;

        public ItemWorkbench() : base(null)
        {
            CraftCategory = CraftCategory.Common;
        }

        public static ItemWorkbench GetModel(JSONObject jsonObj)
        {
            ItemWorkbench result = new ItemWorkbench();

            result.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            result.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            result.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
            result.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
            result.TemplatePrefab = MyJsonHelper.GetStringField(jsonObj, "template_prefab", string.Empty);
            // A new LockedInt per model holds the price.
            result.ShopPrice = new LockedInt();
            result.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);

            result.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0f);
            result.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0f);
            result.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0f);
            result.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            result.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            // have_inventory and inventory_slots are read independently, so a slot count can be
            // set even when the inventory flag is false.
            result.HaveInventory = MyJsonHelper.GetBoolField(jsonObj, "have_inventory", false);
            result.InventorySlots = MyJsonHelper.GetIntField(jsonObj, "inventory_slots", 0);

            return result;
        }
    }
}
