/*
 * Daily bonus slot states: past, current, future, or already taken.
 */
namespace Assets.Scripts.Controllers.GiveawaySystem
{
    public enum DailyBonusState
    {
        Past,
        Now,
        Future,
        Taked
    }
}
