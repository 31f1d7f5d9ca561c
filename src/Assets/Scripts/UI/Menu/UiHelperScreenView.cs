/*
 * Builds an in-game help browser with three levels: the category list, the items of the chosen
 * category, and a help screen loaded for the chosen item. Init may lock player movement and fills
 * a fixed catalogue of localization keys. It then spawns one button per category plus a pool of
 * item buttons sized to the largest category, and shows the category list. _screenState records
 * which level is on screen so the back button can step up one level. Closing restores movement
 * only if this view locked it.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class UiHelperScreenView : UIView {
        public GameObject CloseWindowButton;
        public GameObject BackButton;
        public GameObject ContentPlacer;
        public UIGrid CategoryButtonsGrid;
        public UIGrid CategoryItemsGrid;
        public GameObject ButtonPrefab;
        
        /// <summary>
        /// Holds the category localization keys; a key's position is the index used by
        /// _categoryItems and _selectedCategory.
        /// </summary>
        List<string> _categoryList;
        /// <summary>
        /// Holds the item keys of each category, indexed like _categoryList. Each key is both the
        /// label's localization key and the resource name of the help screen to load.
        /// </summary>
        List<List<string>> _categoryItems;
        /// <summary>
        /// A reusable pool of item buttons, one per slot of the largest category, relabelled each
        /// time a category is shown.
        /// </summary>
        List<ButtonController> _itemsButtons;
        int _selectedCategory;
        HelpScreenState _screenState;
        GameObject _spawnedHelpScreen;
        /// <summary>
        /// True only when Init itself locked player movement, so closing never releases a lock that
        /// was set elsewhere.
        /// </summary>
        bool _playerLock;

        #region IUiView

        public override void Init(Controllers.GameManager gameManager) {
            base.Init(gameManager);
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(BackButton).onClick += BackButtonClicked;

            if (!gameManager.LevelManager.Player.MoveController.Locked) {
                GameManager.LevelManager.Player.MoveController.Locked = true;
                _playerLock = true;
            }
            _selectedCategory = 0;
            
            InitializeResources();
            SpawnButtons();
            ShowCategories();
        }

        #endregion
        
        private void InitializeResources() {
            _categoryList = new List<string> {
                "help_cat-resource_mining",
                "help_cat-hunt",
                "help_cat-resource_conversion",
                "help_cat-building",
                "help_cat-interaction_with_objects",
                "help_cat-car",
                "help_cat-weapon"
            };

            _categoryItems = new List<List<string>>();

            AddItem("help_resource_mining-stone", 0);
            AddItem("help_resource_mining-wood", 0);
            AddItem("help_resource_mining-meat", 0);
            AddItem("help_resource_mining-cloth", 0);
            AddItem("help_resource_mining-ore", 0);
            AddItem("help_resource_mining-water", 0);
            
            AddItem("help_hunt-common", 1);
            AddItem("help_hunt-paw_button", 1);

            AddItem("help_resource_conversion-campfire", 2);
            AddItem("help_resource_conversion-furnace", 2);
            AddItem("help_resource_conversion-well", 2);
            
            AddItem("help_building-foundation", 3);
            AddItem("help_building-walls", 3);
            AddItem("help_building-floor", 3);
            AddItem("help_building-destroy_elements", 3);

            AddItem("help_interaction-common", 4);                    
            AddItem("help_interaction-interior", 4);

            AddItem("help_car-common", 5);
            AddItem("help_car-gasoline", 5);
            AddItem("help_car-parts", 5);

            AddItem("help_weapons-knife",6);
            AddItem("help_weapons-ax", 6);
            AddItem("help_weapons-crowbar", 6);
            AddItem("help_weapons-bow", 6);
            AddItem("help_weapons-pistol", 6);         
            AddItem("help_weapons-rifle", 6);
            
            
        }

        private void AddItem(string itemName, int listInd) {
            // Adds at most one new list per call, so indexes must be introduced in ascending order
            // without gaps. Adding to index 1 while only index 0 exists works, but jumping from 0
            // straight to 2 would index past the end.
            if (_categoryItems.Count < listInd + 1) {
                _categoryItems.Add(new List<string>());
            }
            _categoryItems[listInd].Add(itemName);
        }

        private void SpawnButtons() {
            foreach (var category in _categoryList) {
                var newButton = NGUITools.AddChild(CategoryButtonsGrid.gameObject, ButtonPrefab);
                var contr = newButton.GetComponent<ButtonController>();
                contr.ButtonMessage = category;
                contr.Label.text = Localization.Get(category);
                UIEventListener.Get(newButton).onClick += OnCategoryClicked;
            }

            // Sizes the item-button pool to the largest category; with the catalogue above that is
            // 6, reached by categories 0 and 6.
            int maxItemsCount = 0;
            _itemsButtons = new List<ButtonController>();
            foreach (var catList in _categoryItems) {
                if (catList.Count > maxItemsCount) {
                    maxItemsCount = catList.Count;
                }
            }
            for (int i = 0; i < maxItemsCount; i++) {
                var newButton = NGUITools.AddChild(CategoryItemsGrid.gameObject, ButtonPrefab);
                var cont = newButton.GetComponent<ButtonController>();
                // Left blank here; ShowCategoryItems fills in the message and label each time a
                // category opens.
                cont.ButtonMessage = "";
                _itemsButtons.Add(cont);
                UIEventListener.Get(newButton).onClick += OnItemClicked;
            }
        }
        
        private void OnCategoryClicked(GameObject go) {
            var btnMessage = go.GetComponent<ButtonController>().ButtonMessage;
            CategoryButtonsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.Items;


            // Maps the clicked button's key back to its category index, which ShowCategoryItems
            // and the back button reuse.
            var catInd = _categoryList.IndexOf(btnMessage);
            _selectedCategory = catInd;
            ShowCategoryItems(_selectedCategory);
            BackButton.gameObject.SetActive(true);
        }

        private void ShowCategories() {
            _screenState = HelpScreenState.Categories;
            
            CategoryItemsGrid.gameObject.SetActive(false);
            CategoryButtonsGrid.gameObject.SetActive(true);
            CategoryButtonsGrid.Reposition();
            BackButton.SetActive(false);
        }

        private void ShowCategoryItems(int catIndex) {

            CategoryItemsGrid.gameObject.SetActive(true);
            var itemsList = _categoryItems[catIndex];
            // Fills the first itemsList.Count pooled buttons and hides the rest. For the hunt
            // category, with 2 items, buttons 0 and 1 are filled and buttons 2 to 5 are hidden.
            for (int i = 0; i < _itemsButtons.Count; i++) {
                if (i < itemsList.Count) {
                    _itemsButtons[i].gameObject.SetActive(true);
                    _itemsButtons[i].ButtonMessage = itemsList[i];
                    _itemsButtons[i].Label.text = Localization.Get(itemsList[i]);
                }
                else {
                    _itemsButtons[i].gameObject.SetActive(false);
                }
            }
            
            CategoryItemsGrid.Reposition();
        }

        private void OnItemClicked(GameObject go) {
            var screenName = go.GetComponent<ButtonController>().ButtonMessage;
            // The item key names the prefab to instantiate under ContentPlacer, and the instance
            // is kept so Back can destroy it.
            _spawnedHelpScreen =  GameResourcesManager.AddChildFromReference(ContentPlacer, screenName);
            CategoryItemsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.SelectedItem;
        }

        private void BackButtonClicked(GameObject go) {
            // Steps back one level, from a help screen to the item list or from the item list to
            // the categories. In the category state it does nothing.
            if (_screenState == HelpScreenState.SelectedItem) {
                if (_spawnedHelpScreen != null)
                    Destroy(_spawnedHelpScreen);
                _screenState = HelpScreenState.Items;
                ShowCategoryItems(_selectedCategory);

            }
            else if (_screenState == HelpScreenState.Items) {
                BackButton.gameObject.SetActive(false);
                ShowCategories();
            }
        }

        private void CloseWindow(GameObject go) {
            if(_playerLock)
                GameManager.LevelManager.Player.MoveController.Locked = false;
            // Destroys the whole view instead of hiding it, so a later visit needs a new instance
            // and a new Init.
            Destroy(gameObject);
        }
    }
}
