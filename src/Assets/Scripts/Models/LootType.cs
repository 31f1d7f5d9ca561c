/*
 * Loot source kinds: simple, gas station, or gas station fuel.
 */
namespace Assets.Scripts.Models
{
    public enum LootType
    {
        Simple,
        GasStation,
        GasStationFuel
    }
}
