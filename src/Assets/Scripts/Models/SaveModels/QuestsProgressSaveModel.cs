/*
 * Stores completion state for one quest and each of its steps, round-tripping through a JSONObject
 * under the keys QuestId, IsCompleted and CompletedSteps.
 */
using System.Collections.Generic;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Models.SaveModels
{
    public class QuestsProgressSaveModel
    {
        public string QuestId;
        public bool IsCompleted;
        public List<bool> CompletedSteps;
        public QuestsProgressSaveModel() { }
        /// <summary>
        /// IsCompleted and QuestId are read straight through the indexer, so both keys are expected
        /// to be present; only CompletedSteps goes through the helper.
        /// </summary>
        public QuestsProgressSaveModel(JSONObject jsonObject)
        {
            IsCompleted =  jsonObject["IsCompleted"].b;
            QuestId = jsonObject["QuestId"].str;
            CompletedSteps = MyJsonHelper.GetListBoolField(jsonObject, "CompletedSteps");
        }
        public JSONObject GetSerializedJson()
        {
            JSONObject saveJsonObject = new JSONObject();
            saveJsonObject.AddField("QuestId", QuestId);
            saveJsonObject.AddField("IsCompleted", IsCompleted);
            JSONObject list = new JSONObject(JSONObject.Type.ARRAY);
            // Each bool becomes one array element in step order; CompletedSteps must not be null
            // here.
            foreach (var item in CompletedSteps)
            {
                list.Add(item);
            }
            saveJsonObject.AddField("CompletedSteps", list);
            return saveJsonObject;
        }
    }
}
