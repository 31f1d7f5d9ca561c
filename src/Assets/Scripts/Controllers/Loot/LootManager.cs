/*
 * Gathers the LootZone components under this object at Init and initializes each with the
 * GameManager. On SpawnLoot, every zone decides from the player's distance whether its loot points
 * are shown. Init must run first, since LootZones is null until then.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers.Loot
{
    public class LootManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public List<LootZone> LootZones { get; set; }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            LootZones = new List<LootZone>(GetComponentsInChildren<LootZone>());

            foreach (var zone in LootZones)
            {
                zone.Init(_gameManager);
            }
        }

        public void SpawnLoot()
        {
            foreach (var lootZone in LootZones)
            {
                lootZone.CheckPlayer();
            }
        }
    }
}
