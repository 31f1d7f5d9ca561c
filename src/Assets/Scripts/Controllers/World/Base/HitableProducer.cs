/*
 * Abstract base for world objects that can be hit and that yield items. Subclasses supply the
 * products and their size, hit handling, the material type and Produce, and Init stores the
 * GameManager they read through the protected property.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    public abstract class HitableProducer : BaseWorldObject, IHitable, IProducer, IInitializable
    {
        protected GameManager GameManager { get; private set; }

        public abstract List<KeyValuePair<ItemBase, int>> Products { get; set; }

        public abstract int ProductSize { get; set; }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
        }

        public abstract void Hit(ItemBase item, float damageCoeff);

        public abstract MaterialType GetMaterialType();

        public abstract ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);
    }
}
