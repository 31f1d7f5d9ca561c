using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// A ground-placed item in hand (a box, campfire, furnace, bed, garden bed). Its preview (the item's
    /// template prefab, moved by its GroundPlacementItemController or, for a garden bed, its
    /// FarmingPlacementController) starts on the ground ahead; an attack puts the item itself there, registers
    /// it with the level and takes it from the hand. An item whose prefabs the game does not ship is held as a
    /// plain hand item.
    /// </summary>
    public class GroundItemPlacementController : BaseItemController
    {
        private const float PreviewDistance = 3f;

        public GameObject Preview { get; private set; }

        private FarmingPlacementController _farmingPlacement;

        public override void Init(PlayerViewController player, Controllers.World.Base.ItemHolder selectedItem)
        {
            base.Init(player, selectedItem);
            var item = (ItemGroundPlaced) selectedItem.Item;
            if (GameResourcesManager.LoadPrefabFromReference(item.TemplatePrefab) == null || GameResourcesManager.LoadPrefabFromReference(item.Prefab) == null)
            {
                return;
            }
            Preview = GameResourcesManager.InstantiateFromReference(item.TemplatePrefab);
            Preview.transform.position = GroundPointAhead();
            var groundPlacement = Preview.GetComponent<GroundPlacementItemController>();
            if (groundPlacement != null)
            {
                groundPlacement.Init(player);
            }
            _farmingPlacement = Preview.GetComponent<FarmingPlacementController>();
            if (_farmingPlacement != null)
            {
                _farmingPlacement.Init(player);
            }
        }

        public override void Attack()
        {
            if (Preview == null)
            {
                base.Attack();
                return;
            }
            if (_farmingPlacement != null && !_farmingPlacement.IsReady)
            {
                return;
            }
            var item = (ItemGroundPlaced) SelectedItem.Item;
            var levelManager = Player.GameManager.LevelManager;
            var placed = GameResourcesManager.InstantiateFromReference(item.Prefab);
            placed.transform.position = Preview.transform.position;
            placed.transform.rotation = Preview.transform.rotation;
            if (_farmingPlacement != null)
            {
                levelManager.FarmingManager.ItemPlaced(item, placed);
            }
            else
            {
                levelManager.GroundPlacedItemsController.ItemPlaced(item, placed);
            }
            TakeOneFromHands();
        }

        public override void Deselect()
        {
            if (Preview != null)
            {
                Destroy(Preview);
                Preview = null;
            }
        }

        private Vector3 GroundPointAhead()
        {
            var forward = Player.CachedTransform.forward;
            forward.y = 0f;
            var ahead = Player.CachedTransform.position + forward.normalized * PreviewDistance;
            RaycastHit hit;
            if (Physics.Raycast(new Ray(ahead + Vector3.up * 2f, Vector3.down), out hit, 5f))
            {
                return hit.point;
            }
            return ahead;
        }
    }
}
