/*
 * Keeps the single item controller for what the player holds; each controller is a component added
 * to the player's GameObject. Selecting an item deselects and destroys the old controller, adds a
 * new one chosen by the item's names or type, initialises it, and switches the HUD mode and centre
 * text. RotateClicked reaches only a construction controller.
 */
using System;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.HUD;

namespace Assets.Scripts.Models.PlayerItems
{
    public class PlayerEquipmentController
    {
        private readonly PlayerViewController _player;
        private BaseItemController _currentItemController;

        public Action<ItemFirearm, int, int, ItemAmmo> OnAmmoChange;

        public PlayerEquipmentController(PlayerViewController player)
        {
            _player = player;
        }

        public BaseItemController GetCurrentItemController()
        {
            return _currentItemController;
        }

        // Puts an item in the player's hands: its controller becomes the current one. Null empties
        // the hands.
        public void SelectItem(ItemHolder itemHolder)
        {
            // Deselect runs before Destroy so the controller can remove its ghost, preview or hook
            // while its fields are still set.
            if (_currentItemController != null)
            {
                _currentItemController.Deselect();
                UnityEngine.Object.Destroy(_currentItemController);
                _currentItemController = null;
            }

            var hudMode = MainHudMode.Simple;
            if (itemHolder != null)
            {
                // The branches are checked in order, so a name match wins over the item's type.
                // For example, an item named "hook" gets the hook controller even if it is
                // ground-placed.
                var names = itemHolder.Item.Names;
                if (names.Contains("hook"))
                {
                    _currentItemController = _player.gameObject.AddComponent<RaftHookController>();
                }
                else if (names.Contains("fishing_rod"))
                {
                    _currentItemController = _player.gameObject.AddComponent<RaftFishingRodController>();
                }
                else if (names.Contains("building_hammer") || names.Contains("modern_hammer") || itemHolder.Item is ItemConstructionCustom)
                {
                    _currentItemController = _player.gameObject.AddComponent<ConstructionItemController>();
                    hudMode = MainHudMode.Construction;
                }
                else if (itemHolder.Item is ItemGroundPlaced)
                {
                    _currentItemController = _player.gameObject.AddComponent<GroundItemPlacementController>();
                }
                else
                {
                    _currentItemController = _player.gameObject.AddComponent<BaseItemController>();
                }
                // Init runs right after AddComponent, before the new component's first Update.
                _currentItemController.Init(_player, itemHolder);
            }
            var hud = _player.Interface.MainHud;
            hud.SwitchHudMode(hudMode);
            hud.SetCenterInfoText(itemHolder != null ? Localization.Get(itemHolder.Item.LocalizedName) : string.Empty);
            // No item of the game takes ammo, so the ammo widget goes away whatever is selected.
            if (OnAmmoChange != null)
            {
                OnAmmoChange(null, 0, -1, null);
            }
        }

        public void RotateClicked()
        {
            // Does nothing when the controller in hand is not a construction controller.
            var constructionController = _currentItemController as ConstructionItemController;
            if (constructionController != null)
            {
                constructionController.Rotate();
            }
        }
    }
}
