/*
 * Each frame keeps this object 10000 units from the player, opposite the sun's forward direction,
 * so it follows the player at the sun's apparent place in the sky. Initialize must run first to
 * cache the transforms; until then Update does nothing.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class RealSunPlaceController : MonoBehaviour
    {
        public Transform SunTransform;
        public Transform MoonTransform;
        private GameManager _gameManager;

        private Transform _playerTransform;
        private Transform _cachedTransform;

        private Vector3 _vecToInverse;
        private bool _initialized;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _playerTransform = _gameManager.LevelManager.Player.CachedTransform;
            _cachedTransform = transform;
            _initialized = true;
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }
            _cachedTransform.position = _playerTransform.position + SunTransform.forward * -1f * 10000f;
        }
    }
}
