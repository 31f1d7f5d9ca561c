/*
 * Shop data models. ShopDataModel is a dictionary of string lists. ShopItemMoneyModel reads a
 * money product's names, store ids, icon, tag, price and money amount from a JSONObject.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.LockedData;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Controllers.Shop
{
    public class ShopDataModel
    {
        public Dictionary<string, List<string>> Items;
    }

    public class ShopItemMoneyModel
    {
        /// <summary>
        /// The money amount is held in a LockedInt, and the constructor sets it through Value.
        /// </summary>
        public LockedInt MoneyToAdd = new LockedInt();
        public string InnerName;
        public string LocalizedName;
        public ProductType ProductType;
        public string GooglePlayId;
        public string AppStoreId;
        public string AmazoneId;
        public float DefaultPriceTag;
        public string Icon;
        public string Tag;
        /// <summary>
        /// PlusPercent, RegularAmount and Amount are not set by the constructor and stay 0 unless
        /// assigned later.
        /// </summary>
        public int PlusPercent;
        public int RegularAmount;
        public int Amount;

        public ShopItemMoneyModel(JSONObject json)
        {
            InnerName = json["inner_name"].str;
            LocalizedName = json["localized_name"].str;

            // Any product_type other than exactly "consumable" becomes NonConsumable.
            if (json["product_type"].str == "consumable")
            {
                ProductType = ProductType.Consumable;
            }
            else
            {
                ProductType = ProductType.NonConsumable;
            }

            GooglePlayId = json["google_play_id"].str;
            AppStoreId = json["app_store_id"].str;
            AmazoneId = json["amazone_id"].str;
            Icon = json["icon"].str;
            Tag = json["tag"].str;
            DefaultPriceTag = json["default_price_tag"].n;
            // The cast truncates the JSON number toward zero, so 49.9 becomes 49.
            MoneyToAdd.Value = (int) json["money_to_add"].n;
        }
    }
}
