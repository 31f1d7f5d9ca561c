/*
 * Shows a fishing indicator whose sprite slides and changes colour with a position in [-1, 1], and
 * hides itself while the player is under water.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiFishingWidget : UiBaseWidget
    {
        public UILabel DescrLabel;
        public UISprite PosSprite;
        public Color AcceptColor;
        public Color WrongColor;

        private Transform _spriteTransform;
        private PlayerViewController _playerViewController;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            _playerViewController = GameManager.LevelManager.Player;
            Disable();
            _spriteTransform = PosSprite.gameObject.transform;
        }

        /// <summary>
        /// Out-of-range input is clamped. At 0 the sprite sits at the centre in AcceptColor, at 0.5
        /// it moves 70 units right with a colour halfway to WrongColor, and at ±1 it reaches ±140
        /// in WrongColor.
        /// </summary>
        public void SetSpritePos(float pos)
        {
            if (pos < -1) pos = -1;
            if (pos > 1) pos = 1;
            _spriteTransform.localPosition = new Vector3(pos * 140, 0, 0);
            PosSprite.color = Color.Lerp(AcceptColor, WrongColor, Mathf.Abs(pos));
        }

        private void Update()
        {
            // This only hides the widget; leaving the water does not enable it again.
            if (_playerViewController.IsUnderWater && Root.activeSelf) Disable();
        }
    }
}
