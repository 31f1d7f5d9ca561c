/*
 * Fills a progress sprite with the player's current craft progress while enabled, and turns itself
 * off on the first frame that no craft is running. Initialize must be called before it is enabled,
 * because Update reads the craft controller it stores.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftDescriptionProgressView : MonoBehaviour {

        public UISprite ProgressSprite;

        private GameManager _gameManager;
        private CraftController _craftController;

        private bool _isEnabled;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _craftController = _gameManager.LevelManager.Player.CraftController;
        }

        public void Enable(bool isEnabled)
        {
            _isEnabled = isEnabled;
            ProgressSprite.enabled = _isEnabled;
        }

        void Update()
        {
            if (_isEnabled)
            {
                if (_craftController.CurrentCraft != null)
                {
                    ProgressSprite.fillAmount = _craftController.CurrentCraft.GetTotalProgress();
                }
                else
                    Enable(false);
            }
        }
    }
}
