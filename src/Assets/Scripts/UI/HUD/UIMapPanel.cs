/*
 * Shows a map with a marker for the player. Init works out the marker's scale from the first UI
 * root's height. While the panel is showing, Update places and rotates the marker from the
 * player's world position and heading. World origin maps to the centre of the map.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UIMapPanel : UIView
    {
        public UITexture MapTexture;
        public GameObject PlayersPoint;
        public GameObject CloseButton;
        private Vector3 playerWorldPoint;
        private Vector2 playerOnMapPoint;

        private GameManager _gameManager;
        private int _textureSizeXhalf;
        private int _textureSizeYhalf;

        public override void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            base.Init(gameManager);
            Hideable = false;
            UIEventListener.Get(CloseButton.gameObject).onPress += CloseButtonPressed;
            // manualHeight / 2 is integer division. For example, 720 gives 360, minus 100 is 260,
            // and 260 times 0.76 rounds to 198 for both half sizes.
            var halfRootHeight = (UIRoot.list[0].manualHeight/2);
            var textureSize = halfRootHeight - 100;
            _textureSizeXhalf = Mathf.RoundToInt(textureSize*0.76f);
            _textureSizeYhalf = Mathf.RoundToInt(textureSize*0.76f);
            playerWorldPoint = gameManager.LevelManager.Player.CachedTransform.position;
            // World yaw turns clockwise seen from above, while a UI z rotation turns
            // counter-clockwise, so the angle is negated.
            PlayersPoint.transform.localEulerAngles = new Vector3(0, 0, -gameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);
        }

        /// <summary>
        /// NGUI onPress fires on both press and release. The state is ignored, so Hide already runs
        /// on the press.
        /// </summary>
        private void CloseButtonPressed(GameObject go, bool state)
        {
            Hide();
        }



        private void Update()
        {
            if (IsShowing)
            {
                PlayersPoint.transform.localEulerAngles = new Vector3(0, 0, -_gameManager.LevelManager.Player.CachedTransform.rotation.eulerAngles.y);
                // World x and z are divided by 3826 and scaled by the half texture size. With a
                // half size of 198, x = 1913 lands at 99 local units, and world z drives the map's
                // y.
                playerOnMapPoint = new Vector2(_gameManager.LevelManager.Player.CachedTransform.position.x / 3826 * _textureSizeXhalf,
                                                _gameManager.LevelManager.Player.CachedTransform.position.z / 3826 * _textureSizeYhalf);
                PlayersPoint.transform.localPosition = playerOnMapPoint;
            }

        }

    }

}
