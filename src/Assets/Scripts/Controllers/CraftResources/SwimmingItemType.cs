/*
 * Floating item kinds: seaweed, wood, scrap metal, loot, and bottle.
 */
namespace Assets.Scripts.Controllers.CraftResources
{
    public enum SwimmingItemType
    {
        Seaweed,
        Wood,
        ScrapMetal,
        Loot,
        Bottle
    }
}
