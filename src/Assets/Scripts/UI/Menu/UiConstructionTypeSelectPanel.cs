/*
 * Lets the player switch the construction tool between seven building types and shows which one is
 * active. Init reads the equipped construction controller's current type so the highlight matches
 * it. Every mode button shares ChangeModeButtonClicked, which works out the type from the clicked
 * object, passes it to the controller and calls RefreshIcons. RefreshIcons tints the active button
 * green and then updates the selected item info, which reads the new item from the same
 * controller.
 */
using UnityEngine;
using Assets.Scripts.Models.PlayerItems.ItemControllers;

namespace Assets.Scripts.UI.Menu {
    public class UiConstructionTypeSelectPanel : UIView {

        public GameObject CloseWindowButton;

        public UiConstructionSelectedInfo SelectedInfo;

        public ButtonController ItemCatcherModeButton;
        public ButtonController FoundationModeButton;
        public ButtonController WallModeButton;
        public ButtonController WallWindowModeButton;
        public ButtonController StairsModeButton;
        public ButtonController PillarModeButton;
        public ButtonController FloorModeButton;

        ConstructionItemController _constructionController;
        /// <summary>
        /// Local copy of the tool's type; it changes only through Init and this panel's buttons.
        /// </summary>
        CurrentConstructionType _selectedType;

        public override void Init(Controllers.GameManager gameManager) {
            base.Init(gameManager);

            Hideable = true;

            // SelectedInfo needs the manager before RefreshIcons calls UpdateCurrentItem at the
            // end of Init.
            SelectedInfo.Initialize(gameManager);

            UIEventListener.Get(ItemCatcherModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(FoundationModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(WallModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(WallWindowModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(StairsModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(PillarModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(FloorModeButton.gameObject).onClick += ChangeModeButtonClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            // The equipped item controller must be a ConstructionItemController, or the next call
            // is made on null.
            _constructionController = GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as ConstructionItemController;

            _selectedType = _constructionController.GetCurrentConstructionType();

            RefreshIcons();
        }

        void ChangeModeButtonClicked(GameObject go) {
            // Fetched again on each click, so the type goes to whatever controller is equipped now
            // rather than the one cached in Init.
            ConstructionItemController constructionController = GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as ConstructionItemController;
            // Identifies the clicked button by its GameObject; an unknown object leaves the
            // previous type, which is then set again.
            if(go == ItemCatcherModeButton.gameObject) {
                _selectedType = CurrentConstructionType.ItemCatcher;
            }
            if(go == FoundationModeButton.gameObject) {
                _selectedType = CurrentConstructionType.Foundation;
            }
            if(go == WallModeButton.gameObject) {
                _selectedType = CurrentConstructionType.Wall;
            }
            if(go == WallWindowModeButton.gameObject) {
                _selectedType = CurrentConstructionType.WallWindow;
            }
            if(go == StairsModeButton.gameObject) {
                _selectedType = CurrentConstructionType.Stairs;
            }
            if(go == PillarModeButton.gameObject) {
                _selectedType = CurrentConstructionType.Pillar;
            }
            if(go == FloorModeButton.gameObject) {
                _selectedType = CurrentConstructionType.Floor;
            }
            // The controller is updated before RefreshIcons, because SelectedInfo reads the
            // current item from it.
            constructionController.SetCurrentConstructionType(_selectedType);
            RefreshIcons();
        }

        void RefreshIcons() {
            // Clear selection
            ItemCatcherModeButton.IconSprite.color = Color.white;
            FoundationModeButton.IconSprite.color = Color.white;
            WallModeButton.IconSprite.color = Color.white;
            WallWindowModeButton.IconSprite.color = Color.white;
            StairsModeButton.IconSprite.color = Color.white;
            PillarModeButton.IconSprite.color = Color.white;
            FloorModeButton.IconSprite.color = Color.white;

            if(_selectedType == CurrentConstructionType.Floor) {
                FloorModeButton.IconSprite.color = Color.green;
            }
            if(_selectedType == CurrentConstructionType.Stairs) {
                StairsModeButton.IconSprite.color = Color.green;
            }
            if(_selectedType == CurrentConstructionType.Wall) {
                WallModeButton.IconSprite.color = Color.green;
            }
            if(_selectedType == CurrentConstructionType.WallWindow) {
                WallWindowModeButton.IconSprite.color = Color.green;
            }
            if(_selectedType == CurrentConstructionType.Pillar) {
                PillarModeButton.IconSprite.color = Color.green;
            }
            if(_selectedType == CurrentConstructionType.Foundation) {
                FoundationModeButton.IconSprite.color = Color.green;
            }
            if(_selectedType == CurrentConstructionType.ItemCatcher) {
                ItemCatcherModeButton.IconSprite.color = Color.green;
            }
            SelectedInfo.UpdateCurrentItem();
        }

        void OnCloseClicked(GameObject go) {
            Hide();
        }
    }
}
