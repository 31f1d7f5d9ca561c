/*
 * Turns the placers rolled by every spawn zone into real objects only while the player is near
 * them, reusing objects instead of destroying them. Initialize creates the root objects, gathers
 * each zone's placers and runs the first distance check; after that Update repeats the check about
 * once a second. A placer within 60 units gets an object from the free list for its producer type
 * or item name, or a newly instantiated one. A placer that moves out of range gives its object
 * back. Presence as a key in the two placer dictionaries is what marks a placer as filled.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;

using System.Linq;
using UnityEngine;

using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class SpawnPoolController : MonoBehaviour
    {
        //contains objects, existed inside ProducerPlacers(Plugged to one of it)
        private Dictionary<ResourceProducerWorldPlacer, BaseWorldObject> _producerPlacers = new Dictionary<ResourceProducerWorldPlacer, BaseWorldObject>(); 
        /// <summary>
        /// Same mapping for world item placers. An item leaves this map when it is collected or
        /// when its placer goes out of range.
        /// </summary>
        private Dictionary<WorldItemSpawnPlacer, WorldItem> _worldItemPlacers = new Dictionary<WorldItemSpawnPlacer, WorldItem>(); 

        //List of free objects inside pool
        private Dictionary<ResourceProducerType, List<BaseWorldObject>> _freeResourceProducers
            = new Dictionary<ResourceProducerType, List<BaseWorldObject>>();

        /// <summary>
        /// Keyed by item name. Parked items are deactivated, unlike parked producers.
        /// </summary>
        private Dictionary<string, List<WorldItem>> _freeItems
            = new Dictionary<string, List<WorldItem>>();


        private GameManager _gameManager;
        private GameObject _poolObjectsRoot;
        private GameObject _resourceProducersRoot;
        private GameObject _worldItemsRoot;
        private GameObject _animalsRoot;

        /// <summary>
        /// Must be called before the first Update, which reads the game manager.
        /// </summary>
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _poolObjectsRoot = CreateRootObject("PoolObjectsRoot", null);
            _resourceProducersRoot = CreateRootObject("ResourceProducersRoot", _poolObjectsRoot.transform);
            _worldItemsRoot = CreateRootObject("WorldItemsRoot", _poolObjectsRoot.transform);
            _animalsRoot = CreateRootObject("AnimalsRoot", _poolObjectsRoot.transform);
            // Runs after the roots exist because newly instantiated objects are parented under
            // them.
            InitSpawnZones();
        }

        #region Spawn zones

        // Placers farther than this from the player give their objects back to the pool.
        private const float ActiveDistance = 60f;
        private const float PlacersCheckInterval = 1f;

        private readonly List<ResourceProducerWorldPlacer> _zoneProducerPlacers = new List<ResourceProducerWorldPlacer>();
        private readonly List<WorldItemSpawnPlacer> _zoneItemPlacers = new List<WorldItemSpawnPlacer>();
        private float _placersCheckTimer;

        // Each spawn zone of the level rolls its placers once; the placers near the player get a
        // pooled object.
        private void InitSpawnZones()
        {
            // Each zone rolls its placers inside Init, so the placer lists are read only after
            // that call.
            foreach (var zone in FindObjectsOfType<SpawnZone>())
            {
                zone.Init(_gameManager);
                var producersZone = zone as ResourceProducersSpawnZone;
                if (producersZone != null)
                {
                    _zoneProducerPlacers.AddRange(producersZone.ResourceProducerPlacers);
                }
                var itemsZone = zone as WorldItemsSpawnZone;
                if (itemsZone != null)
                {
                    _zoneItemPlacers.AddRange(itemsZone.WorldItemsPlacers);
                }
            }
            UpdatePlacers();
        }

        private void Update()
        {
            _placersCheckTimer -= Time.deltaTime;
            if (_placersCheckTimer <= 0f)
            {
                UpdatePlacers();
            }
        }

        private void UpdatePlacers()
        {
            // The timer is reset before the player check, so a missing player is retried a second
            // later rather than every frame.
            _placersCheckTimer = PlacersCheckInterval;
            var player = _gameManager.LevelManager.Player;
            if (player == null)
            {
                return;
            }
            var playerPosition = player.CachedTransform.position;
            foreach (var placer in _zoneProducerPlacers)
            {
                // Squared distance is compared against 60 * 60 = 3600. A placer 50 units away
                // gives 2500 and counts as near; one 61 units away gives 3721 and does not.
                var isNear = (placer.Position - playerPosition).sqrMagnitude < ActiveDistance * ActiveDistance;
                if (isNear && !_producerPlacers.ContainsKey(placer))
                {
                    EnableProducerPlacer(placer);
                    // Producers are registered with WorldObjectsPool only while their placer is
                    // filled, and are unregistered before being returned to the pool.
                    var producer = _producerPlacers[placer] as ResourceProducer;
                    if (producer != null)
                    {
                        WorldObjectsPool.AddResourceSpawner(producer, -1);
                    }
                }
                else if (!isNear && _producerPlacers.ContainsKey(placer))
                {
                    var producer = _producerPlacers[placer] as ResourceProducer;
                    if (producer != null)
                    {
                        WorldObjectsPool.RemoveResourceSpawner(producer);
                    }
                    DisableResourceProducer(placer);
                }
            }
            foreach (var placer in _zoneItemPlacers)
            {
                var isNear = (placer.Position - playerPosition).sqrMagnitude < ActiveDistance * ActiveDistance;
                // Collected placers are never refilled, and the key check stops a filled placer
                // from taking a second object.
                if (isNear && !placer.IsCollected && !_worldItemPlacers.ContainsKey(placer))
                {
                    EnableWorldItemPlacer(placer);
                }
                else if (!isNear && _worldItemPlacers.ContainsKey(placer))
                {
                    // A placer already removed by RemoveWorldItem is no longer a key, so it is not
                    // disabled a second time.
                    DisableWorldItemPlacer(placer);
                }
            }
        }

        #endregion

        /// <summary>
        /// Creates game object, that will 
        /// contains Route object or root for new Route objects
        /// </summary>
        private GameObject CreateRootObject(string objName, Transform rootTransform)
        {
            // Roots sit at the origin with no rotation, so the local positions of their children
            // match world positions.
            var newRoot = new GameObject(objName);
            newRoot.transform.position = Vector3.zero;
            newRoot.transform.rotation = Quaternion.identity;
            if (rootTransform != null)
                newRoot.transform.parent = rootTransform;
            return newRoot;
        }

        #region Resource Producers

        public void EnableProducerPlacer(ResourceProducerWorldPlacer producerPlacer)
        {
            // UpdatePlacers runs the same key check before calling, so the warning does not fire
            // from there.
            if (!_producerPlacers.ContainsKey(producerPlacer))//first check if this position is free
            {
                _producerPlacers[producerPlacer] = GetFreeResourceProducer(producerPlacer.ProducerType);
                _producerPlacers[producerPlacer].transform.position = producerPlacer.Position;
            }
            else
            {
                Debug.LogWarning("Producer placer is busy!");
            }
        }

        public void DisableResourceProducer(ResourceProducerWorldPlacer producerPlacer)
        {
            if (_producerPlacers.ContainsKey(producerPlacer))
            {
                // The object goes back to the pool before the entry is removed, because
                // AddFreeResProducer reads it through this dictionary and would throw
                // KeyNotFoundException afterwards.
                AddFreeResProducer(producerPlacer);
                _producerPlacers.Remove(producerPlacer);
            }
            else
            {
                Debug.LogWarning("Producer placer dont have object inside!");
            }
        }

        private void AddFreeResProducer(ResourceProducerWorldPlacer producerPlacer)
        {
            // A null entry, such as a producer destroyed while active, is dropped instead of being
            // added to the free list.
            if (_producerPlacers[producerPlacer] != null)
            {
                if (!_freeResourceProducers.ContainsKey(producerPlacer.ProducerType))
                {
                    _freeResourceProducers[producerPlacer.ProducerType] = new List<BaseWorldObject>();
                }

                _freeResourceProducers[producerPlacer.ProducerType].Add(_producerPlacers[producerPlacer]);
                // Pooled producers stay active and are only parked at the origin.
                _producerPlacers[producerPlacer].transform.position = Vector3.zero;
            }
        }


        private BaseWorldObject GetFreeResourceProducer(ResourceProducerType producerType)
        {
            BaseWorldObject newObj;

            // Reuses the oldest parked object of this type. A reused object is not initialized
            // again; only the caller moves it.
            if (_freeResourceProducers.ContainsKey(producerType) && _freeResourceProducers[producerType].Count > 0) // get object from pool
            {
                newObj = _freeResourceProducers[producerType][0];
                _freeResourceProducers[producerType].RemoveAt(0);
                return newObj;
            }

            // With no free object, the type's default prefab is instantiated, initialized once
            // through IInitializable, and parented under the producers root.
            var producerTemplate = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(producerType);
            newObj = GameResourcesManager.InstantiateFromReference(producerTemplate.DefaultPrefab).GetComponent<BaseWorldObject>();
            newObj.GetComponent<IInitializable>().Init(_gameManager);
            newObj.transform.parent = _resourceProducersRoot.transform;

            return newObj;
        }

        #endregion

        #region World Items

        public void EnableWorldItemPlacer(WorldItemSpawnPlacer itemPlacer)
        {
            // Besides the key check, a collected placer is refused. The warning text is the same
            // one used for producers.
            if (!itemPlacer.IsCollected && !_worldItemPlacers.ContainsKey(itemPlacer))//first check if this position is free
            {
                _worldItemPlacers[itemPlacer] = GetFreeWorldItem(itemPlacer.ItemName);
                _worldItemPlacers[itemPlacer].transform.position = itemPlacer.Position;
            }
            else
            {
                Debug.LogWarning("Producer placer is busy!");
            }
        }

        public void DisableWorldItemPlacer(WorldItemSpawnPlacer itemPlacer)
        {
            if (_worldItemPlacers.ContainsKey(itemPlacer))
            {
                // An item whose placer is marked collected is not returned to the free list.
                if (!itemPlacer.IsCollected)
                {
                    AddFreeWorldItem(itemPlacer);
                }

                _worldItemPlacers.Remove(itemPlacer);
            }
            else
            {
                Debug.LogWarning("Producer placer dont have object inside!");
            }
        }

        public bool RemoveWorldItem(WorldItem wItem)
        {
            // Finds the placer holding this item, pools the item and marks the placer collected so
            // it is never refilled, then returns true. Items held by no placer return false. The
            // method returns right after removing the entry, so enumeration never continues past
            // the change.
            if (_worldItemPlacers.ContainsValue(wItem))
            {
                foreach (var placer in _worldItemPlacers)
                {
                    if (placer.Value == wItem)
                    {
                        AddFreeWorldItem(placer.Key);
                        placer.Key.IsCollected = true;
                        _worldItemPlacers.Remove(placer.Key);
                        return true;
                    }
                }
            }
            return false;
        }

        private void AddFreeWorldItem(WorldItemSpawnPlacer itemPlacer)
        {
            // A parked item is reset: moved to the origin, its ItemHolder cleared and its game
            // object deactivated.
            if (_worldItemPlacers[itemPlacer] != null)
            {
                if (!_freeItems.ContainsKey(itemPlacer.ItemName))
                {
                    _freeItems[itemPlacer.ItemName] = new List<WorldItem>();
                }

                _freeItems[itemPlacer.ItemName].Add(_worldItemPlacers[itemPlacer]);
                _worldItemPlacers[itemPlacer].transform.position = Vector3.zero;
                _worldItemPlacers[itemPlacer].ItemHolder = null;
                _worldItemPlacers[itemPlacer].gameObject.SetActive(false);
            }
        }

        private WorldItem GetFreeWorldItem(string itemName)
        {
            WorldItem item;

            // A reused item is reactivated and refreshed before it is handed out; the caller then
            // sets its position.
            if (_freeItems.ContainsKey(itemName) && _freeItems[itemName].Count > 0) // get object from pool
            {
                item = _freeItems[itemName][0];
                item.gameObject.SetActive(true);
                item.RefreshData();
                _freeItems[itemName].RemoveAt(0);
                return item;
            }

            var itemTemplate = FactoryManager.ItemBasePool.GetItem(itemName);
            // Uses the template's Prefab, falling back to DefaultSpawnPrefab when Prefab is null
            // or empty.
            string prefab = !string.IsNullOrEmpty(itemTemplate.Prefab)?itemTemplate.Prefab:itemTemplate.DefaultSpawnPrefab;
            item = GameResourcesManager.InstantiateFromReference(prefab).GetComponent<WorldItem>();
            // A new item gets the requested name as its ItemType, is initialized, and is parented
            // under the world items root.
            item.ItemType = itemName;
            item.Init(_gameManager);
            item.transform.parent = _worldItemsRoot.transform;

            return item;
        }

        #endregion
    }
}
