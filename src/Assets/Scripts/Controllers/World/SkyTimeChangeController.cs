/*
 * Drives the time-of-day sky from the game clock: Init finds the scene's sky component and its
 * child camera, and each frame Update sets the sky hour to the day-cycle percent times 24. Update
 * does nothing until Init has run and a sky was found.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class SkyTimeChangeController : MonoBehaviour
    {
        public TOD_Sky SkyController;
        public GameObject SkyboxCamera;

        private WorldController _worldController;
        private float _cyclePercentSmooth;
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _worldController = gameManager.LevelManager.WorldController;
            InitSkyController();
        }

        private void InitSkyController()
        {
            // This replaces any value set in the Inspector and is null when the scene has no sky.
            SkyController = FindObjectOfType<TOD_Sky>();
            if (SkyController != null)
            {
                var camera = SkyController.gameObject.GetComponentInChildren<Camera>();
                if (camera != null)
                {
                    SkyboxCamera = camera.gameObject;
                }
            }
        }

        private void Update()
        {
            if (_worldController != null && SkyController != null)
            {
                _cyclePercentSmooth = _worldController.GameTimeController.GetDayNightCycleSmoothPercent();
                // Example: a cycle percent of 0.5 sets the sky hour to 12.
                SkyController.Cycle.Hour = _cyclePercentSmooth * 24f;
            }
        }
    }
}
