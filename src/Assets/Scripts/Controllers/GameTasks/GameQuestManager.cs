/*
 * Builds the quest table: the Quests reference text is parsed as JSON, and each top-level key
 * becomes a Quest built from its value. A repeated key replaces the earlier entry.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers.GameTasks
{
    public class GameQuestManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private Dictionary<string, Quest> _quests;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _quests = new Dictionary<string, Quest>();

            // ReferencesManager must already hold the Quests reference, because GetReference
            // returns null for a set that has not been loaded.
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.Quests));
            foreach (var questPair in reference.ConvertToDictStringObject())
            {
                _quests[questPair.Key] = new Quest(questPair.Value);
            }
            Debug.Log("Quests loaded: " + _quests.Count);
        }
    }
}
