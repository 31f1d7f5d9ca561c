/*
 * Mirrors the equipped firearm's ammo on the HUD by listening to the equipment controller's ammo
 * event, and hides itself when the event reports no firearm.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiAmmoWidget : UiBaseWidget
    {
        public UILabel AmmoLabel;
        public UISprite IconSprite;
        public UISprite FilledSprite;
        private PlayerViewController _playerViewController;
        private int _oldAmmoCount;

        protected override void OnInitialize()
        {
            _playerViewController = GameManager.LevelManager.Player;
            _playerViewController.PlayerEquipmentController.OnAmmoChange += OnAmmoChange;
            Disable();
        }

        private void OnAmmoChange(ItemFirearm weaponItem, int ammo, int fullAmmo, ItemAmmo ammoItem)
        {
            // A negative fullAmmo keeps the last reserve count: after fullAmmo 30, an event with
            // ammo 5 and fullAmmo -1 shows "5/30".
            if (fullAmmo >= 0) _oldAmmoCount = fullAmmo;
            if (weaponItem != null)
            {
                AmmoLabel.text = ammo + "/" + _oldAmmoCount;
                // Whenever weaponItem is non-null, ammoItem must be non-null too, because its Icon
                // is read without a check.
                IconSprite.spriteName = ammoItem.Icon;
                GameHelper.SetSpriteSizeByHeight(IconSprite, 100, 0);
                // The float cast avoids integer division: 5 rounds with MaxAmmo 30 gives 0.167,
                // not 0.
                FilledSprite.fillAmount = (float)ammo/weaponItem.MaxAmmo;
                Enable();
            }
            else
            {
                Disable();
            }
        }

        private void OnDestroy()
        {
            _playerViewController.PlayerEquipmentController.OnAmmoChange -= OnAmmoChange;
        }
    }
}
