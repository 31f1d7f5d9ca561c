/*
 * Runs the new game, load, travel and save flows around asynchronous scene loads. Init must run
 * first: it subscribes to OnSceneLoadComplete and fills CurrentSaveString, either from a test
 * reference in debug mode or by decompressing and then decrypting the user's SaveData.
 * StartNewGame, LoadGame and TravelToScene set _state and the target scene and start a load. When
 * the load completes, OnSceneLoadComplete uses _state to either build a fresh world or apply
 * GameWorldModel. Saving runs the other way: UpdateWorldModel copies the player and the current
 * scene into GameWorldModel, and SaveLocalProgress serializes, encrypts and compresses it into
 * User.SaveData and marks the user dirty.
 */
using System;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.Network;
using Assets.Scripts.UI;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Controllers
{
    public class SaveLoadManager : MonoBehaviour
    {
        /// <summary>
        /// Null until CreateWorldModel runs. While it is null, SaveLocalProgress falls back to
        /// CurrentSaveString and GetIngameDays returns 0.
        /// </summary>
        [HideInInspector]
        public SaveModel GameWorldModel;

        private GameManager _gameManager;
        /// <summary>
        /// Read only by OnSceneLoadComplete to choose which setup branch runs after a load.
        /// </summary>
        private LoadManagerState _state =  LoadManagerState.CreatingNewGame;

        private bool _showIntroScene = false;
        public static int SaveVersion = 2;

        public DateTime GameStartTime { get; set; }
        /// <summary>
        /// The decrypted save text. An empty value means there is no save, and LoadGame then starts
        /// a new game.
        /// </summary>
        private string CurrentSaveString { get; set; }

        /// <summary>
        /// Scene build indices. OnSceneLoadComplete ignores 0, 1 and 2, so only later scenes such
        /// as 3 trigger world setup.
        /// </summary>
        public const int SCENE_CORE = 0;
        public const int SCENE_MAIN_MENU = 1;
        public const int SCENE_INTRO = 2;
        public const int SCENE_MAIN_ISLAND = 3;

        /// <summary>
        /// Each call adds another subscription, so calling it twice would run OnSceneLoadComplete
        /// twice per load.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _gameManager.OnSceneLoadComplete += OnSceneLoadComplete;

            if (_gameManager.ReferencesManager._savedGameDebug)
            {
                string base64 = _gameManager.ReferencesManager.GetReference(ReferencesNames.SaveGameTest);
                CurrentSaveString = AES.Decrypt(base64, "<SAVE_ENCRYPTION_KEY>");
            }
            else
            {
                if (!String.IsNullOrEmpty(_gameManager.NetworkService.User.SaveData))
                {
                    // Decompressing and then decrypting undoes SaveLocalProgress, which encrypts
                    // and then compresses.
                    var unziped = StringCompression.Decompress(_gameManager.NetworkService.User.SaveData);
                    CurrentSaveString = AES.Decrypt(unziped, "<SAVE_ENCRYPTION_KEY>");
                }
                else
                {
                    CurrentSaveString = string.Empty;
                }
            }
        }

        public void StartIntro()
        {
            _gameManager.DisplayManager.LoaderScreen.Show();
            StartNewGame();
        }

        /// <summary>
        /// The target is always "MainIsland". This method does not show the loader itself;
        /// StartIntro and CameraFadeControl.StartNewGame show it before calling here.
        /// </summary>
        public void StartNewGame()
        {
            _state = LoadManagerState.CreatingNewGame;
            _gameManager.LevelManager.CurrentScene = "MainIsland";
            GameStartTime = DateTime.Now;
            LoadCurrentScene();
        }

        public void LoadGame()
        {
            if (!String.IsNullOrEmpty(CurrentSaveString))
            {
                // The model must be built before its PlayerSaveModel.CurrentScene is read two
                // lines below.
                CreateWorldModel(CurrentSaveString);
                _state = LoadManagerState.LoadingGame;
                _gameManager.DisplayManager.LoaderScreen.Show();
                _gameManager.LevelManager.CurrentScene = GameWorldModel.PlayerSaveModel.CurrentScene;
                LoadCurrentScene();
                GameStartTime = DateTime.Now;
            }
            else
            {
                StartNewGame();
            }
        }

        public void TravelToScene(string sceneName)
        {
            // The outgoing scene is captured before CurrentScene changes, so its data is filed
            // under its own name. Reversing these lines would store the old scene's data under the
            // new name.
            UpdateWorldModel();
            _gameManager.LevelManager.CurrentScene = sceneName;
            _state = LoadManagerState.Travel;
            LoadCurrentScene();
        }

        private void OnSceneLoadComplete(int loadedScene)
        {
            var levelResourcesNotLoaded = _gameManager.CurrentGameState != GameState.LevelResourcesLoaded;
            // Setup runs only for a gameplay scene whose level resources have finished loading.
            // Core, menu and intro loads, and loads that finish early, return here.
            if (loadedScene == SCENE_CORE || loadedScene == SCENE_MAIN_MENU || loadedScene == SCENE_INTRO || levelResourcesNotLoaded)
            {
                return;
            }

            switch (_state)
            {
                case LoadManagerState.CreatingNewGame:
                    {
                        Debug.LogWarning("CreatingNewGame");
                        CreateClearScene();
                        PlacePlayer();
                        SetPlayerInitialData();

                        // A blank SaveModel is created and then filled at once from the newly
                        // placed player and the default level.
                        CreateWorldModel(string.Empty);
                        UpdateWorldModel();
                        ShowTutorial();
                    }
                    break;
                case LoadManagerState.LoadingGame:
                    {
                        Debug.LogWarning("LoadingGame");
                        PlacePlayer();
                        // Depends on the GameWorldModel that LoadGame built. InitSettings runs
                        // twice on this path: once in SavedGameLoaded and once after the switch.
                        ApplyWorldModel();
                        SavedGameLoaded();
                    }
                    break;
                case LoadManagerState.Travel:
                    {
                        Debug.LogWarning("Travel");
                        PlacePlayer();
                        ApplyWorldModel();
                    }
                    break;
            }

            // These run after every branch, so test items are added again after each travel.
            InitSettings();
            CheckTestManager();
        }

        private void ShowTutorial()
        {
            var controller = _gameManager.DisplayManager.ShowView("TutorialHUDPanel");
            controller.Init(_gameManager);
            controller.Show();
        }

        private void PlacePlayer()
        {
        }

        /// <summary>
        /// A new player starts with one "hook" item, the default skills, no time played and airdrop
        /// day 0.
        /// </summary>
        private void SetPlayerInitialData()
        {
            var player = _gameManager.LevelManager.Player;
            player.StartGameTime = DateTime.Now;
            player.TotalSecondsPlayed = 0;

            player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("hook", 1));
            player.PlayerStatsManager.LoadDefaultSkillsData();
            player.LastAirDropDay = 0;
        }

        /// <summary>
        /// A null or empty json gives a blank model; any other text is parsed by SaveModel.
        /// </summary>
        private void CreateWorldModel(string json = "")
        {
            if (String.IsNullOrEmpty(json))
            {
                GameWorldModel = new SaveModel();
            }
            else
            {
                GameWorldModel = new SaveModel(json);
            }
        }

        private void UpdateWorldModel()
        {
            // GameWorldModel must already exist, because it is dereferenced without a check.
            var player = _gameManager.LevelManager.Player;
            GameWorldModel.PlayerSaveModel = player.GetModel();
            if (GameWorldModel.AllScenesSaveModel == null)
            {
                GameWorldModel.AllScenesSaveModel = new AllScenesSaveModel();
            }
            GameWorldModel.AllScenesSaveModel.ScenesData[_gameManager.LevelManager.CurrentScene] = _gameManager.LevelManager.GetModel();
            // Storing the scene name lets a later LoadGame reopen the scene the player was in.
            GameWorldModel.PlayerSaveModel.CurrentScene = _gameManager.LevelManager.CurrentScene;
        }

        private void ApplyWorldModel()
        {
            var player = _gameManager.LevelManager.Player;

            // The player is restored before the level.
            player.RestoreDataFromSaveModel(GameWorldModel.PlayerSaveModel);
            _gameManager.LevelManager.RestoreFromModel(GameWorldModel);
        }

        private void LoadCurrentScene()
        {
            Debug.LogWarning("Load Scene " + _gameManager.LevelManager.CurrentScene);
            _gameManager.LoadLevelOnAsync(_gameManager.LevelManager.CurrentScene);
        }

        private void CreateClearScene()
        {
            _gameManager.LevelManager.SetDefaultSceneSettings();
            
            _gameManager.CurrentGameState = GameState.LevelInitialized;
        }

        private void SavedGameLoaded()
        {
            _gameManager.LevelManager.CurrentScene = GameWorldModel.PlayerSaveModel.CurrentScene;
            InitSettings();

            _gameManager.CurrentGameState = GameState.LevelInitialized;
        }

        /// <summary>
        /// SaveGame has already written User.SaveData. The scene name is then changed and saved
        /// again, so the stored save points at sceneName. The synchronous Single-mode load replaces
        /// all open scenes and bypasses LoadLevelOnAsync.
        /// </summary>
        public void LoadProgressOnScene(string sceneName)
        {
            SaveGame();

            GameWorldModel.PlayerSaveModel.CurrentScene = sceneName;
            SaveLocalProgress();
            SceneManager.LoadScene(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// Returns the decrypted text or an empty string. Unlike Init, it does not decompress.
        /// </summary>
        private string GetProgressFromServer()
        {
            var saveData = _gameManager.NetworkService.LoadSavedGame();
            if (!String.IsNullOrEmpty(saveData))
            {
                var decrypt = AES.Decrypt(saveData, "<SAVE_ENCRYPTION_KEY>");
                Debug.Log("GetProgressFromServer()" + decrypt);
                return decrypt;
            }
            Debug.Log("GetProgressFromServer()is EMPTY");
            return String.Empty;
        }

        public void SaveGame(bool onBed = false)
        {
            // The model is refreshed before it is serialized, so the saved copy matches the
            // current player and scene.
            UpdateWorldModel();
            SaveLocalProgress();

            _gameManager.DataManager.SocialManager.AchievementsController.SaveLocalAchievements();
            _gameManager.DataManager.SocialManager.RatingsController.SaveLocalRatings();
        }

        private void SaveLocalProgress()
        {
            // When the model is null, an existing CurrentSaveString is stored again. When both are
            // empty, an empty string is encrypted. Both branches log the full save text.
            if (GameWorldModel != null)
            {
                var json = GameWorldModel.GetSerializedJson();
                CurrentSaveString = json.ToString();
                Debug.Log("SaveLocalProgress from GameWorldModel: " + CurrentSaveString);
            }
            else if (!String.IsNullOrEmpty(CurrentSaveString))
            {
                Debug.Log("SaveLocalProgress from CurrentSaveString: " + CurrentSaveString);
            }

            _gameManager.NetworkService.User.SaveData = StringCompression.Compress(AES.Encrypt(CurrentSaveString, "<SAVE_ENCRYPTION_KEY>"));
            _gameManager.NetworkService.User.IsDirty = true;
        }

        private void SaveProgressToParseServer(string currentSaveString)
        {
            Debug.Log("SaveProgressToParseServer = " + currentSaveString);
            _gameManager.NetworkService.SaveGame(currentSaveString);
        }

        private void CheckTestManager()
        {
            GameTestingManager mng = _gameManager.DataManager.GameTestingManager;
            // The configured item amounts are added only when the testing manager is enabled.
            if (mng.Enabled)
            {
                foreach (var keyValuePair in mng.ItemsToAdd)
                {
                    _gameManager.LevelManager.Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(keyValuePair.Key, keyValuePair.Value));
                }
            }
        }

        private void InitSettings()
        {
            var player = _gameManager.LevelManager.Player;
            var settings = _gameManager.DataManager.SettingsManager;

            player.MoveController.SensivityMult = settings.CurrentPreset.ControlSensivity;

            // Water quality is applied only when the loaded scene contains a
            // WaterVolumeController.
            var wc = GameObject.FindObjectOfType<World.WaterVolumeController>();
            if (wc != null)
            {
                wc.SetWaterQuality(settings.CurrentPreset.WaterQuality);
            }
        }

        public int GetIngameDays()
        {
            if (GameWorldModel != null)
            {
                // Divides the saved play time by the day cycle and rounds down, so 2500 s with a
                // 1200 s cycle gives 2. It reflects the value from the last UpdateWorldModel.
                return Mathf.FloorToInt(GameWorldModel.PlayerSaveModel.TotalSecondsPlayed /
                       _gameManager.LevelManager.WorldController.GameTimeController.GetFullCycleTime());
            }
            return 0;
        }
    }
}
