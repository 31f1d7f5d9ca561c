/*
 * Tracks the garden beds in the current scene: it rebuilds them from saved scene data, registers
 * newly placed ones and collects their save models. Init must run first, since it creates the
 * prefab caches and the bed list that every other method uses. RefreshFarmingData instantiates
 * each saved bed through PlaceGardenBed, restores its inventory and plant, and adds it to the
 * list; GetItemsToSerialize walks the same list to build save models. Plant and bed prefabs are
 * loaded by name once and then served from dictionaries.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
    public class FarmingManager : MonoBehaviour
    {
        private GameManager _gameManager;
        /// <summary>
        /// Plant name to loaded prefab, filled lazily by GetPlantByName.
        /// </summary>
        private Dictionary<string, GameObject> _plantPrefabs;
        /// <summary>
        /// Bed item name to loaded prefab, filled lazily by GetGardenBedByName.
        /// </summary>
        private Dictionary<string, GameObject> _gardenBedPrefabs;
        /// <summary>
        /// Beds that GetItemsToSerialize saves; an entry whose object was destroyed compares equal
        /// to null in Unity and is skipped there.
        /// </summary>
        private List<GardenBedController> _gardenBeds;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _plantPrefabs = new Dictionary<string, GameObject>();
            _gardenBedPrefabs = new Dictionary<string, GameObject>();
            _gardenBeds = new List<GardenBedController>();
        }

        public void RefreshFarmingData()
        {
            SaveLoadManager saveLoadManager = _gameManager.DataManager.SaveLoadManager;
            string currentScene = _gameManager.LevelManager.CurrentScene;

            // A scene with no saved entry places no beds at all.
            if (saveLoadManager.GameWorldModel.AllScenesSaveModel.ScenesData.ContainsKey(currentScene))
            {
                var sceneData = saveLoadManager.GameWorldModel.AllScenesSaveModel.ScenesData[currentScene];
                foreach (var gardenBed in sceneData.GardenBeds)
                {
                    GardenBedController gardenBedController = PlaceGardenBed(gardenBed.Position, gardenBed.Rotation, gardenBed.BaseItemName);
                    // Init has to come before SetInventoryList: Init configures and initializes
                    // MainInventory, and SetInventoryList then replaces it with the saved one.
                    // AddPlantByName also relies on the list and GameManager that Init sets.
                    gardenBedController.Init(_gameManager);
                    var itemInventory = gardenBedController.GetComponent<IInventoryThing>();

                    // If either is missing, the bed keeps the empty one-slot inventory created by
                    // Init.
                    if (gardenBed.InventoryList != null && itemInventory != null)
                    {
                        List<InventoryBase> inventoryBaseList = new List<InventoryBase>();
                        foreach (var inventoryBaseSaveModel in gardenBed.InventoryList.InventoryList)
                        {
                            inventoryBaseList.Add(inventoryBaseSaveModel.BuildInventoryBase());
                        }
                        itemInventory.SetInventoryList(inventoryBaseList);
                    }

                    // An empty name means an empty bed, matching GetModel, which writes
                    // string.Empty when nothing grows.
                    if (!string.IsNullOrEmpty(gardenBed.CurrentPlant))
                    {
                        // The saved start time is passed so growth continues from the original
                        // planting instead of restarting.
                        gardenBedController.AddPlantByName(gardenBed.CurrentPlant, gardenBed.StartTime);
                    }
                    gardenBedController.BaseItemName = gardenBed.BaseItemName;
                    _gardenBeds.Add(gardenBedController);
                }
            }
        }
        public void ItemPlaced(ItemBase item, GameObject go)
        {
            var controller = go.GetComponent<GardenBedController>();
            controller.Init(_gameManager);
            // The item's first name is stored as the bed's base name, which is what a save records
            // and what PlaceGardenBed later looks up.
            controller.BaseItemName = item.Names[0];
            _gardenBeds.Add(controller);

            var worldObject = go.GetComponent<IBaseInteractive>();
            if (worldObject != null)
            {
                // Only this placement path adds the bed to the ground item pool; beds restored by
                // RefreshFarmingData are not added here.
                Models.MultiplayerWorld.WorldObjectsPool.AddGroundPlacedItem(worldObject, -1);
            }
        }

        public GardenBedController PlaceGardenBed(Vector3 position, Vector3 rotation, string gardenBedPrefabName)
        {
            GameObject gardenBedPrefab = GetGardenBedByName(gardenBedPrefabName);
            // Expects the name to resolve to a prefab; GetGardenBedByName returns null when
            // loading fails.
            GameObject go = Instantiate(gardenBedPrefab);
            go.transform.position = position;
            // Rotation is applied as local Euler angles, the same form GetModel saves.
            go.transform.localEulerAngles = rotation;
            return go.GetComponent<GardenBedController>();
        }

        public void RemoveGardenBed(GardenBedController gardenBed)
        {
            // A bed that is not in the list is ignored.
            if (_gardenBeds.Contains(gardenBed))
            {
                _gardenBeds.Remove(gardenBed);
            }
        }

        public GameObject GetPlantByName(string plantName)
        {
            if (_plantPrefabs.ContainsKey(plantName))
            {
                return _plantPrefabs[plantName];
            }

            // Only successful loads are cached, so a missing prefab is looked up again on every
            // call and null is returned each time.
            GameObject plant = GameResourcesManager.LoadPrefabFromReference(plantName);
            if (plant != null)
            {
                _plantPrefabs[plantName] = plant;
                return plant;
            }

            return null;
        }

        public GameObject GetGardenBedByName(string gardenBedName)
        {
            if (_gardenBedPrefabs.ContainsKey(gardenBedName))
            {
                return _gardenBedPrefabs[gardenBedName];
            }

            // The bed name is resolved as an item, and that item's Prefab field is the reference
            // actually loaded.
            ItemFarming gardenBed = FactoryManager.ItemBasePool.GetItem(gardenBedName) as ItemFarming;
            GameObject gardenBedObject = GameResourcesManager.LoadPrefabFromReference(gardenBed.Prefab);

            if (gardenBedObject != null)
            {
                _gardenBedPrefabs[gardenBedName] = gardenBedObject;
                return gardenBedObject;
            }

            return null;
        }

        public List<Models.SaveModels.GardenBedSaveModel> GetItemsToSerialize()
        {
            List<Models.SaveModels.GardenBedSaveModel> result = new List<Models.SaveModels.GardenBedSaveModel>();

            foreach (var gardenBed in _gardenBeds)
            {
                // Skips beds destroyed since they were added.
                if (gardenBed == null)
                {
                    continue;
                }
                result.Add(gardenBed.GetModel());
            }

            return result;
        }
    }
}
