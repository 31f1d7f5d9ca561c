/*
 * Top-level save file: parses JSON text into a player part and an all-scenes part. It writes them
 * back under the same two keys, PlayerSaveModel and AllScenesSaveModel.
 */
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class SaveModel
    { 
        public PlayerSaveModel PlayerSaveModel;
        public AllScenesSaveModel AllScenesSaveModel;
        /// <summary>
        /// Takes the raw file text; each sub-object is passed to its model's JSON constructor.
        /// </summary>
        public SaveModel(string savefileJson)
        {
            JSONObject savejObject = new JSONObject(savefileJson);
            PlayerSaveModel = new PlayerSaveModel(savejObject["PlayerSaveModel"]);
            AllScenesSaveModel = new AllScenesSaveModel(savejObject["AllScenesSaveModel"]);
        }
        public SaveModel() { }
        /// <summary>
        /// Both parts must be assigned, since each is serialized by calling it directly.
        /// </summary>
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("PlayerSaveModel", PlayerSaveModel.GetSerializedJson());
            saveJsonObject.AddField("AllScenesSaveModel", AllScenesSaveModel.GetSerializedJson());
            return saveJsonObject;
        }
    }
}
