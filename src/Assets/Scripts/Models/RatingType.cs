/*
 * Rating categories such as days on the island, hunting, mining and driving.
 */
namespace Assets.Scripts.Models
{
    public enum RatingType
    {
        DaysOnTheIsland,
        BestHunter,
        BestMiner,
        BestWalker,
        SkyscraperOwner,
        BestFarmer,
        BestDriver
    }
}
