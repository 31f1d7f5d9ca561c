/*
 * Builds a torch item model from a JSON object. The constructor files it under Tools. GetModel
 * copies names, icon, world and in-hand prefabs, price, attack time, craft time, learning points,
 * maximum condition, the workbench flag and the recipe from their snake_case keys into a new
 * instance. No damage or description key is read, so those inherited values stay as the instance
 * starts.
 */
using Assets.Scripts.Controllers.LockedData;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemTorch : ItemHandy
    {
        public float AttackTime;

        public ItemTorch()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static ItemTorch GetModel(JSONObject jsonObj)
        {
            ItemTorch result = new ItemTorch();

            result.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            result.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            result.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
            result.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
            result.InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty);
            // A new LockedInt per model holds the shop price before its Value is set.
            result.ShopPrice = new LockedInt();
            result.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
            result.AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0f);

            result.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0f);
            result.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0f);
            result.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0f);
            result.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            result.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");
            return result;
        }
    }
}
