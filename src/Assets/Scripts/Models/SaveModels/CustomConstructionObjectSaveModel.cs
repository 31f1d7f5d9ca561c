/*
 * Saved form of a custom object attached to a construction. It is read from and written to flat
 * JSON fields that have the same names in both directions.
 */
using Assets.Scripts.WorkWithFiles;

// In MapConstructions, the namespace of its maker ConstructionCustomObject, which has no using for SaveModels.
namespace Assets.Scripts.Models.MapConstructions
{
    public class CustomConstructionObjectSaveModel
    {
        public string Id;
        public string BaseItemName;
        public string ParentId;
        public int ParentPlacerId;
        public float Hp;
        public CustomConstructionObjectSaveModel(JSONObject jsonObj)
        {
            Id = MyJsonHelper.GetStringField(jsonObj, "Id");
            BaseItemName = MyJsonHelper.GetStringField(jsonObj, "BaseItemName");
            ParentId = MyJsonHelper.GetStringField(jsonObj, "ParentId");
            ParentPlacerId = MyJsonHelper.GetIntField(jsonObj, "ParentPlacerId");
            Hp = MyJsonHelper.GetFloatField(jsonObj, "Hp");
        }
        /// <summary>
        /// Leaves every field at its default for the caller to fill.
        /// </summary>
        public CustomConstructionObjectSaveModel() { }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("Id", Id);
            saveJsonObject.AddField("BaseItemName", BaseItemName);
            saveJsonObject.AddField("ParentId", ParentId);
            saveJsonObject.AddField("ParentPlacerId", ParentPlacerId);
            saveJsonObject.AddField("Hp", Hp);
            return saveJsonObject;
        }
    }
}
