/*
 * Contract for objects struck by an item with a damage multiplier.
 */
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    public interface IHitable
    {
        void Hit(ItemBase item, float damageCoeff);
        MaterialType GetMaterialType();
    }
}
