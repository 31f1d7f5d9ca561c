/*
 * Saved form of a garden bed: base item, current plant, the time growth started, its pose, and an
 * optional inventory list. StartTime is written in the round-trip "o" format and parsed with the
 * invariant culture.
 */
using System;
using System.Globalization;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class GardenBedSaveModel
    {
        public string BaseItemName;
        // Empty when nothing is planted.
        public string CurrentPlant;
        public DateTime StartTime;
        public Vector3 Position;
        public Vector3 Rotation;
        public InventoryBaseListSaveModel InventoryList;
        public GardenBedSaveModel(JSONObject jsonObj)
        {
            BaseItemName = MyJsonHelper.GetStringField(jsonObj, "BaseItemName");
            CurrentPlant = MyJsonHelper.GetStringField(jsonObj, "CurrentPlant");
            // If there is no StartTime field, DateTime.Now is formatted as "o" and parsed straight
            // back, so the time reads as the current time. RoundtripKind keeps the Kind (UTC,
            // local or unspecified) that the string carries.
            StartTime = DateTime.Parse(MyJsonHelper.GetStringField(jsonObj, "StartTime", DateTime.Now.ToString("o")), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            // Without the field, InventoryList stays null, and GetSerializedJson then leaves it
            // out.
            if (jsonObj.HasField("InventoryList"))
            {
                InventoryList = new InventoryBaseListSaveModel(jsonObj["InventoryList"]);
            }
        }
        public GardenBedSaveModel() { }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("BaseItemName", BaseItemName);
            saveJsonObject.AddField("CurrentPlant", CurrentPlant);
            // Round-trip format, so the time reads back the same whatever the device's culture.
            saveJsonObject.AddField("StartTime", StartTime.ToString("o"));
            MyJsonHelper.AddVector3(saveJsonObject, Position, "Position");
            MyJsonHelper.AddVector3(saveJsonObject, Rotation, "Rotation");
            if (InventoryList != null)
            {
                saveJsonObject.AddField("InventoryList", InventoryList.GetSerializedJson());
            }
            return saveJsonObject;
        }
    }
}
