/*
 * A HUD widget that shows while the player has a craft running. When a craft appears, it enables
 * itself and starts the animation once, then updates the fill every frame. Once the craft is gone,
 * it stops the animation and hides.
 */
using Assets.Scripts.UI.HUD;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftProgressWidget : UiBaseWidget
    {
        public UISprite FillSprite;

        public Animation CraftAnimation;

        /// <summary>
        /// Tracks whether the widget is shown, so that Enable, Disable and the animation calls run
        /// only when that changes, not on every frame.
        /// </summary>
        private bool _enabled;

        protected override void OnInitialize()
        {
            _enabled = false;
            Disable();
        }

        void Update()
        {
            if (GameManager != null)
            {
                if (GameManager.LevelManager.Player.CraftController.CurrentCraft != null)
                {
                    if (!_enabled)
                    {
                        Enable();
                        CraftAnimation.Play();
                        _enabled = true;
                    }

                    FillSprite.fillAmount = GameManager.LevelManager.Player.CraftController.CurrentCraft.GetTotalProgress();
                }
                else
                {
                    if (_enabled)
                    {
                        CraftAnimation.Stop();
                        Disable();
                        _enabled = false;
                    }
                }
            }
        }
    }
}
