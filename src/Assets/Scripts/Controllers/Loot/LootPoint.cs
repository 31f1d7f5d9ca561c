/*
 * Initializes the first LootInventoryBox found under this point; if there is none, nothing
 * happens.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers.Loot
{
    public class LootPoint: MonoBehaviour
    {
        public void SpawnLoot(GameManager gameManager)
        {
            var inventoryBox = GetComponentInChildren<LootInventoryBox>();

            if (inventoryBox != null)
            {
                inventoryBox.Init(gameManager);
            }
        }
    }
}
