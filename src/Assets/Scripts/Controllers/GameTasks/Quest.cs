/*
 * Turns one quest's JSON into its conditions: one QuestCondition for each element of the
 * conditions array, in array order.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.GameTasks
{
    public class Quest
    {
        public List<QuestCondition> Conditions { get; private set; }

        public Quest(JSONObject json)
        {
            Conditions = new List<QuestCondition>();
            foreach (var condition in json["conditions"].list)
            {
                Conditions.Add(new QuestCondition(condition));
            }
        }
    }
}
