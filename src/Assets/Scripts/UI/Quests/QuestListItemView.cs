/*
 * Component for one entry in a quest list, with a label and fields for its quest and the owning
 * QuestInfoView.
 */
using Assets.Scripts.Controllers.GameTasks;
using UnityEngine;

namespace Assets.Scripts.UI.Quests
{
    public class QuestListItemView : MonoBehaviour
    {
        public UILabel ItemLabel;
        private Quest _quest;
        private QuestInfoView _mainView;


        public void Initialize(QuestInfoView mainView, Quest quest)
        {

        }
    }//End of class
}//End of namespace
