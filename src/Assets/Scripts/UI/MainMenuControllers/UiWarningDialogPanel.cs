/*
 * Shows a message with a Back button that closes the dialog; the Back handler is wired in Start,
 * not Init.
 */
using UnityEngine;
using Assets.Scripts.Controllers;
using System.Collections.Generic;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiWarningDialogPanel : UiMenuPanel {
        public UiMenuButton BackButton;

        public UILabel WarningText;

        void Start() {
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        public override void Init(Dictionary<string, object> param = null) {
            base.Init(param);

            // Set window text
            if(param != null) {
                // A "text" value is a localisation key and a "localizedText" value is shown as is.
                // Because "localizedText" is checked last, it wins when both are given.
                if(param.ContainsKey("text")) {
                    WarningText.text = Localization.Get(param["text"] as string);
                }
                if(param.ContainsKey("localizedText")) {
                    WarningText.text = param["localizedText"] as string;
                }
            }
        }

        void BackButtonClicked(GameObject go) {
            Hide();
        }
    }
}
