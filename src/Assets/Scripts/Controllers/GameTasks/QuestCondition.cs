/*
 * One quest condition: its description read from JSON, and a Completed flag that starts false and
 * that callers can set.
 */
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Controllers.GameTasks
{
    public class QuestCondition
    {
        public string LocalizedDescription { get; private set; }
        public bool Completed { get; set; }

        public QuestCondition(JSONObject json)
        {
            LocalizedDescription = json.GetStringField("description");
        }
    }
}
