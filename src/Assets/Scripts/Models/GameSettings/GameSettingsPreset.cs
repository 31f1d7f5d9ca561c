/*
 * Holds the player's settings values. The constructor reads them from JSON, with defaults for
 * missing fields, and GetSerializedJson writes them back under the same field names so a preset
 * round-trips.
 */
using Assets.Scripts.Network.Models;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;


namespace Assets.Scripts.Models.GameSettings
{
    public class GameSettingsPreset
    {
        private static float _defaultControlSensivity = 0.5f;
        private static float _defaultSoundVolume = 0.5f;
        private static int _defaultGraphicsQuality = 1;
        private static int _defaultWaterQuality = 0;

        public float ControlSensivity;
        public float SoundVolume;
        public int GraphicsQuality;
        /// <summary>
        /// The constructor always overwrites this initializer.
        /// </summary>
        public int WaterQuality = _defaultWaterQuality;
        public string CurrentLanguage;

        public GameSettingsPreset(JSONObject presetJson, string language = "")
        {
            // Defaults when a field is missing: sensitivity 0.5, volume 0.5, graphics quality 1
            // and water quality 0.
            ControlSensivity = presetJson.GetFloatField("ControlSensivity", _defaultControlSensivity);
            SoundVolume = presetJson.GetFloatField("SoundVolume", _defaultSoundVolume);
            GraphicsQuality = presetJson.GetIntField("GraphicsQuality", _defaultGraphicsQuality);
            WaterQuality = presetJson.GetIntField("WaterQuality", _defaultWaterQuality);
            // A non-empty language argument takes precedence over the saved value. If neither is
            // present, the language is English.
            CurrentLanguage = !string.IsNullOrEmpty(language) ? language
                : presetJson.GetStringField("CurrentLanguage", "English");
        }

        public JSONObject GetSerializedJson()
        {
            JSONObject json = new JSONObject();
            json.AddField("ControlSensivity", ControlSensivity);
            json.AddField("SoundVolume", SoundVolume);
            json.AddField("GraphicsQuality", GraphicsQuality);
            json.AddField("WaterQuality", WaterQuality);
            json.AddField("CurrentLanguage", CurrentLanguage);
            return json;
        }
    }
}
