/*
 * Saved form of a built construction: id, base item name, position, rotation as Euler angles, hit
 * points, and any custom objects attached to it. The JSON constructor reads these fields and turns
 * each CustomObjects entry into a CustomConstructionObjectSaveModel. GetSerializedJson writes the
 * same field names back, so the two round-trip.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class ConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;
        public Vector3 Position;
        public Vector3 Rotation;
        public float Hp;
        public List<CustomConstructionObjectSaveModel> CustomObjects;
        public ConstructionObjectSaveModel(JSONObject jsonObj)
        {
            Id = MyJsonHelper.GetStringField(jsonObj, "Id");
            BaseItemName = MyJsonHelper.GetStringField(jsonObj, "BaseItemName");
            Position = MyJsonHelper.GetVector3Field(jsonObj, "Position");
            Rotation = MyJsonHelper.GetVector3Field(jsonObj, "Rotation");
            Hp = MyJsonHelper.GetFloatField(jsonObj, "Hp");
            CustomObjects = new List<CustomConstructionObjectSaveModel>();
            // Without a CustomObjects field, the list is read as empty rather than null.
            if (jsonObj.HasField("CustomObjects"))
            {
                foreach (var customObject in jsonObj["CustomObjects"].list)
                {
                    CustomObjects.Add(new CustomConstructionObjectSaveModel(customObject));
                }
            }
        }
        /// <summary>
        /// Leaves CustomObjects null; set it before calling GetSerializedJson, because its loop
        /// over the list throws on null.
        /// </summary>
        public ConstructionObjectSaveModel() { }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("Id", Id);
            saveJsonObject.AddField("BaseItemName", BaseItemName);
            MyJsonHelper.AddVector3(saveJsonObject, Position, "Position");
            MyJsonHelper.AddVector3(saveJsonObject, Rotation, "Rotation");
            saveJsonObject.AddField("Hp", Hp);
            // Written even when empty, as an empty array.
            JSONObject customObjects = new JSONObject(JSONObject.Type.ARRAY);
            foreach (var customObject in CustomObjects)
            {
                customObjects.Add(customObject.GetSerializedJson());
            }
            saveJsonObject.AddField("CustomObjects", customObjects);
            return saveJsonObject;
        }
    }
}
