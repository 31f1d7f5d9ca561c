/*
 * Broad item classes covering tools, weapons, consumables, building parts, power equipment and
 * blueprints; values are implicit, so reordering changes their numbers.
 */
namespace Assets.Scripts.Models.Items
{
    public enum ItemCategory
    {
        Tools,
        Firearms,
        Ammo,
        Special,
        Furniture,
        Decor,
        Clothing,
        Resources,
        Food,
        Construction,
        Convertors,
        Medical,
        Seeds,
        Farming,
        SpareParts,
        FluidCans,
        ElectricGenerators,
        ElectricConsumers,
        Outside,
        Liquids,
        Blueprints
    }
}
