/*
 * Ratings panel that only closes itself on Exit.
 */
using UnityEngine;
using Assets.Scripts.Controllers;
using System.Collections.Generic;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiRatingsPanel : UiMenuPanel {
        public GameObject ExitButton;

        GameManager _gameManager;

        /// <summary>
        /// Skips the base Init, so any "GameManager" parameter is ignored; the manager comes from
        /// the scene object named GameManager.
        /// </summary>
        public override void Init(Dictionary<string, object> param = null) {
            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

            UIEventListener.Get(ExitButton).onClick = ExitButtonClicked;
        }

        void ExitButtonClicked(GameObject go) {
            Hide();
        }

    }
}
