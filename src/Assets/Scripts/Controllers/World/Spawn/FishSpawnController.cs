/*
 * Keeps a pool of three fish objects and, about every five seconds, moves at most one of them into
 * water in front of the player. It frees fish that are flagged for release or have strayed more
 * than 30 units away. The dictionary maps each fish to true while it is placed in the world and to
 * false while it waits at the origin. While the player holds a raft fishing rod, each frame it
 * also finds the placed live fish nearest the rod's water point and exposes it as NearFish.
 * Initialize must run first; until then Update does nothing.
 */
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using UnityEngine;

using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class FishSpawnController : MonoBehaviour
    {
        public GameObject FishPrefab;

        /// <summary>
        /// Null when no placed live fish has a squared distance below 10000. On frames where the
        /// player holds no rod it is not recomputed, so it keeps its last value.
        /// </summary>
        public FishController NearFish { get; set; }

        private GameManager _gameManager;
        private float _updateTimer;
        /// <summary>
        /// True means placed and swimming near the player; false means free and parked at the
        /// origin. The pool stays at three entries because CheckFish replaces each destroyed fish
        /// one for one.
        /// </summary>
        private Dictionary<GameObject, bool> _fishPool;
        private bool _initialized;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            CreateFishPool();
            _initialized = true;
        }

        private void CreateFishPool()
        {
            _fishPool = new Dictionary<GameObject, bool>();
            for (int i = 0; i < 3; i++)
            {
                var newFish = Instantiate(FishPrefab, Vector3.zero, Quaternion.identity);
                _fishPool.Add(newFish, false);
                var fc = newFish.GetComponent<FishController>();
                fc.Initialize(_gameManager);
            }
        }

        private void Update()
        {
            if(!_initialized)
                return;

            // The timer starts at zero, so the first initialized frame runs an update at once;
            // after that one runs about every 5 seconds.
            if (_updateTimer > 0)
            {
                _updateTimer -= Time.deltaTime;
            }
            else
            {
                UpdateSpawnedFish();
                _updateTimer = 5f;
            }

            var playerViewController = _gameManager.LevelManager.Player;
            if (playerViewController != null && playerViewController.PlayerEquipmentController != null)
            {
                var currentItemController = playerViewController.PlayerEquipmentController.GetCurrentItemController();
                if (currentItemController is RaftFishingRodController)
                {
                    UpdateDistToFishingRod();
                }
            }
        }

        private void UpdateDistToFishingRod()
        {
            float minDist = 10000f;

            NearFish = null;

            foreach (var fish in _fishPool)
            {
                // Destroyed fish compare equal to null under Unity's overloaded equality and are
                // skipped here until CheckFish replaces them.
                if (fish.Key == null)
                    continue;
                var fishController = fish.Key.GetComponent<FishController>();
                if (fishController.IsDead || !fish.Value)
                    continue;

                // Squared distances are compared, so no square root is taken. A fish holding the
                // no-rod value of 1000 still beats the starting bound of 10000.
                if (fishController.SqrDistToFishingRod < minDist)
                {
                    minDist = fishController.SqrDistToFishingRod;
                    NearFish = fishController;
                }
            }
        }

        private void UpdateSpawnedFish()
        {
            // Destroyed fish are replaced first, so the GetComponent calls below never run on a
            // destroyed key.
            CheckFish();

            var fishToRemove = new List<GameObject>();
            var fishesToFree = new List<GameObject>();

            foreach (var fish in _fishPool)
            {
                var fishController = fish.Key.GetComponent<FishController>();
               
                // A fish flagged for release is freed even when dead, and this is the only path in
                // this loop that takes a dead fish out of the placed state.
                if (fishController.NeedToBeFree)
                {
                    fishesToFree.Add(fish.Key);
                    continue;
                }

                // A dead fish that is not flagged stays placed where it died.
                if (fishController.IsDead)
                    continue;

                if (!fish.Value)  //  object free
                {
                    // Free fish become candidates for the single placement below.
                    fishToRemove.Add(fish.Key);
                }
                else if (fishController.IsFarFromPlayer())
                {
                    // A fish more than 30 units away is both freed and made a candidate, so if it
                    // comes first it is moved straight back in front of the player.
                    fishToRemove.Add(fish.Key);
                    fishesToFree.Add(fish.Key);
                }
            }

            if (fishesToFree.Count > 0)
            {
                foreach(var fish in fishesToFree)
                {
                    // Clearing the busy flag makes FishController park the fish at the origin on
                    // its next Update. The death and release flags are reset so the fish can be
                    // reused.
                    _fishPool[fish] = false;
                    var fc = fish.GetComponent<FishController>();
                    fc.SetBusy(false);
                    fc.NeedToBeFree = false;
                    fc.IsDead = false;
                }
            }

            if (fishToRemove.Count > 0)
            {
                    // Only one fish is placed per cycle: the first candidate in dictionary
                    // enumeration order.
                    var newFish = fishToRemove[0];

                    var playerPos = _gameManager.LevelManager.Player.CachedTransform.position;
                    // Example: a player at (0,0,0) facing +z gives a ray from (0,5,3) pointing
                    // down for 10 units. If it meets a water volume surface at y = 1, the fish
                    // goes to (0,0.5,3).
                    var spawnPoint = playerPos + _gameManager.LevelManager.Player.CachedTransform.forward * 3;
                    spawnPoint.y += 5;
                    Ray ray = new Ray(spawnPoint, Vector3.down);

                    RaycastHit hit;
                    // If the ray misses or hits something without a WaterVolumeController, nothing
                    // is placed and the next try comes about 5 seconds later.
                    if (Physics.Raycast(ray, out hit, 10))
                    {
                        if (hit.collider != null)
                        {
                            var waterVolumeController = hit.collider.GetComponent<WaterVolumeController>();
                            if (waterVolumeController != null)
                            {
                                    newFish.GetComponent<FishController>().SetBusy(true);
                                    var newPos = hit.point;
                                    newPos.y -= 0.5f;
                                    newFish.transform.position = newPos;
                                    _fishPool[newFish] = true;
                            }
                        }
                    }                                   
            }
        }

        private void CheckFish()
        {
            var fishToDestroy = new List<GameObject>();

            foreach (var fish in _fishPool)
            {
                // Fish destroyed elsewhere remain as keys in the dictionary but compare equal to
                // null under Unity's equality.
                if (fish.Key == null)
                {
                    fishToDestroy.Add(fish.Key);
                }
            }

            if(fishToDestroy.Count > 0)
            {
                foreach(var obj in fishToDestroy)
                {
                    // Each removed fish is replaced by a fresh free one, so the pool size does not
                    // change.
                    _fishPool.Remove(obj);

                    var newFish = Instantiate(FishPrefab, Vector3.zero, Quaternion.identity);
                    _fishPool.Add(newFish, false);
                    var fc = newFish.GetComponent<FishController>();
                    fc.Initialize(_gameManager);
                }
            }
        }
    }
}
