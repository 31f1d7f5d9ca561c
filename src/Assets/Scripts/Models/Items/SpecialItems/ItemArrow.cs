/*
 * Builds an arrow item model from a JSON object. The constructor passes null to the ItemBase
 * constructor and files the item under Weapons. GetModel then copies names, icon, both prefabs,
 * price, damage, crafting values and the recipe from snake_case keys into a new instance. Unlike
 * the hand-held item models, it also reads is_stackable and max_in_slot, so stacking rules come
 * from the data.
 */
using Assets.Scripts.Controllers.LockedData;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.Items.SpecialItems
{
    public class ItemArrow : ItemBase
    {
        public string Prefab;
        public string InHandPrefab;
        public float AttackTime;
        public string Ammo;
        public string PrepareSound;
        public string ShotSound;
        public float ShootRange;

        public ItemArrow() : base(null)
        {
            CraftCategory = CraftCategory.Weapons;
        }

        public static ItemArrow GetModel(JSONObject jsonObj)
        {
            ItemArrow result = new ItemArrow();

            result.Names = MyJsonHelper.GetListStringField(jsonObj, "names");
            result.LocalizedName = MyJsonHelper.GetStringField(jsonObj, "localized_name", string.Empty);
            result.Icon = MyJsonHelper.GetStringField(jsonObj, "icon", string.Empty);
            result.Prefab = MyJsonHelper.GetStringField(jsonObj, "prefab", string.Empty);
            result.InHandPrefab = MyJsonHelper.GetStringField(jsonObj, "in_hand_prefab", string.Empty);
            // The price is wrapped in a freshly created LockedInt, one per model, before its value
            // is set.
            result.ShopPrice = new LockedInt();
            result.ShopPrice.Value = MyJsonHelper.GetIntField(jsonObj, "shop_price", 0);
            result.DamagePoints = MyJsonHelper.GetIntField(jsonObj, "damage_points", 0);
            result.CraftTime = MyJsonHelper.GetFloatField(jsonObj, "craft_time", 0f);
            result.CraftPointsToLearn = MyJsonHelper.GetFloatField(jsonObj, "craft_points_to_learn", 0f);
            result.NeedWorkbench = MyJsonHelper.GetBoolField(jsonObj, "need_workbench", false);
            result.IsStackable = MyJsonHelper.GetBoolField(jsonObj, "is_stackable", false);
            // Stack size comes from max_in_slot with 0 passed as the default, and it is read
            // independently of the is_stackable flag above.
            result.MaxInSlot = MyJsonHelper.GetIntField(jsonObj, "max_in_slot", 0);
            result.Recipe = MyJsonHelper.GetDictStringInt(jsonObj, "recipe");

            return result;
        }
    }
}
