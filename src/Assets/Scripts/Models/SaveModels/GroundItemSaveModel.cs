/*
 * Saved form of an item lying in the world: base item name, pose, hit points, an optional progress
 * amount, and optional inventories. ProgressAmount is always written, so a value of -1 survives a
 * round trip.
 */
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class GroundItemSaveModel
    {
        public string BaseItemName;
        public Vector3 Position;
        public Vector3 Rotation;
        public float Hp;
        // Below 0 when the item has no raft progress to restore.
        public float ProgressAmount = -1f;
        // Null when the item has no inventories.
        public InventoryBaseListSaveModel InventoryList;
        public GroundItemSaveModel(JSONObject jsonObj)
        {
            BaseItemName = MyJsonHelper.GetStringField(jsonObj, "BaseItemName");
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            Hp = MyJsonHelper.GetFloatField(jsonObj, "Hp");
            // The -1 default matches the field's initializer, so a save without the field reads as
            // no progress.
            ProgressAmount = MyJsonHelper.GetFloatField(jsonObj, "ProgressAmount", -1f);
            if (jsonObj.HasField("InventoryList"))
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObj["InventoryList"]);
            }
        }
        public GroundItemSaveModel() { }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("BaseItemName", BaseItemName);
            MyJsonHelper.AddVector3(saveJsonObject, Position, "Position");
            MyJsonHelper.AddVector3(saveJsonObject, Rotation, "Rotation");
            saveJsonObject.AddField("Hp", Hp);
            saveJsonObject.AddField("ProgressAmount", ProgressAmount);
            // Left out of the JSON when null, and the reader maps the missing field back to null.
            if (InventoryList != null)
            {
                saveJsonObject.AddField("InventoryList", InventoryList.GetSerializedJson());
            }
            return saveJsonObject;
        }
    }
}
