/*
 * The boat at an island's shore. Using it opens the world map, from which the player sails to
 * another island; the map is made the first time and shown again after that.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Boats
{
    public class BoatInteractive : MonoBehaviour, IBaseInteractive
    {
        private WorldMapPanel _worldMap;

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public bool OneTimeUse { get; set; }

        private void Awake()
        {
            MainGameObject = gameObject;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (_worldMap == null)
            {
                var gameManager = FindObjectOfType<GameManager>();
                _worldMap = gameManager.DisplayManager.ShowView("WorldMapPanel") as WorldMapPanel;
                _worldMap.Init(gameManager);
                return true;
            }
            return _worldMap.Show();
        }

        public bool IsUsing()
        {
            return _worldMap != null && _worldMap.IsShowing;
        }
    }
}
