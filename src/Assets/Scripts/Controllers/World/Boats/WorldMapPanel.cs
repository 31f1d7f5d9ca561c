/*
 * A map window that marks the island the player is on and, when another island is clicked, saves
 * the game and loads that island's scene. Init wires click handlers for the three island markers
 * and the close button, sets the localized labels and places the position marker. Show moves the
 * marker again each time the panel opens, because the current scene may have changed since Init. A
 * click always saves first, then checks CanTravel; on success it loads the clicked island unless
 * it is already the current scene, otherwise it opens a warning dialog. Loading shows the loader
 * screen and clears panels, submanagers and UI around the scene switch.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Boats
{
    public class WorldMapPanel : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject PlayerPositionMarker;
        public GameObject MainIsland;
        public UILabel MainIslandLabel;
        public GameObject HarborIsland;
        public UILabel HarborIslandLabel;
        public GameObject LootIsland;
        public UILabel LootIslandLabel;

        private Dictionary<ItemBase, int> _travelPrice;
        private Dictionary<ItemBase, int> _travelPriceAlt;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;

            UIEventListener.Get(MainIsland).onClick += OnIslandClicked;
            UIEventListener.Get(HarborIsland).onClick += OnIslandClicked;
            UIEventListener.Get(LootIsland).onClick += OnIslandClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            // Placing the marker here means it is right even before the first Show.
            RefreshPosition();

            MainIslandLabel.text = Localization.Get("isl-MainIsland");
            HarborIslandLabel.text = Localization.Get("isl-HarborIsland");
            LootIslandLabel.text = Localization.Get("isl-LootIsland");
        }

        public override bool Show()
        {
            RefreshPosition();
            return base.Show();
        }

        private void RefreshPosition()
        {
            // The marker copies the island's localPosition, so the marker and the islands must
            // share one parent space to line up; any other scene name leaves the marker where it
            // was.
            switch (GameManager.LevelManager.CurrentScene)
            {
                case "MainIsland":
                    PlayerPositionMarker.transform.localPosition = MainIsland.transform.localPosition;
                    break;
                case "HarborIsland":
                    PlayerPositionMarker.transform.localPosition = HarborIsland.transform.localPosition;
                    break;
                case "LootIsland":
                    PlayerPositionMarker.transform.localPosition = LootIsland.transform.localPosition;
                    break;
            }
        }

        private void OnIslandClicked(GameObject go)
        {
            // The save runs on every island click, before the travel check, even when the clicked
            // island is the current one.
            GameManager.DataManager.SaveLoadManager.SaveGame();
            if (CanTravel())
            {
                var currentScene = GetCurrentScene();
                // Clicking the island the player is already on matches no branch, so nothing loads
                // and the panel stays open.
                if (go == MainIsland && currentScene != "MainIsland")
                {
                    LoadIsland("MainIsland");
                    Hide();
                }
                else if (go == HarborIsland && currentScene != "HarborIsland")
                {
                    LoadIsland("HarborIsland");
                    Hide();
                }
                else if (go == LootIsland && currentScene != "LootIsland")
                {
                    LoadIsland("LootIsland");
                    Hide();
                }
            }
            else
            {
                // The localized template receives the value 2 for each of its three placeholders.
                string text = string.Format(Localization.Get("ui-you_need_to_have_to_travel"), 2, 2, 2);
                (UiMenuPanel.ShowPanel("WarningDialogPanel") as UiWarningDialogPanel).Init(new Dictionary<string, object> { { "localizedText", text } });
                Hide();
            }
        }

        private string GetCurrentScene()
        {
            return GameManager.LevelManager.CurrentScene;
        }

        private void LoadIsland(string islandName)
        {
            var saveLoadManager = GameManager.DataManager.SaveLoadManager;
            // The loader screen appears and panels are cleared before TravelToScene; submanagers
            // and UI are cleared only after the travel call returns.
            GameManager.DisplayManager.LoaderScreen.Show();
            UiMenuPanel.ClearAllPanels();
            saveLoadManager.TravelToScene(islandName);
            GameManager.LevelManager.ClearAllSubmanagers();
            GameManager.DisplayManager.ClearUi();
        }

        public bool CanTravel()
        {
            return true;
        }

        private void PayTravelPrice(Dictionary<ItemBase, int> price)
        {
        }

        /// <summary>
        /// Closing only hides the panel; nothing is saved and no scene changes.
        /// </summary>
        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }
    }
}
