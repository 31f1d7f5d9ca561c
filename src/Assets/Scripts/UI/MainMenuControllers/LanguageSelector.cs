/*
 * Shows the current language and cycles it: Initialize applies the saved language to Localization
 * and the label, and each click asks the settings manager for the next one, shows it and sends the
 * settings.
 */
using UnityEngine;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class LanguageSelector : MonoBehaviour {
        public GameObject LanguageButton;
        public UILabel LanguageLabel;

        GameManager _gameManager;

        public void Initialize(GameManager gameManager) {
            _gameManager = gameManager;

            string language = _gameManager.DataManager.SettingsManager.GetCurrentLanguage();
            Localization.language = language;
            LanguageLabel.text = language;

            // Assigned with =, so calling Initialize again replaces the click handler rather than
            // adding a second one.
            UIEventListener.Get(LanguageButton).onClick = LanguageButtonClicked;
        }

        void LanguageButtonClicked(GameObject go) {
            LanguageLabel.text = _gameManager.DataManager.SettingsManager.SetNextLanguage();
            _gameManager.DataManager.SettingsManager.SendSettings();
        }
    }
}
