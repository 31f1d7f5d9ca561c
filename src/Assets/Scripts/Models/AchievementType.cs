/*
 * Achievement kinds with explicit values 0 to 10; None is 11, declared last instead of at zero.
 */
namespace Assets.Scripts.Models
{
    public enum AchievementType
    {
        Lumberjack = 0,
        Miner = 1,
        BeginnerHunter = 2,
        Hunter = 3,
        ProfessionalHunter = 4,
        Firemage = 5,
        Watermage = 6,
        Workman = 7,
        Bowman = 8,
        Richman = 9,
        RabbitLover = 10,
        None = 11,
    }
}
