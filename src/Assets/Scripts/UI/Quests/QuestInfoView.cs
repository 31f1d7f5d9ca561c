/*
 * Holds the scene references for a quest panel: icon, title and description labels, a grid with a
 * prefab for condition rows, and a grid with a prefab for quest list entries. Initialize stores
 * only the GameManager; the quest and list fields are not assigned in this class.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameTasks;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.UI.Quests
{
    public class QuestInfoView : MonoBehaviour
    {
        public UISprite TaskIcon;
        public UILabel TaskTitle;
        public UILabel TaskDescription;

        public UIGrid QuestConditionsGrid;

        public GameObject QuestConditionItemPrefab;

        public UIGrid QuestListGrid;

        public GameObject QuestListItemPrefab;

        private GameManager _gameManager;

        private Quest _quest;

        private Quest _selectedQuest;

        private List<QuestConditionItem> _questConditions;

        private List<QuestListItemView> _questList;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
    }
}
