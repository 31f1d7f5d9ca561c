/*
 * Player sound zones, from underwater and water to forest and flatland.
 */
namespace Assets.Scripts.Controllers.World.Wheather
{
    public enum PlayerSoundZone
    {
        None,
        UnderWater,
        Water,
        Beach,
        Forest,
        NightForest,
        Flatland
    }
}
