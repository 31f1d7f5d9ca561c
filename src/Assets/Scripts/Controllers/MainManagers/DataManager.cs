/*
 * Creates and wires the game's data-side services during loading. A child DataScripts object holds
 * the component-based ones, while settings, common parameters and testing are plain objects.
 * Initialize runs them in a fixed order, sets the static RandomInt key used by LockedInt, and
 * starts collecting every error and exception Unity logs into GameErrors. ApplyMainSettings pushes
 * the current settings preset into quality and sound, and it needs SoundManager, which the loader
 * creates only later.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.GameTasks;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.Multiplayer;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class DataManager : MonoBehaviour
    {
        private GameManager _gameManager;
        private GameObject _dataScriptsGo;

        public AnalyticsSystem Analytics;
        public SaveLoadManager SaveLoadManager;
        public SocialManager SocialManager;

        public List<GameErrorData> GameErrors;

        public GameResourcesManager ResourcesManager { get; private set; }
        public SettingsManager SettingsManager { get; private set; }
        public JsonMessagesManager JsonMessagesManager { get; private set; }
        public GameQuestManager GameQuestManager { get; private set; }
        public GameTestingManager GameTestingManager { get; private set; }
        
        public PlayerCommonParameters CommonParameters { get; private set; }
        
        /// <summary>
        /// LockedInt decodes with the key that is current at read time, so stored values read back
        /// as set only while this key stays the same.
        /// </summary>
        public static int RandomInt;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            _dataScriptsGo = new GameObject("DataScripts");
            _dataScriptsGo.transform.parent = transform;
            // Integer Range excludes its upper bound, so the key lies between 4 and 101.
            RandomInt = Random.Range(4, 102);


            FactoryManager.JsonMessageFactory.Init(_gameManager);
            
            SettingsManager = new SettingsManager();
            SettingsManager.Initialize(_gameManager);

            Analytics = _dataScriptsGo.AddComponent<AnalyticsSystem>();
            Analytics.StartSession();

            CommonParameters = new PlayerCommonParameters();
            CommonParameters.Initialize(_gameManager);

            SaveLoadManager = _dataScriptsGo.AddComponent<SaveLoadManager>();
            SaveLoadManager.Init(_gameManager);

            // Found among the GameManager's existing children rather than added, so such a child
            // must already exist for Init to succeed.
            SocialManager = _gameManager.gameObject.GetComponentInChildren<SocialManager>();
            SocialManager.Init(_gameManager);

            ResourcesManager = _dataScriptsGo.AddComponent<GameResourcesManager>();
            ResourcesManager.Init(_gameManager);

            JsonMessagesManager = _dataScriptsGo.AddComponent<JsonMessagesManager>();
            JsonMessagesManager.Init(_gameManager);
            
            GameQuestManager = _dataScriptsGo.AddComponent<GameQuestManager>();
            GameQuestManager.Initialize(_gameManager);
            
            GameTestingManager = new GameTestingManager();
            GameTestingManager.Initialize(_gameManager);

            // The list is created before subscribing, so the handler never adds to null.
            GameErrors = new List<GameErrorData>();
            Application.logMessageReceived += ApplicationOnLogMessageReceived;
        }

        private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                var gameError = new GameErrorData(type, condition, stackTrace);
                GameErrors.Add(gameError);
            }
        }

        public void ApplyMainSettings()
        {
            QualitySettings.SetQualityLevel(SettingsManager.CurrentPreset.GraphicsQuality);
            _gameManager.SoundManager.SetCommonFxVolume(SettingsManager.CurrentPreset.SoundVolume);
            // Music and effects both take the preset's single SoundVolume.
            _gameManager.SoundManager.SetCommonMusicVolume(SettingsManager.CurrentPreset.SoundVolume);
        }
    }
}
