/*
 * Contract for item sources: a list of item-count pairs, a size, and a produce call taking one
 * pair, its index and a count.
 */
using Assets.Scripts.Models.Items;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Base
{
    public interface IProducer
    {
        List<KeyValuePair<ItemBase, int>> Products { get; set; }

        int ProductSize { get; set; }

        ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);
    }
}
