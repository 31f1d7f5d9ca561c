/*
 * Builds the world's time, weather and sky systems as components on this same GameObject. The game
 * time controller is initialized first and the sky controller last. WeatherManager needs no Init
 * call, because it sets itself up in Awake.
 */
using Assets.Scripts.Controllers.World.Wheather;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WorldController : MonoBehaviour
    {
        public GameTimeController GameTimeController { get; private set; }
        public SkyTimeChangeController SkyTimeChangeController { get; private set; }
        public WeatherManager WeatherManager { get; private set; }

        public void Init(GameManager gameManager)
        {
            GameTimeController = gameObject.AddComponent<GameTimeController>();
            GameTimeController.Initialize(gameManager);

            WeatherManager = gameObject.AddComponent<WeatherManager>();

            SkyTimeChangeController = gameObject.AddComponent<SkyTimeChangeController>();
            SkyTimeChangeController.Init(gameManager);
        }
    }
}
