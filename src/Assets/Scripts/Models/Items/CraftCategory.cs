/*
 * Crafting categories, from tools and weapons through construction and decor.
 */
namespace Assets.Scripts.Models.Items
{
    public enum CraftCategory
    {
        Tools,
        Weapons,
        Resource,
        Clothing,
        Common,
        Construction,
        Decor
    }
}
