/*
 * Two quest condition kinds, Have and Get; Have is zero.
 */
namespace Assets.Scripts.Controllers.GameTasks
{
    public enum QuestConditionType
    {
        Have,
        Get
    }
}
