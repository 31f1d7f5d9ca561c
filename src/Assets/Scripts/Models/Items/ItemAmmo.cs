/*
 * Ammunition item model built from JSON by GetModel. The constructor puts it in the Weapons craft
 * category, and GetModel never changes that. GetModel reads names, texts, icon, price, damage,
 * craft and stacking values.
 */
namespace Assets.Scripts.Models.Items
{
    using Controllers;
    using WorkWithFiles;

    public class ItemAmmo : ItemBase
    {
        public ItemAmmo() : base()
        {
            this.CraftCategory = CraftCategory.Weapons;
        }

        /// <summary>
        /// No prefab key is read, so ItemBase.Prefab stays null. max_in_slot is read without the
        /// extra argument that ReadCommonFields passes, so the constructor's 1 is replaced by
        /// whatever GetIntField returns.
        /// </summary>
        public static ItemAmmo GetModel(JSONObject jsonObj)
        {
            ItemAmmo retVal = new ItemAmmo();

            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");
            retVal.Icon = jsonObj.GetStringField("icon");
            
            string localizedDesc = jsonObj.GetStringField("localized_description");
            if (!string.IsNullOrEmpty(localizedDesc))
            {
                retVal.LocalizedDescription = localizedDesc;
            }

            retVal.ShopPrice = new Controllers.LockedData.LockedInt();
            retVal.ShopPrice.Value = jsonObj.GetIntField("shop_price");
            retVal.DamagePoints = jsonObj.GetFloatField("damage_points");
            retVal.CraftTime = jsonObj.GetFloatField("craft_time");
            retVal.CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn");
            retVal.NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            retVal.IsStackable = jsonObj.GetBoolField("is_stackable");
            retVal.MaxInSlot = jsonObj.GetIntField("max_in_slot");
            retVal.Recipe = jsonObj.GetDictStringInt("recipe");

            return retVal;
        }
    }
}
