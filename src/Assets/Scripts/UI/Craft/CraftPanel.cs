/*
 * Builds and filters the craft recipe list. Init reads the player's default blueprints, creates
 * one slot per item under the grid, selects the first category button and initializes the
 * description view. Items learned later are added one at a time or restored in bulk from a save
 * model. Selecting a category shows only the slots in that category, and clicking a slot
 * highlights it and passes the item to the description view. The panel also derives craft price
 * and time coefficients from the player's stats.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftPanel : MonoBehaviour
    {
        public CraftDescriptionView CraftDescriptionView;

        public UIScrollView ScrollView;
        public UIGrid Grid;

        public GameObject CraftCategoryButtonsRoot;

        public Color CategoryActiveColor;
        public Color CategoryInactiveColor;

        /// <summary>
        /// Filled by InitButtons from the category buttons under CraftCategoryButtonsRoot. The
        /// first entry is the default category, so at least one button must exist.
        /// </summary>
        private List<CraftCategoryController> _buttonsList = new List<CraftCategoryController>();
        private PlayerViewController _playerVC;
        private CraftCategory _currentCategory;

        private GameManager _gameManager;

        /// <summary>
        /// Holds every item shown, both default and learned. _itemSlots maps each item to its slot.
        /// </summary>
        private List<ItemBase> _items = new List<ItemBase>();

        private Dictionary<ItemBase, CraftSlotController> _itemSlots = new Dictionary<ItemBase, CraftSlotController>();

        /// <summary>
        /// Holds only the items learned during play, which is the subset written to and read from
        /// the save model.
        /// </summary>
        public List<ItemBase> LearnedItemsOnly = new List<ItemBase>();

        public float CraftTimeCoeff { get; private set; }
        public float CraftPriceCoeff { get; private set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            // Buttons are set up first because SelectCategory needs them. _playerVC must be set
            // before UpdateCoeffs and LoadDefaultBlueprints read the player.
            InitButtons();

            _playerVC = _gameManager.LevelManager.Player;

            UpdateCoeffs();

            LoadDefaultBlueprints();

            foreach (var item in _items)
            {
                var newSlot = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
                _itemSlots[item] = newSlot.GetComponent<CraftSlotController>();
                _itemSlots[item].Init(item, _gameManager);

                newSlot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            SelectCategory(_buttonsList[0].gameObject);
            CraftDescriptionView.Initialize(_gameManager);
        }

        private void OnEnable()
        {
            // Reopening the panel always returns to the first category. The check skips the call
            // before Init has filled the button list.
            if (_buttonsList != null && _buttonsList.Count > 0)
            SelectCategory(_buttonsList[0].gameObject);
        }

        public void LoadDefaultBlueprints()
        {
            foreach (var bp in _playerVC.PlayerParams.DefaultBlueprints)
            {
                _items.Add(FactoryManager.ItemBasePool.GetItem(bp));
            }
        }

        public bool AddLearnedItem(ItemBase item)
        {
            foreach (var learnedItem in LearnedItemsOnly)
            {
                // An item counts as a duplicate when its first name appears in any known item's
                // name list.
                if (learnedItem.Names.Contains(item.Names[0]))
                {
                    return false;
                }
            }

            LearnedItemsOnly.Add(item);
            // AddItem's result is not checked, so an item that is already a default blueprint is
            // still recorded as learned and true is returned.
            AddItem(item);

            return true;
        }

        public bool AddItem(ItemBase item)
        {
            foreach (var i in _items)
            {
                if (i.Names.Contains(item.Names[0]))
                {
                    return false;
                }
            }

            _items.Add(item);

            var newSlot = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
            _itemSlots[item] = newSlot.GetComponent<CraftSlotController>();
            _itemSlots[item].Init(item, _gameManager);

            newSlot.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            Grid.Reposition();
            ScrollView.ResetPosition();

            // Reselecting the first category shows or hides the new slot to match that category.
            SelectCategory(_buttonsList[0].gameObject);

            return true;
        }

        public void AddLearnedItems(ListItemBaseSaveModel inputList)
        {
            // Replaces the learned list and appends to _items, with a slot, those not shown yet.
            // Names that the item pool cannot resolve are skipped.
            LearnedItemsOnly = new List<ItemBase>();

            foreach (var item in inputList.Items)
            {
                var i = FactoryManager.ItemBasePool.GetItem(item.ItemName);

                if (i != null)
                {
                    if (!_items.Contains(i))
                        _items.Add(i);
                    LearnedItemsOnly.Add(i);
                }
            }

            foreach (var item in LearnedItemsOnly)
            {
                if (_itemSlots.ContainsKey(item))
                    continue;
                GameObject newSlot = GameResourcesManager.AddChildFromReference(Grid.gameObject, "CraftSlot");
                _itemSlots[item] = newSlot.GetComponent<CraftSlotController>();
                _itemSlots[item].Init(item, _gameManager);
                newSlot.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            // Reselecting the first category shows or hides the new slots to match that category.
            SelectCategory(_buttonsList[0].gameObject);

            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        public void OnCraftSlotClicked(ItemBase item)
        {
            foreach (var controller in _itemSlots)
            {
                // Items are matched by reference, so only the clicked slot is highlighted and
                // every other slot is cleared.
                if (controller.Key == item)
                {
                    controller.Value.Selected(true);
                    CraftDescriptionView.SetItem(item);
                }
                else
                    controller.Value.Selected(false);
            }
        }

        public void InitButtons()
        {
            var btns = CraftCategoryButtonsRoot.GetComponentsInChildren<CraftCategoryController>();

            foreach (var btn in btns)
            {
                btn.Initialize(this);
                _buttonsList.Add(btn);

                UIEventListener.Get(btn.gameObject).onClick += SelectCategory;
            }
        }

        public ListItemBaseSaveModel GetLearnedItems()
        {
            List<string> names = new List<string>();

            foreach (var item in LearnedItemsOnly)
            {
                // Each learned item is stored under its first name only.
                names.Add(item.Names[0]);
            }

            return new ListItemBaseSaveModel(names);
        }

        private void SelectCategory(GameObject go)
        {
            foreach (var controller in _buttonsList)
            {
                if (controller.gameObject == go)
                {
                    controller.Select(true);
                    _currentCategory = controller.Category;
                }
                else
                {
                    controller.Select(false);
                }
            }

            foreach (var itemSlot in _itemSlots)
            {
                itemSlot.Value.gameObject.SetActive(itemSlot.Key.CraftCategory == _currentCategory);
            }

            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        public void UpdatePanel()
        {
            UpdateCoeffs();
            ScrollView.ResetPosition();
            Grid.Reposition();
        }

        private void UpdateCoeffs()
        {
            // With Craft progress of 0.5, the price coefficient is 1 - 0.5 * 0.5 = 0.75. The time
            // coefficient also subtracts 0.25 times the Agility progress, so Agility 1 and Craft
            // 0.5 give 1 - 0.25 - 0.25 = 0.5.
            CraftPriceCoeff = 1 - 0.5f * _playerVC.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax();
            CraftTimeCoeff = 1 - 0.25f * _playerVC.PlayerStatsManager.UpgradableStats["Agility"].GetProgressToMax() - 0.5f * _playerVC.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax();
        }
    }
}
