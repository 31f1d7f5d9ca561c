/*
 * HUD layouts: simple, construction, weapon, inventory, or car mode.
 */
namespace Assets.Scripts.UI.HUD
{
    public enum MainHudMode
    {
        Simple,
        Construction,
        Weapon,
        Inventory,
        Car
    }
}
