/*
 * A shop package that bundles several items under one price.
 */
namespace Assets.Scripts.Models.Items
{
    using System.Collections.Generic;
    using WorkWithFiles;

    public class ItemShopPackageOfItems : ItemBase
    {
        public Dictionary<string, int> ItemsInPackage;

        public ItemShopPackageOfItems() : base()
        {
            this.IsPackage = true;
        }

        /// <summary>
        /// ReadCommonFields is not called. Only the names, localized name, icon, optional
        /// description, shop price and contents are read here.
        /// </summary>
        public static ItemShopPackageOfItems GetModel(JSONObject jsonObj)
        {
            ItemShopPackageOfItems retVal = new ItemShopPackageOfItems();

            retVal.Names = jsonObj.GetListStringField("names");
            retVal.LocalizedName = jsonObj.GetStringField("localized_name");
            retVal.Icon = jsonObj.GetStringField("icon");

            string localizedDesc = jsonObj.GetStringField("localized_description");
            // An empty or absent "localized_description" leaves LocalizedDescription as it was.
            if (!string.IsNullOrEmpty(localizedDesc))
            {
                retVal.LocalizedDescription = localizedDesc;
            }

            retVal.ShopPrice = new Controllers.LockedData.LockedInt();
            retVal.ShopPrice.Value = jsonObj.GetIntField("shop_price");
            // The package contents map item names to counts, read from "items_in_package".
            retVal.ItemsInPackage = jsonObj.GetDictStringInt("items_in_package");

            return retVal;
        }
    }
}
