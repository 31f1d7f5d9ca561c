/*
 * Shows or hides a zone's loot points depending on how far the player is from the zone, and fills
 * the points it shows with loot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Loot
{
    public class LootZone : MonoBehaviour
    {
        public List<LootPoint> LootPoints;

        private GameManager _gameManager;
        
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;

            // Inactive points are included because SpawnItems(false) turns points off, and they
            // must stay in the list to be turned on again.
            LootPoints = new List<LootPoint>(GetComponentsInChildren<LootPoint>(true));
        }

        public void CheckPlayer()
        {
            // sqrMagnitude avoids a square root. 10000 is 100 units squared, so points spawn only
            // when the player is more than 100 units away.
            if ((transform.position - _gameManager.LevelManager.Player.transform.position).sqrMagnitude > 10000)
            {
                SpawnItems(true);
            }
            else
            {
                SpawnItems(false);
            }
        }
        
        public void SpawnItems(bool needSpawn)
        {
            if (needSpawn)
            {
                foreach (var lootPoint in LootPoints)
                {
                    // Activated before SpawnLoot so the point's box can be found among its
                    // children.
                    lootPoint.gameObject.SetActive(true);
                    lootPoint.SpawnLoot(_gameManager);
                }
            }
            else
            {
                foreach (var lootPoint in LootPoints)
                {
                    lootPoint.gameObject.SetActive(false);
                }
            }
        }
    }
}
