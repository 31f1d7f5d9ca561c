/*
 * Blueprint item model read from JSON. It carries names, texts, a price and the Item string from
 * the "item" key.
 */
namespace Assets.Scripts.Models.Items
{
    using Controllers;
    using WorkWithFiles;

    public class ItemBlueprint : ItemBase
    {
        public string Item;

        public ItemBlueprint() : base()
        {
        }

        public static ItemBlueprint GetModel(JSONObject jsonObj)
        {
            ItemBlueprint retVal = new ItemBlueprint();

            // The icon is fixed rather than read, so every blueprint built here shows the same
            // icon. Craft fields and Recipe are not read and keep their defaults.
            retVal.Icon = "blueprint_icon";
            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");

            string localizedDesc = jsonObj.GetStringField("localized_description");
            if (!string.IsNullOrEmpty(localizedDesc))
            {
                retVal.LocalizedDescription = localizedDesc;
            }

            retVal.ShopPrice = new Controllers.LockedData.LockedInt();
            retVal.ShopPrice.Value = jsonObj.GetIntField("shop_price");
            retVal.Item = jsonObj.GetStringField("item");

            return retVal;
        }
    }
}
