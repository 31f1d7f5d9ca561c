/*
 * Holds a bullet hit controller reference and stores the game manager passed to Initialize.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Effects
{
    public class EffectsController : MonoBehaviour
    {
        public BulletHitController BulletHitController;
        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }
    }
}
