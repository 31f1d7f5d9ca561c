/*
 * Builds a tool item model from a parsed JSON object. The constructor files the item under the
 * Tools craft category. The static GetModel fills a fresh instance with names, display text,
 * prefabs, four attack sound names, price, damage, timing, condition, the mining flag and the
 * recipe. Each value comes from one snake_case key, with an empty string, zero or false passed to
 * the helper as the default.
 */
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemTool : ItemHandy
    {
        public float AttackTime;
        public bool IsMining;
        public string AttackAirSound;
        public string AttackWoodSound;
        public string AttackStoneSound;
        public string AttackBodySound;

        public ItemTool()
        {
            CraftCategory = CraftCategory.Tools;
        }

        public static ItemTool GetModel(JSONObject jsonObj)
        {
            ItemTool result = new ItemTool();
            result.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            string localizedDescription = MyJsonHelper.GetStringField(jsonObj, "localized_description", string.Empty);
            // The description is assigned only when the key yields a non-empty string. An empty
            // result leaves whatever LocalizedDescription the instance already holds instead of
            // overwriting it.
            if (!string.IsNullOrEmpty(localizedDescription))
            {
                result.LocalizedDescription = localizedDescription;
            }
            result.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            result.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
            result.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
            result.InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty);
            result.AttackAirSound = MyJsonHelper.GetStringField(jsonObj, "attack_air_sound", string.Empty);
            result.AttackWoodSound = MyJsonHelper.GetStringField(jsonObj, "attack_wood_sound", string.Empty);
            result.AttackStoneSound = MyJsonHelper.GetStringField(jsonObj, "attack_stone_sound", string.Empty);
            result.AttackBodySound = MyJsonHelper.GetStringField(jsonObj, "attack_body_sound", string.Empty);
            // A new LockedInt is created before Value is written, so each model has its own price
            // holder rather than sharing one.
            result.ShopPrice = new Controllers.LockedData.LockedInt();
            result.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);

            // damage_points is read as an int here, while AttackTime and the craft and condition
            // values below are read as floats.
            result.DamagePoints = MyJsonHelper.GetIntField(jsonObj, "damage_points", 0);
            result.AttackTime = MyJsonHelper.GetFloatField(jsonObj, "attack_time", 0f);

            result.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0f);
            result.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0f);
            result.MaxConditionPoints = MyJsonHelper.GetFloatField(jsonObj, "max_condition_points", 0f);
            result.IsMining = MyJsonHelper.GetBoolField(jsonObj, "is_mining", false);
            result.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            result.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return result;
        }
    }
}
