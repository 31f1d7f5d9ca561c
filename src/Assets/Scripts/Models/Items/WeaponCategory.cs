/*
 * Weapon kinds, pistol or rifle, with None declared last as 2.
 */
namespace Assets.Scripts.Models.Items
{
    public enum WeaponCategory
    {
        Pistol,
        Rifle,
        None
    }
}
