/*
 * Saves the player's inventory as three lists of item stacks, for the main, quick and equipment
 * slots, each written as a JSON array under its own key. Reading and writing both go through the
 * two static helpers, which keep null entries for empty slots. The parameterless constructor
 * starts with three empty lists, so GetSerializedJson then writes three empty arrays.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.SaveModels
{
    public class PlayerInventorySaveModel
    {
        public List<ItemHolderSaveModel> ItemsInSlots;
        public List<ItemHolderSaveModel> ItemsInQuickSlots;
        public List<ItemHolderSaveModel> ItemsInEquipSlots;
        public PlayerInventorySaveModel(JSONObject jsonObj)
        {
            ItemsInSlots = GetItemsList(jsonObj, "ItemsInSlots");
            ItemsInQuickSlots = GetItemsList(jsonObj, "ItemsInQuickSlots");
            ItemsInEquipSlots = GetItemsList(jsonObj, "ItemsInEquipSlots");
        }
        public PlayerInventorySaveModel()
        {
            ItemsInSlots = new List<ItemHolderSaveModel>();
            ItemsInQuickSlots = new List<ItemHolderSaveModel>();
            ItemsInEquipSlots = new List<ItemHolderSaveModel>();
        }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("ItemsInSlots", GetItemsListJson(ItemsInSlots));
            saveJsonObject.AddField("ItemsInQuickSlots", GetItemsListJson(ItemsInQuickSlots));
            saveJsonObject.AddField("ItemsInEquipSlots", GetItemsListJson(ItemsInEquipSlots));
            return saveJsonObject;
        }

        // An empty slot is kept as a JSON null, so the slots keep their positions.
        private static List<ItemHolderSaveModel> GetItemsList(JSONObject jsonObj, string key)
        {
            List<ItemHolderSaveModel> items = new List<ItemHolderSaveModel>();
            // A missing key gives an empty list, so a save that lacks one of the three arrays
            // still loads.
            if (jsonObj.HasField(key))
            {
                foreach (var item in jsonObj[key].list)
                {
                    // Example: the array [object, null, object] reads back as three entries with a
                    // null in the middle, so the second slot stays empty.
                    items.Add(item.type == JSONObject.Type.NULL ? null : new ItemHolderSaveModel(item));
                }
            }
            return items;
        }

        private static JSONObject GetItemsListJson(List<ItemHolderSaveModel> items)
        {
            JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var item in items)
            {
                // Mirror of GetItemsList: a null entry becomes a JSON null, so the array length
                // still matches the slot count.
                list.Add(item == null ? new JSONObject(JSONObject.Type.NULL) : item.GetSerializedJson());
            }
            return list;
        }
    }
}
