using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    /// <summary>
    /// Creates and removes the objects that appear in the level while playing:
    /// dropped items, broken ground-placed items, emptied resource producers.
    /// </summary>
    public class WorldObjectsCreator : MonoBehaviour
    {
        private GameManager _gameManager;
        private GameObject _worldItemsRoot;

        /// <summary>
        /// Every pool in WorldObjectsPool is emptied and its id counter is reset before anything
        /// new is created. Created items are then parented under a fresh root object placed at the
        /// origin.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            WorldObjectsPool.ClearWorld();

            _worldItemsRoot = new GameObject("CreatedWorldItemsRoot");
            _worldItemsRoot.transform.position = Vector3.zero;
            _worldItemsRoot.transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Uses the item's own Prefab, or DefaultSpawnPrefab when that is empty. After parenting,
        /// it sets the world position and the Euler rotation in degrees, adds a WorldItem component
        /// if the prefab lacks one, and registers it. A globalId of -1 lets the pool assign the
        /// next free id.
        /// </summary>
        public void CreateWorldItem(ItemHolder itemHolder, Vector3 position, Vector3 rotation, int globalId = -1)
        {
            var item = itemHolder.Item;
            string prefab = !string.IsNullOrEmpty(item.Prefab) ? item.Prefab : item.DefaultSpawnPrefab;
            var go = GameResourcesManager.InstantiateFromReference(prefab, _worldItemsRoot, false);
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(rotation);

            var worldItem = go.GetComponent<WorldItem>();
            if (worldItem == null)
            {
                worldItem = go.AddComponent<WorldItem>();
            }
            worldItem.Init(_gameManager, itemHolder);
            WorldObjectsPool.AddWorldItem(worldItem, globalId);
        }

        /// <summary>
        /// The GameObject is read before Destroy runs. The object is removed from the placed-items
        /// list and from the pool, and then it is destroyed.
        /// </summary>
        public void RemoveGroundPlacementObject(IBaseInteractive groundObject)
        {
            var go = groundObject.MainGameObject;
            _gameManager.LevelManager.GroundPlacedItemsController.PlacedItems.Remove(go);
            WorldObjectsPool.RemoveGroundPlacedItem(groundObject);
            Destroy(go);
        }

        /// <summary>
        /// Only unregisters the producer; its GameObject is left in the scene.
        /// </summary>
        public void RemoveResourceSpawner(ResourceProducer producer)
        {
            WorldObjectsPool.RemoveResourceSpawner(producer);
        }
    }
}
