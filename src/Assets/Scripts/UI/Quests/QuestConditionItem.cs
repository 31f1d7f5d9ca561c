/*
 * Displays one quest condition. Init stores it, and UpdateView writes its localized description
 * and shows the completion sprite only while the condition reports Completed; call UpdateView
 * again to refresh.
 */
using Assets.Scripts.Controllers.GameTasks;
using UnityEngine;

namespace Assets.Scripts.UI.Quests
{
    public class QuestConditionItem : MonoBehaviour
    {
        public UILabel DescriptionLabel;

        public UISprite CompletedSprite;

        private QuestCondition _condition;

        public void Init(QuestCondition condition)
        {
            _condition = condition;
            UpdateView();
        }

        public void UpdateView()
        {
            DescriptionLabel.text = Localization.Get(_condition.LocalizedDescription);
            CompletedSprite.gameObject.SetActive(_condition.Completed);
        }
    }//End of class
}//End of namespace
