/*
 * Owns the current settings preset, which is loaded from the network service. It can send that
 * preset back, cycle through supported languages and map the device language to one of them.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;


namespace Assets.Scripts.Models.GameSettings
{
    public class SettingsManager
    {
        private GameManager _gameManager;
        /// <summary>
        /// Sets the cycling order for SetNextLanguage. The same names are produced by
        /// GetSystemLanguage.
        /// </summary>
        private List<string> _languageKeyList = new List<string>()
            {"English", "Russian", "Italian", "German", "French", "Spanish", "Portuguese", "Turkish", "Polish"};


        public GameSettingsPreset CurrentPreset { get; set; }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            // Initialize must run before any other member, because CurrentPreset stays null until
            // then.
            CurrentPreset = new GameSettingsPreset(_gameManager.NetworkService.GetSettings());
        }

        public void SendSettings()
        {
            JSONObject serializedJson = CurrentPreset.GetSerializedJson();
            _gameManager.NetworkService.SendSettings(serializedJson);
            // Caches the sent JSON on the user and sets IsDirty.
            _gameManager.NetworkService.User.Settings = serializedJson;
            _gameManager.NetworkService.User.IsDirty = true;
        }

        private JSONObject GetOptimalSettings()
        {
            JSONObject defaultJson =
                Controllers.ModelsManager.ModelsData.GameSettingsPresets["ios_default"].GetSerializedJson();
            return defaultJson;
        }

        public string GetCurrentLanguage()
        {
            return CurrentPreset.CurrentLanguage;
        }

        public string SetNextLanguage()
        {
            // An unknown language gives -1, so the increment selects index 0, English.
            int index = _languageKeyList.IndexOf(CurrentPreset.CurrentLanguage);
            index++;

            // Wraps around after the last entry. Example: Polish at index 8 becomes 9, which
            // resets to 0, English.
            if (index >= _languageKeyList.Count)
            {
                index = 0;
            }

            CurrentPreset.CurrentLanguage = _languageKeyList[index];
            // Changes the active localization immediately. The new language is not sent to the
            // server here.
            Localization.language = CurrentPreset.CurrentLanguage;

            return CurrentPreset.CurrentLanguage;
        }

        /// <summary>
        /// Maps nine supported device languages to their names. Every other language falls back to
        /// English.
        /// </summary>
        public static string GetSystemLanguage()
        {
            string result = "English";

            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                result = "Russian";
            }
            else if (Application.systemLanguage == SystemLanguage.English)
            {
                result = "English";
            }
            else if (Application.systemLanguage == SystemLanguage.Italian)
            {
                result = "Italian";
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                result = "German";
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                result = "French";
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                result = "Spanish";
            }
            else if (Application.systemLanguage == SystemLanguage.Portuguese)
            {
                result = "Portuguese";
            }
            else if (Application.systemLanguage == SystemLanguage.Polish)
            {
                result = "Polish";
            }
            else if (Application.systemLanguage == SystemLanguage.Turkish)
            {
                result = "Turkish";
            }
            else
            {
                result = "English";
            }

            return result;
            
        }
    }
}
