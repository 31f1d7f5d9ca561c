/*
 * Builds the options screen from four cloned slider widgets for video quality, sound volume,
 * control sensitivity and water quality. It loads their positions from the current settings preset
 * and writes them back on save. Init needs a "GameManager" entry in its parameters, since both the
 * sound listener and InitSettings use the inherited field. Sound volume is applied live while
 * dragging; the other values are applied or stored only when Save and Close is pressed, which also
 * reopens the main menu.
 */
using UnityEngine;
using Assets.Scripts.Controllers;
using System.Collections.Generic;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiOptionsPanel : UiMenuPanel {
        public UIGrid CommonGrid;

        public UiMenuButton SaveAndCloseButton;

        UiMenuSlider _videoQuality;
        UiMenuSlider _soundVolume;
        UiMenuSlider _controlSensivity;
        UiMenuSlider _waterQuality;

        int _videoQualityValue;
        float _soundVolumeValue;
        float _controlSensivityValue;
        int _waterQualityValue;

        public override void Init(Dictionary<string, object> param = null) {
            base.Init(param);

            UIEventListener.Get(SaveAndCloseButton.gameObject).onClick = SaveAndCloseButtonClicked;

            //Set widgets
            //List of Common settings
            _videoQuality = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            // With N quality levels the slider spans levels 0 to N-2 in N-1 equal steps, so each
            // step is one level: with six levels, positions 0, 0.25, ..., 1 map to levels 0 to 4.
            _videoQuality.MaxLevel = QualitySettings.names.Length-2;
            _videoQuality.ScrollBar.numberOfSteps = QualitySettings.names.Length-1;
            _videoQuality.Title.text = Localization.Get("video_options-quality");

            _soundVolume = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _soundVolume.Title.text = Localization.Get("audio_options-sound_volume");
            _soundVolume.OnSliderValueChange += (float soundVolume) => {
                GameManager.SoundManager.SetCommonFxVolume(soundVolume);
            };
            _controlSensivity = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            _controlSensivity.Title.text = Localization.Get("control_options-control_sensivity");

            _waterQuality = GameResourcesManager.AddChildFromReference(CommonGrid.gameObject, "SettingsScrollBar").GetComponent<UiMenuSlider>();
            // Two steps make the water slider a 0/1 switch.
            _waterQuality.MaxLevel = 1;
            _waterQuality.ScrollBar.numberOfSteps = 2;
            _waterQuality.Title.text = Localization.Get("video_options-water_quality");
            // Lays out the four newly added sliders in the grid.
            CommonGrid.repositionNow = true;

            InitSettings();
        }

        void InitSettings() {
            Assets.Scripts.Models.GameSettings.SettingsManager settings = GameManager.DataManager.SettingsManager;
            _videoQualityValue = settings.CurrentPreset.GraphicsQuality;
            // Converts the level to a slider position: level 2 of MaxLevel 4 gives 0.5.
            _videoQuality.ScrollBar.value = ((float)_videoQualityValue / (QualitySettings.names.Length-2));


            _soundVolumeValue = settings.CurrentPreset.SoundVolume;
            _soundVolume.ScrollBar.value = _soundVolumeValue;

            // The preset keeps sensitivity on a 0–4 scale and the slider on 0–1, so 2 becomes 0.5;
            // WriteSettings multiplies by 4 again.
            _controlSensivityValue = settings.CurrentPreset.ControlSensivity / 4;
            _controlSensivity.ScrollBar.value = _controlSensivityValue / 1;

            //Init common settings
            float qualitySliderPercent = _videoQuality.ScrollBar.value;
            // Reapplies the quality level derived back from the slider position.
            _videoQualityValue = (int)(qualitySliderPercent * (QualitySettings.names.Length-2));
            QualitySettings.SetQualityLevel(_videoQualityValue);


            _waterQualityValue = settings.CurrentPreset.WaterQuality;
            _waterQuality.ScrollBar.value = _waterQualityValue;
        }

        void WriteSettings() {
            //Common
            float qualitySliderPercent = _videoQuality.ScrollBar.value;
            _videoQualityValue = (int)(qualitySliderPercent * (QualitySettings.names.Length-2));
            QualitySettings.SetQualityLevel(_videoQualityValue);

            // The cast gives 0 unless the slider sits fully at 1.
            _waterQualityValue = (int)_waterQuality.ScrollBar.value;

            Assets.Scripts.Models.GameSettings.SettingsManager settings = GameManager.DataManager.SettingsManager;
            settings.CurrentPreset.GraphicsQuality = _videoQualityValue;
            settings.CurrentPreset.SoundVolume = _soundVolume.ScrollBar.value;
            settings.CurrentPreset.ControlSensivity = _controlSensivity.ScrollBar.value * 4;
            settings.CurrentPreset.WaterQuality = _waterQualityValue;
            settings.SendSettings();
        }

        void SaveAndCloseButtonClicked(GameObject go) {
            WriteSettings();
            ShowPanel("MainMenuPanel");
            Hide();
        }
    }
}
