/*
 * Saved form of a list of inventories, built either from live InventoryBase objects or from JSON.
 * The JSON form wraps the array in an InventoryList field. Owners that store it under their own
 * InventoryList field get the name nested twice, e.g. {"InventoryList":{"InventoryList":[...]}}.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models.SaveModels
{
    public class InventoryBaseListSaveModel
    {
        public List<InventoryBaseSaveModel> InventoryList;
        public InventoryBaseListSaveModel(List<InventoryBase> inventories)
        {
            InventoryList = new List<InventoryBaseSaveModel>();
            foreach (var inventory in inventories)
            {
                // Each inventory produces its own save model, in list order.
                InventoryList.Add(inventory.GetInventoryBaseSaveModel());
            }
        }
        public InventoryBaseListSaveModel(JSONObject jsonObj)
        {
            InventoryList = new List<InventoryBaseSaveModel>();
            // If the array is missing, the list is empty rather than null.
            if (jsonObj.HasField("InventoryList"))
            {
                foreach (var inventory in jsonObj["InventoryList"].list)
                {
                    InventoryList.Add(new InventoryBaseSaveModel(inventory));
                }
            }
        }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            JSONObject inventories = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var inventory in InventoryList)
            {
                inventories.Add(inventory.GetSerializedJson());
            }
            saveJsonObject.AddField("InventoryList", inventories);
            return saveJsonObject;
        }
    }
}
