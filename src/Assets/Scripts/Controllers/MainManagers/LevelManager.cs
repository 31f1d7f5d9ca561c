/*
 * Builds and tears down the per-level gameplay controllers and moves a level's state in and out of
 * save models. Once the GameManager reports that a level has loaded, OnStartGame initializes the
 * player, creates the controllers under a "ScriptsCarrier" child object, and starts the in-game
 * event flow. The controllers are then used by either SetDefaultSceneSettings for a new game or
 * RestoreFromModel for a saved one, and GetModel reads the same controllers back into a
 * SceneSaveModel. All of these need LoadCurrentIslandObjects to have run first, because they
 * dereference the controllers it assigns.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Loot;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class LevelManager : MonoBehaviour
    {
        public bool EnableDebug;
        private GameManager _gameManager;
        /// <summary>
        /// Parent of the per-level controller components; ClearAllSubmanagers destroys it to remove
        /// them all at once.
        /// </summary>
        private GameObject _scriptsCarrierGo;
        public PlayerViewController Player;

        /// <summary>
        /// Key into AllScenesSaveModel.ScenesData in RestoreFromModel, and the SceneName written by
        /// GetModel.
        /// </summary>
        public string CurrentScene { get; set; }

        public ConstructionManager ConstructionManager { get; private set; }

        public GroundPlacedItemsController GroundPlacedItemsController { get; private set; }

        public WorldObjectsCreator WorldObjectsCreator { get; private set; }

        public FarmingManager FarmingManager { get; private set; }

        public WorldController WorldController { get; private set; }

        public FishSpawnController FishSpawnController { get; private set; }

        public SpawnPoolController SpawnPoolController { get; private set; }

        public ItemsSpawnManager ItemsSpawnManager { get; private set; }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }    
        /// <summary>
        /// Runs the start sequence only while the game state is LevelWasLoaded and then moves it to
        /// LevelResourcesLoaded, so a second call for the same load does nothing.
        /// </summary>
        public void LevelWasLoaded()
        {
            if (_gameManager.CurrentGameState == GameState.LevelWasLoaded)
            {
                OnStartGame();
                _gameManager.CurrentGameState = GameState.LevelResourcesLoaded;
            }
        }

        /// <summary>
        /// The first five controllers are added to the carrier and given the GameManager in a fixed
        /// order, and the rest are either placed on their own child object or looked up in the
        /// scene.
        /// </summary>
        private void LoadCurrentIslandObjects()
        {
            CreateCarrierGo();
            WorldController = _scriptsCarrierGo.AddComponent<WorldController>();
            WorldController.Init(_gameManager);

            FarmingManager = _scriptsCarrierGo.AddComponent<FarmingManager>();
            FarmingManager.Init(_gameManager);

            ConstructionManager = _scriptsCarrierGo.AddComponent<ConstructionManager>();
            ConstructionManager.Init(_gameManager);

            WorldObjectsCreator = _scriptsCarrierGo.AddComponent<WorldObjectsCreator>();
            WorldObjectsCreator.Init(_gameManager);

            SpawnPoolController = _scriptsCarrierGo.AddComponent<SpawnPoolController>();
            SpawnPoolController.Initialize(_gameManager);

            // GroundPlacedItemsController gets its own child object at the origin, parented under
            // the carrier so it is destroyed along with it.
            var groundPlacedController = new GameObject
            {
                name = "GroundPlacedItemsController",
                transform =
                {
                    position = Vector3.zero,
                    rotation = Quaternion.identity
                }
            };
            GroundPlacedItemsController = groundPlacedController.AddComponent<GroundPlacedItemsController>();
            groundPlacedController.transform.parent = _scriptsCarrierGo.transform;
            GroundPlacedItemsController.Initialize();

            // FishSpawnController is taken from the scene and initialized without a null check, so
            // the scene must contain one.
            FishSpawnController = FindObjectOfType<FishSpawnController>();
            FishSpawnController.Initialize(_gameManager);

            // The sun controller and ItemsSpawnManager are optional scene objects and are
            // initialized only when present.
            var sun = FindObjectOfType<RealSunPlaceController>();
            if (sun != null)
            {
                sun.Initialize(_gameManager);
            }

            ItemsSpawnManager = FindObjectOfType<ItemsSpawnManager>();
            if (ItemsSpawnManager != null)
            {
                ItemsSpawnManager.Initialize(_gameManager);
            }
        }

        private void CreateCarrierGo()
        {
            _scriptsCarrierGo = new GameObject {name = "ScriptsCarrier"};
            _scriptsCarrierGo.transform.parent = gameObject.transform;
            _scriptsCarrierGo.transform.localPosition = Vector3.zero;
            _scriptsCarrierGo.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// The player is found and initialized before the island controllers are built, and the
        /// DroneFlying event starts only after InGameEventManager.Init.
        /// </summary>
        public void OnStartGame()
        {
            _gameManager.DataManager.Analytics.LogScreen("GameStart");
            _gameManager.SoundManager.StopMusic("exigence", 0f);
            _gameManager.DisplayManager.ClearUi();
            Player = FindObjectOfType<PlayerViewController>();
            Player.Init(_gameManager);
            _gameManager.DataManager.SocialManager.RatingsController.DeserializeRatingsToModel();
            LoadCurrentIslandObjects();

            _gameManager.InGameEventManager.Init(_gameManager);
            _gameManager.InGameEventManager.StartEvent(EventManager.InGameEvents.DroneFlying);
        }

        /// <summary>
        /// Unity's Destroy is deferred to the end of the frame, but the properties are set to null
        /// at once, so callers lose access immediately.
        /// </summary>
        public void ClearAllSubmanagers()
        {
            Destroy(_scriptsCarrierGo);
            FarmingManager = null;
            ConstructionManager = null;
            WorldObjectsCreator = null;
            GroundPlacedItemsController = null;
            WorldController = null;
            FishSpawnController = null;
        }

        /// <summary>
        /// FarmingManager, GroundPlacedItemsController and ConstructionManager must exist, so this
        /// works only between LoadCurrentIslandObjects and ClearAllSubmanagers.
        /// </summary>
        public SceneSaveModel GetModel()
        {
            var model = new SceneSaveModel
            {
                SceneName = CurrentScene,
                GardenBeds = FarmingManager.GetItemsToSerialize(),
                GroundItems = GroundPlacedItemsController.GetItemsToSerialize(),
                ConstructionObjects = ConstructionManager.GetSerializedConstructionObjects()
            };
            return model;
        }

        public void SetDefaultSceneSettings()
        {
            // The cycle time and day are set before UpdateDayData so that it recomputes from the
            // new starting values.
            WorldController.GameTimeController.SetCurrentCycleTime(_gameManager.DataManager.CommonParameters.StartGameCycleTime);
            WorldController.GameTimeController.SetCurrentGameDay(_gameManager.DataManager.CommonParameters.StartGameDay);
            WorldController.GameTimeController.UpdateDayData();
            // Pre-placed construction pieces in the scene are turned into save models and rebuilt
            // through ConstructionManager, so they are handled like saved constructions.
            var prePlaced = FindObjectOfType<PrePlacedConstructions>();
            if (prePlaced != null)
            {
                // Every pre-placed piece uses the wood_foundation item for its full hit points
                // (MaxConditionPoints) and its first name.
                var baseItem = FactoryManager.ItemBasePool.GetItem("wood_foundation");
                var objects = prePlaced.GetComponentsInChildren<ConstructionObject>();
                // If there are no ConstructionObject children, the list is empty,
                // RebuildMapConstructions receives no models, and the placeholder is still
                // destroyed.
                if (objects != null)
                {
                    List<ConstructionObjectSaveModel> models = new List<ConstructionObjectSaveModel>();
                    foreach (var obj in objects)
                    {
                        ConstructionObjectSaveModel model = new ConstructionObjectSaveModel();
                        model.Position = obj.transform.position;
                        model.Rotation = obj.transform.rotation.eulerAngles;
                        model.Hp = baseItem.MaxConditionPoints;
                        model.BaseItemName = baseItem.Names[0];
                        model.CustomObjects = new List<CustomConstructionObjectSaveModel>();
                        model.Id = obj.GenerateId();
                        models.Add(model);
                    }
                    ConstructionManager.RebuildMapConstructions(models);
                    Destroy(prePlaced.gameObject);
                }
            }


        }

        public void RestoreFromModel(SaveModel saveModel)
        {
            // The saved day and cycle time are restored, and then the real seconds since the last
            // login are added so that game time advances while offline.
            WorldController.GameTimeController.SetCurrentGameDay(saveModel.PlayerSaveModel.CurrentGameDay);
            WorldController.GameTimeController.SetCurrentCycleTime(saveModel.PlayerSaveModel.CurrentCycleTime);
            // TotalSeconds is truncated by the int cast, so 90.7 seconds adds 90.
            WorldController.GameTimeController.AddRealTimeSeconds((int) Player.TimeDiffSinceLastLogin.TotalSeconds);
            var preplaced = FindObjectOfType<PrePlacedConstructions>();
            // The scene's pre-placed pieces are always removed when restoring, because saved
            // construction data replaces them.
            if (preplaced != null)
            {
                Destroy(preplaced.gameObject);
            }
            // A scene with no saved entry keeps no constructions or ground items, but farming data
            // and loot below still update.
            if (saveModel.AllScenesSaveModel.ScenesData.ContainsKey(_gameManager.LevelManager.CurrentScene))
            {
                var model = saveModel.AllScenesSaveModel.ScenesData[_gameManager.LevelManager.CurrentScene];
                if (model.ConstructionObjects != null)
                {
                    _gameManager.LevelManager.ConstructionManager.RebuildMapConstructions(model.ConstructionObjects);
                }
                if (model.GroundItems != null)
                {
                    _gameManager.LevelManager.GroundPlacedItemsController.PlaceSavedItems(model.GroundItems, _gameManager);
                }
            }
            _gameManager.LevelManager.FarmingManager.RefreshFarmingData();
            // Loot spawns only when the scene has a LootManager, which is initialized just before
            // SpawnLoot.
            var lootController = FindObjectOfType<LootManager>();
            if (lootController != null)
            {
                lootController.Init(_gameManager);
                lootController.SpawnLoot();
            }
        }
    }
}
