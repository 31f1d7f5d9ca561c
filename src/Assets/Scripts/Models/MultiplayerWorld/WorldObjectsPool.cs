/*
 * A static registry that maps global ids to the current level's world items, ground-placed items,
 * resource producers and animals. All four pools share one id counter, so ids assigned
 * automatically never repeat across pools until ClearWorld resets everything. Objects are
 * registered with either -1 or a given id. Removal goes through the object itself, so a stale
 * object does not evict a newer one that holds the same id.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Models.MultiplayerWorld
{
    /// <summary>
    /// Registry of the current level's world objects by global id.
    /// An object added with id -1 gets the next free id.
    /// </summary>
    public static class WorldObjectsPool
    {
        public static Dictionary<int, WorldItem> WorldItemsPool = new Dictionary<int, WorldItem>();
        public static Dictionary<int, IBaseInteractive> GroundPlacedItemsPool = new Dictionary<int, IBaseInteractive>();
        public static Dictionary<int, ResourceProducer> ResourceSpawnersPool = new Dictionary<int, ResourceProducer>();
        public static Dictionary<int, GameObject> AnimalsPool = new Dictionary<int, GameObject>();

        private static int _currentFreeId = 1;

        public static void AddWorldItem(WorldItem worldItem, int globalId)
        {
            worldItem.GlobalId = GetGlobalId(globalId);
            // The indexer overwrites any object already registered under the same id.
            WorldItemsPool[worldItem.GlobalId] = worldItem;
        }

        public static void RemoveWorldItem(WorldItem worldItem)
        {
            Remove(WorldItemsPool, worldItem.GlobalId, worldItem);
        }

        public static void AddGroundPlacedItem(IBaseInteractive item, int globalId)
        {
            item.GlobalId = GetGlobalId(globalId);
            GroundPlacedItemsPool[item.GlobalId] = item;
        }

        public static void RemoveGroundPlacedItem(IBaseInteractive item)
        {
            Remove(GroundPlacedItemsPool, item.GlobalId, item);
        }

        public static void AddResourceSpawner(ResourceProducer spawner, int globalId)
        {
            spawner.GlobalId = GetGlobalId(globalId);
            ResourceSpawnersPool[spawner.GlobalId] = spawner;
        }

        public static void RemoveResourceSpawner(ResourceProducer spawner)
        {
            Remove(ResourceSpawnersPool, spawner.GlobalId, spawner);
        }

        /// <summary>
        /// This resets the counter to 1, so the next level's assigned ids start again from 1.
        /// </summary>
        public static void ClearWorld()
        {
            WorldItemsPool.Clear();
            GroundPlacedItemsPool.Clear();
            ResourceSpawnersPool.Clear();
            AnimalsPool.Clear();
            _currentFreeId = 1;
        }

        // Only the object registered under its id leaves the pool, not a later one that took the id over.
        private static void Remove<T>(Dictionary<int, T> pool, int globalId, T item) where T : class
        {
            T registered;
            if (pool.TryGetValue(globalId, out registered) && ReferenceEquals(registered, item))
            {
                pool.Remove(globalId);
            }
        }

        /// <summary>
        /// For example, with the counter at 1, an id of 5 is kept and moves the counter to 6, so
        /// the next -1 receives 6. An id below the counter is kept as given and does not move the
        /// counter.
        /// </summary>
        private static int GetGlobalId(int globalId)
        {
            if (globalId == -1)
            {
                return _currentFreeId++;
            }

            if (globalId >= _currentFreeId)
            {
                _currentFreeId = globalId + 1;
            }
            return globalId;
        }
    }
}
