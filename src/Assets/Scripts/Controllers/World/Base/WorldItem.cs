/*
 * An item lying in the world that a player can pick up. It is set up either from its ItemType
 * string, as one unit, or from a given holder. Use moves the holder into a player's inventory,
 * then removes the item from the world-objects pool and hands it back to the spawn pool or
 * destroys it.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// An item lying in the world. Using it puts its ItemHolder into the player's inventory.
    /// </summary>
    public class WorldItem : MonoBehaviour, IBaseInteractive
    {
        public string ItemType;

        private GameManager _gameManager;

        public ItemHolder ItemHolder { get; set; }

        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public bool OneTimeUse { get; set; }

        private void Awake()
        {
            MainGameObject = gameObject;
            // These defaults are set in Awake, so they already hold when either Init runs.
            OneTimeUse = true;
        }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            RefreshData();
        }

        public void Init(GameManager gameManager, ItemHolder itemHolder)
        {
            _gameManager = gameManager;
            ItemHolder = itemHolder;
            ItemType = itemHolder.Item.Names[0];
        }

        public void RefreshData()
        {
            // Always builds a fresh holder of amount 1, replacing any holder the item had.
            ItemHolder = FactoryManager.ItemHolderFactory.GetItem(ItemType, 1);
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (ItemHolder == null)
            {
                return false;
            }

            var player = pvc;
            if (player == null)
            {
                // When no player is passed in, the level's player takes the item.
                player = _gameManager.LevelManager.Player;
            }

            // If the inventory refuses the holder, nothing changes and the item stays in the
            // world.
            if (!player.Inventory.Add(ItemHolder))
            {
                return false;
            }

            ItemHolder = null;
            WorldObjectsPool.RemoveWorldItem(this);
            // The object is destroyed only when the spawn pool controller did not take it back.
            if (!_gameManager.LevelManager.SpawnPoolController.RemoveWorldItem(this))
            {
                Destroy(gameObject);
            }
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
