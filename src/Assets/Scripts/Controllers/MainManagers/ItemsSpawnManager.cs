/*
 * Spawns floating resources (wood, leaves, metal, loot boxes and bottles) at random spawn points,
 * each kind on its own countdown. Update subtracts the frame time from every countdown and, at
 * zero or below, calls that kind's spawn method. The spawn method creates one item under a shared
 * root if the kind is below its cap, drops entries whose objects have been destroyed, and draws a
 * new random delay. Nothing runs until Initialize sets the first delays, creates the root and
 * hides the spawn point markers.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class ItemsSpawnManager : MonoBehaviour
    {
        /// <summary>
        /// Each spawn picks one of these by index, so the list needs at least one entry before the
        /// first spawn.
        /// </summary>
        public List<GameObject> SpawnPoints;

        public GameObject SwimWoodPrefab;
        public GameObject SwimLeavesPrefab;
        public GameObject SwimMetalPrefab;
        public GameObject SwimBoxPrefab;
        public GameObject SwimBottlePrefab;

        private GameManager _gameManager;
        
        /// <summary>
        /// Seconds left until the next spawn attempt of each kind. They count down in Update and
        /// are redrawn after every attempt, whether or not an item spawned.
        /// </summary>
        private float _timeToSpawnWood;
        private float _timeToSpawnBottle;
        private float _timeToSpawnLeaves;
        private float _timeToSpawnMetal;
        private float _timeToSpawnLootBox;
        
        /// <summary>
        /// For each kind, a new delay is drawn between MIN and MAX seconds, and at most MAX_AMOUNT
        /// items of that kind are tracked.
        /// </summary>
        private const float WOOD_SPAWN_TIME_MIN = 2;
        private const float WOOD_SPAWN_TIME_MAX = 10;
        private const int WOOD_MAX_AMOUNT = 10;

        private const float LEAVES_SPAWN_TIME_MIN = 2;
        private const float LEAVES_SPAWN_TIME_MAX = 10;
        private const int LEAVES_MAX_AMOUNT = 10;

        private const float METAL_SPAWN_TIME_MIN = 4;
        private const float METAL_SPAWN_TIME_MAX = 18;
        private const int METAL_MAX_AMOUNT = 7;

        private const float LOOT_SPAWN_TIME_MIN = 20;
        private const float LOOT_SPAWN_TIME_MAX = 60;
        private const int LOOT_MAX_AMOUNT = 2;

        private const float BOTTLE_SPAWN_TIME_MIN = 20;
        private const float BOTTLE_SPAWN_TIME_MAX = 60;
        private const int BOTTLE_MAX_AMOUNT = 2;

        private bool _initialized;
        private GameObject _spawnRoot;

        /// <summary>
        /// Items spawned per kind. An entry turns null in Unity's sense once its object is
        /// destroyed, and it is pruned on the next attempt of that kind.
        /// </summary>
        private List<SwimmingItemController> _woodList = new List<SwimmingItemController>();
        private List<SwimmingItemController> _leavesList = new List<SwimmingItemController>();
        private List<SwimmingItemController> _metalList = new List<SwimmingItemController>();
        private List<SwimmingItemController> _boxList = new List<SwimmingItemController>();
        private List<SwimmingItemController> _bottlesList = new List<SwimmingItemController>();
        
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _timeToSpawnWood = WOOD_SPAWN_TIME_MIN;
            _timeToSpawnLeaves = LEAVES_SPAWN_TIME_MIN;
            // First attempts come at 2 s for wood and leaves, 5 s for metal, 12 s for the loot box
            // and 20 s for bottles.
            _timeToSpawnMetal = METAL_SPAWN_TIME_MIN + 1;
            _timeToSpawnLootBox = METAL_SPAWN_TIME_MIN + 8;
            _timeToSpawnBottle = BOTTLE_SPAWN_TIME_MIN;

            // Spawned items are parented to this root, which sits at the world origin.
            _spawnRoot = new GameObject("ItemSpawnRoot");
            _spawnRoot.transform.position = Vector3.zero;
            _spawnRoot.transform.rotation = Quaternion.identity;

            foreach (var point in SpawnPoints)
            {
                // A spawn point may carry a visible mesh; its renderer is turned off so that only
                // the point's position is used.
                var mr = point.GetComponent<MeshRenderer>();

                if (mr != null)
                {
                    mr.enabled = false;
                }
            }
            
            // Set last, so Update starts counting only once the delays and the root exist.
            _initialized = true;
        }
        
        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            
            var deltaTime = Time.deltaTime;
            
            // Each countdown runs independently, so several kinds can spawn in the same frame.
            _timeToSpawnWood -= deltaTime;
            
            if (_timeToSpawnWood <= 0)
            {
                SpawnWood();
            }

            _timeToSpawnLeaves -= deltaTime;

            if (_timeToSpawnLeaves <= 0)
            {
                SpawnLeaves();
            }

            _timeToSpawnMetal -= deltaTime;

            if (_timeToSpawnMetal <= 0)
            {
                SpawnMetal();
            }

            _timeToSpawnLootBox -= deltaTime;

            if (_timeToSpawnLootBox <= 0)
            {
                SpawnLootBox();
            }

            _timeToSpawnBottle -= deltaTime;

            if (_timeToSpawnBottle <= 0)
            {
                SpawnBottle();
            }
        }

        private void SpawnWood()
        {
            // The cap is checked before pruning, so a destroyed item still counts this time and
            // its slot frees on the next attempt.
            if (_woodList.Count < WOOD_MAX_AMOUNT)
            {
                var go = Instantiate(SwimWoodPrefab);
                go.transform.parent = _spawnRoot.transform;
                // Integer Random.Range excludes the upper bound, so any index from 0 to Count - 1
                // can be chosen.
                go.transform.position = SpawnPoints[Random.Range(0, SpawnPoints.Count)].transform.position;
                var controller = go.GetComponent<SwimmingItemController>();
                controller.Initialize();
                _woodList.Add(controller);
            }

            // Destroyed entries are gathered first and removed afterwards, because removing from
            // _woodList while iterating over it would throw.
            var toDestroy = new List<SwimmingItemController>();

            foreach (var item in _woodList)
            {
                // Unity objects compare equal to null once destroyed, even though the reference
                // remains in the list.
                if (item == null)
                {
                    toDestroy.Add(item);
                }
            }

            foreach (var item in toDestroy)
            {
                _woodList.Remove(item);
            }
            
            // Float Random.Range includes both ends, so the next wood attempt comes 2 to 10
            // seconds later.
            _timeToSpawnWood = Random.Range(WOOD_SPAWN_TIME_MIN, WOOD_SPAWN_TIME_MAX);
        }

        private void SpawnLeaves()
        {
            if (_leavesList.Count < LEAVES_MAX_AMOUNT)
            {
                var go = Instantiate(SwimLeavesPrefab);
                go.transform.parent = _spawnRoot.transform;
                go.transform.position = SpawnPoints[Random.Range(0, SpawnPoints.Count)].transform.position;
                var controller = go.GetComponent<SwimmingItemController>();
                controller.Initialize();
                _leavesList.Add(controller);
            }

            var toDestroy = new List<SwimmingItemController>();

            foreach (var item in _leavesList)
            {
                if (item == null)
                {
                    toDestroy.Add(item);
                }
            }

            foreach (var item in toDestroy)
            {
                _leavesList.Remove(item);
            }
            
            // Leaves follow the same steps as wood, with the next attempt 2 to 10 seconds later
            // and at most 10 items.
            _timeToSpawnLeaves = Random.Range(LEAVES_SPAWN_TIME_MIN, LEAVES_SPAWN_TIME_MAX);
        }

        private void SpawnBottle()
        {
            if (_bottlesList.Count < BOTTLE_MAX_AMOUNT)
            {
                var go = Instantiate(SwimBottlePrefab);
                go.transform.parent = _spawnRoot.transform;
                go.transform.position = SpawnPoints[Random.Range(0, SpawnPoints.Count)].transform.position;
                var controller = go.GetComponent<SwimmingItemController>();
                controller.Initialize();
                _bottlesList.Add(controller);
            }

            var toDestroy = new List<SwimmingItemController>();

            foreach (var item in _bottlesList)
            {
                if (item == null)
                {
                    toDestroy.Add(item);
                }
            }

            foreach (var item in toDestroy)
            {
                _bottlesList.Remove(item);
            }
            
            // Bottles are capped at 2, with attempts 20 to 60 seconds apart.
            _timeToSpawnBottle = Random.Range(BOTTLE_SPAWN_TIME_MIN, BOTTLE_SPAWN_TIME_MAX);
        }

        private void SpawnMetal()
        {
            if (_metalList.Count < METAL_MAX_AMOUNT)
            {
                var go = Instantiate(SwimMetalPrefab);
                go.transform.parent = _spawnRoot.transform;
                go.transform.position = SpawnPoints[Random.Range(0, SpawnPoints.Count)].transform.position;
                var controller = go.GetComponent<SwimmingItemController>();
                controller.Initialize();
                _metalList.Add(controller);
            }

            var toDestroy = new List<SwimmingItemController>();

            foreach (var item in _metalList)
            {
                if (item == null)
                {
                    toDestroy.Add(item);
                }
            }

            foreach (var item in toDestroy)
            {
                _metalList.Remove(item);
            }
            
            // Metal is capped at 7, with attempts 4 to 18 seconds apart.
            _timeToSpawnMetal = Random.Range(METAL_SPAWN_TIME_MIN, METAL_SPAWN_TIME_MAX);
        }
        
        private void SpawnLootBox()
        {
            if (_boxList.Count < LOOT_MAX_AMOUNT)
            {
                var go = Instantiate(SwimBoxPrefab);
                go.transform.parent = _spawnRoot.transform;
                go.transform.position = SpawnPoints[Random.Range(0, SpawnPoints.Count)].transform.position;
                var controller = go.GetComponent<SwimmingItemController>();
                controller.Initialize();
                _boxList.Add(controller);
            }

            var toDestroy = new List<SwimmingItemController>();

            foreach (var item in _boxList)
            {
                if (item == null)
                {
                    toDestroy.Add(item);
                }
            }

            foreach (var item in toDestroy)
            {
                _boxList.Remove(item);
            }
            
            // Loot boxes are capped at 2, with attempts 20 to 60 seconds apart.
            _timeToSpawnLootBox = Random.Range(LOOT_SPAWN_TIME_MIN, LOOT_SPAWN_TIME_MAX);
        }
    }
}
