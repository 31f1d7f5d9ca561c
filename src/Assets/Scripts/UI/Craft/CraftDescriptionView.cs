/*
 * Shows the chosen recipe: its icon, the amount to make, each ingredient's needed and owned count,
 * and a button that starts or cancels the craft. The view moves through three states: Cleared
 * until SetItem is first called, ReadyToCraft while the amount can be changed, and CraftInProgress
 * while the player's craft controller reports a craft. Update checks the controller every frame,
 * so a craft started or finished elsewhere also switches the controls. CraftPanel calls Initialize
 * once and then SetItem whenever a slot is clicked.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftDescriptionView : MonoBehaviour
    {
        public CraftDescriptionProgressView ProgressView;

        public GameObject StartCraftButton;
        public GameObject PlusButton;
        public GameObject MinusButton;

        public UILabel ItemAmountLabel;
        public UISprite ItemIcon;
        public UILabel StartCraftLabel;

        public List<UILabel> RecipeLabels;

        private GameManager _gameManager;

        private ItemBase _item;
        private int _itemAmount;

        private CraftDescriptionViewState _viewState;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;

            UIEventListener.Get(PlusButton).onClick += OnPlusClicked;
            UIEventListener.Get(MinusButton).onClick += OnMinusClicked;
            UIEventListener.Get(StartCraftButton).onClick += OnStartCraftClicked;

            // ClearView hides the icon and recipe labels until an item is chosen, and SetItem
            // turns them back on.
            ClearView();
            ProgressView.Initialize(_gameManager);
        }

        public void SetItem(ItemBase item)
        {
            // The chosen recipe cannot change while a craft is running.
            if (_viewState == CraftDescriptionViewState.CraftInProgress)
                return;

            if (_viewState == CraftDescriptionViewState.Cleared)
                EnableViewItems();

            _item = item;
            // Each newly chosen item starts at an amount of one.
            _itemAmount = 1;

            UpdateView();

            _viewState = CraftDescriptionViewState.ReadyToCraft;
        }

        private void EnableViewItems()
        {
            ItemIcon.enabled = true;

            foreach (var label in RecipeLabels)
            {
                label.enabled = true;
            }
        }

        public void UpdateView()
        {
            ItemIcon.spriteName = _item.Icon;

            ItemAmountLabel.text = _itemAmount.ToString();

            StartCraftLabel.text = Localization.Get("stat-craft");

            UpdateRecipeView();
        }

        public void UpdateRecipeView()
        {
            if (_item.Recipe != null && _item.Recipe.Count > 0)
            {
                int index = 0;

                foreach (var r in _item.Recipe)
                {
                    int currentAmount = _gameManager.LevelManager.Player.Inventory.GetAmountResourceByName(r.Key);
                    // Needed amounts scale with the chosen amount: a recipe entry of 3 with an
                    // amount of 4 shows 12, followed by the owned count in brackets. RecipeLabels
                    // must hold at least as many labels as the recipe has entries.
                    RecipeLabels[index].text = Localization.Get(FactoryManager.ItemBasePool.GetItem(r.Key).LocalizedName) + " " + r.Value*_itemAmount +
                                               " (" + currentAmount + ")";
                    index++;
                }

                // Blanks the leftover labels when the recipe is shorter than the label list.
                for (int i = index; i < RecipeLabels.Count; i++)
                {
                    RecipeLabels[i].text = string.Empty;
                }
            }
            else
            {
                foreach (var label in RecipeLabels)
                {
                    label.text = string.Empty;
                }
            }
        }

        private void OnPlusClicked(GameObject go)
        {
            // The amount wraps around within 1 to 100. Plus at 100 goes back to 1, and minus at 1
            // goes to 100. Before a recipe is chosen there is no amount to change.
            if (_viewState == CraftDescriptionViewState.Cleared)
                return;
            _itemAmount += 1;

            if (_itemAmount > 100)
            {
                _itemAmount = 1;
            }

            UpdateView();
        }

        private void OnMinusClicked(GameObject go)
        {
            if (_viewState == CraftDescriptionViewState.Cleared)
                return;
            _itemAmount -= 1;

            if (_itemAmount < 1)
            {
                _itemAmount = 100;
            }

            UpdateView();
        }

        private void OnStartCraftClicked(GameObject go)
        {
            if (_viewState == CraftDescriptionViewState.ReadyToCraft)
            {
                var player = _gameManager.LevelManager.Player;
                // Nothing happens unless the craft controller agrees that this item and amount can
                // be crafted.
                var result = player.CraftController.CanStartCraft(_item, _itemAmount);

                if (result != TryToStartCraftState.Ok)
                    return;
                // The view state is not changed here. Update switches it to CraftInProgress once
                // the controller reports the new craft, so this click does not also fall through
                // to the cancel branch below.
                player.CraftController.StartNewCraft(_item, _itemAmount);
                StartCraftLabel.text = Localization.Get("ui-cancel_craft");
            }

            if (_viewState == CraftDescriptionViewState.CraftInProgress)
            {
                // Cancelling only resets the label and hides the progress bar. The controls come
                // back in Update once the controller reports no current craft.
                _gameManager.LevelManager.Player.CraftController.CancelCraft();
                StartCraftLabel.text = Localization.Get("ui-start_craft");
                ProgressView.Enable(false);
            }
        }

        private void ClearView()
        {
            ItemIcon.enabled = false;

            ItemAmountLabel.text = "0";

            foreach (var label in RecipeLabels)
            {
                label.enabled = false;
            }

            _item = null;
            _viewState = CraftDescriptionViewState.Cleared;
        }

        void Update()
        {
            if (gameObject.activeInHierarchy)
            {
                var craftController = _gameManager.LevelManager.Player.CraftController;

                // A craft appearing while the view is ready switches it to the in-progress layout.
                // A craft ending while in progress restores the amount controls and the recipe
                // labels.
                if (craftController.CurrentCraft != null)
                {
                    if (_viewState == CraftDescriptionViewState.ReadyToCraft)
                    {
                        EnableCurrentCraftInfo();
                    }
                }
                else
                {
                    if (_viewState == CraftDescriptionViewState.CraftInProgress)
                    {
                        PlusButton.SetActive(true);
                        MinusButton.SetActive(true);
                        ItemAmountLabel.enabled = true;
                        StartCraftLabel.text = Localization.Get("ui-start_craft");
                        foreach (var label in RecipeLabels)
                        {
                            label.enabled = true;
                        }
                        // Recomputes the needed and owned counts for the current amount before the
                        // labels are shown again.
                        UpdateRecipeView();

                        _viewState = CraftDescriptionViewState.ReadyToCraft;
                    }
                }
            }
        }

        /// <summary>
        /// Hides the amount controls and recipe labels and shows the progress bar. The item icon
        /// and the start button stay visible so that the craft can still be cancelled.
        /// </summary>
        private void EnableCurrentCraftInfo()
        {
            PlusButton.SetActive(false);
            MinusButton.SetActive(false);
            ItemAmountLabel.enabled = false;

            foreach (var label in RecipeLabels)
            {
                label.enabled = false;
            }

            ProgressView.Enable(true);

            _viewState = CraftDescriptionViewState.CraftInProgress;
        }
    }
}
