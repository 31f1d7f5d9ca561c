/*
 * Saves a single float Amount to and from a JSONObject under the key "Amount".
 */
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class RaftConvertItemSaveModel
    {
        public float Amount;
        public RaftConvertItemSaveModel() { }
        public RaftConvertItemSaveModel(JSONObject jsonObject)
        {
            // Reads the numeric value of the node directly, so the "Amount" key is expected to be
            // present.
            Amount = jsonObject["Amount"].n;
        }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("Amount", Amount);
            return saveJsonObject;
        }
    }
}
