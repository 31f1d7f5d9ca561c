/*
 * Keeps a list of ItemHolderSaveModel entries and writes it as a bare JSON array whose elements
 * are each entry's own serialized object; the JSON constructor reads that same array back.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels
{
    // The items the player has learned to craft, by name.
    public class ListItemBaseSaveModel
    {
        public List<ItemHolderSaveModel> Items;
        /// <summary>
        /// Built from names alone, so each entry's count, ammo, condition and fluid amount stay at
        /// zero.
        /// </summary>
        public ListItemBaseSaveModel(List<string> itemNames)
        {
            Items = new List<ItemHolderSaveModel>();
            foreach (var itemName in itemNames)
            {
                ItemHolderSaveModel item = new ItemHolderSaveModel();
                item.ItemName = itemName;
                Items.Add(item);
            }
        }
        public ListItemBaseSaveModel(JSONObject jsonObj)
        {
            Items = new List<ItemHolderSaveModel>();
            // A null object gives an empty list rather than an exception.
            if (jsonObj != null)
            {
                foreach (var item in jsonObj.list)
                {
                    Items.Add(new ItemHolderSaveModel(item));
                }
            }
        }
        public JSONObject GetSerializedJson()
        {
            JSONObject items = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var item in Items)
            {
                items.Add(item.GetSerializedJson());
            }
            return items;
        }
    }
}
