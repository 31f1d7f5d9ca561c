/*
 * Describes the construction item currently chosen on the player's equipped construction tool: its
 * icon, localised name and description, and up to three recipe ingredients with owned over needed
 * counts. UpdateCurrentItem asks the equipped item controller for its item and hands it to
 * FillInfo, which hides everything when there is none.
 */
using UnityEngine;
using Assets.Scripts.UI.HUD.raft;
using System.Collections.Generic;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.UI.Menu {
    public class UiConstructionSelectedInfo : MonoBehaviour {

        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public UIGrid RecipeItemsGrid;
        public List<ItemView> RecipeItems;

        Controllers.GameManager _gameManager;

        public void Initialize(Controllers.GameManager gameManager) {
            _gameManager = gameManager;
        }

        public void UpdateCurrentItem() { 
            // Expects the equipped controller to be a ConstructionItemController; any other kind
            // casts to null.
            ConstructionItemController currentController = _gameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as ConstructionItemController;
            ItemBase currentItem = currentController.GetCurrentConstructionItem();
            FillInfo(currentItem);
        }

        void FillInfo(ItemBase item) {
            if(item == null) {
                IconSprite.enabled = false;
                NameLabel.enabled = false;
                DescriptionLabel.enabled = false;
                RecipeItemsGrid.gameObject.SetActive(false);
            }
            else {
                IconSprite.enabled = true;
                NameLabel.enabled = true;
                DescriptionLabel.enabled = true;
                
                IconSprite.spriteName = item.Icon;
                NameLabel.text = Localization.Get(item.LocalizedName);
                DescriptionLabel.text = Localization.Get(item.LocalizedDescription);

                RecipeItemsGrid.gameObject.SetActive(true);
                // All three slots are hidden first so slots left over from a longer recipe do not
                // stay visible; RecipeItems needs at least three entries.
                RecipeItems[0].gameObject.SetActive(false);
                RecipeItems[1].gameObject.SetActive(false);
                RecipeItems[2].gameObject.SetActive(false);

                int index = 0;
                // Ingredients fill slots in the dictionary's enumeration order.
                foreach(KeyValuePair<string, int> recipePair in item.Recipe) {
                    ItemBase itemNeeded = Assets.Scripts.Models.FactoryManager.ItemBasePool.GetItem(recipePair.Key);
                    RecipeItems[index].Icon.spriteName = itemNeeded.Icon;
                    int amount = _gameManager.LevelManager.Player.Inventory.GetAmountResourceByName(recipePair.Key);
                    // For example, 3 owned of 5 needed shows "3/5" in red, while 5 or more shows
                    // white.
                    RecipeItems[index].CountLabel.text = string.Format("{0}/{1}", amount, recipePair.Value);
                    if(amount < recipePair.Value) {
                        RecipeItems[index].CountLabel.color = Color.red;
                    }
                    else {
                        RecipeItems[index].CountLabel.color = Color.white;
                    }
                    RecipeItems[index].gameObject.SetActive(true);
                    // Stops after the third slot, so further recipe entries are not shown.
                    if(index == 2) {
                        break;
                    }
                    index++;
                }
                RecipeItemsGrid.Reposition();
            }            
        }
    }
}
