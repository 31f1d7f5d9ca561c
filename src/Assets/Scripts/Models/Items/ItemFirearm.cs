/*
 * A hand-held weapon item that has an ammo capacity.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemFirearm : ItemHandy
    {
        public int MaxAmmo;

        public ItemFirearm() : base()
        {
            this.CraftCategory = CraftCategory.Weapons;
            this.ItemCategory = ItemCategory.Firearms;
        }
    }
}
