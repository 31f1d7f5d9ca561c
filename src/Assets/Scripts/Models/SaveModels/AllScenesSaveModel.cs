/*
 * Holds the save data of every scene by scene name and converts it to and from JSON. The JSON form
 * nests one object per scene under a ScenesData field. When reading, each scene's name is passed
 * to its SceneSaveModel along with its JSON.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Models.SaveModels
{
    public class AllScenesSaveModel
    {
        public Dictionary<string, SceneSaveModel> ScenesData;
        public AllScenesSaveModel(JSONObject jsonObj)
        {
            ScenesData = new Dictionary<string, SceneSaveModel>();
            foreach (var scene in MyJsonHelper.GetDictStringObject(jsonObj, "ScenesData"))
            {
                ScenesData[scene.Key] = new SceneSaveModel(scene.Value, scene.Key);
            }
        }
        /// <summary>
        /// Starts with no scenes, as for a fresh save.
        /// </summary>
        public AllScenesSaveModel()
        {
            ScenesData = new Dictionary<string, SceneSaveModel>();
        }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            JSONObject scenes = new JSONObject();
            foreach (var scene in ScenesData)
            {
                scenes.AddField(scene.Key, scene.Value.GetSerializedJson());
            }
            saveJsonObject.AddField("ScenesData", scenes);
            return saveJsonObject;
        }
    }
}
