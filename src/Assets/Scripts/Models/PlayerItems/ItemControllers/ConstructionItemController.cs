/*
 * Builds construction parts where the player aims. Update runs every frame: it works out the item
 * that would be built, rebuilds the ghost whenever that item changes, and poses the ghost from
 * UpdatePlacement. UpdatePlacement writes the shared fields _placePosition, _placeYaw, _canPlace
 * and _targetPlacer, which Update and Attack both read. Attack calls UpdatePlacement again before
 * building, so the part goes where the player aims at the moment of the click. Deselect destroys
 * the ghost.
 */
using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// The building hammer (or a custom part such as a window held in hand). A ghost of the part that would be
    /// built (its template prefab) follows the player's aim: on the ground, beside the construction aimed at,
    /// or, for a custom part, on the free placer aimed at. An attack builds the part there: the hammer pays the
    /// part's recipe from the inventory, a custom part is taken from the hand. Modes that build nothing hit.
    /// </summary>
    public class ConstructionItemController : BaseItemController
    {
        /// <summary>
        /// Each Rotate adds this step and wraps the result at 360, so CurrentRotation takes only
        /// the values 0, 90, 180 and 270 (for example 270 + 90 = 360 % 360 = 0).
        /// </summary>
        private const float RotationStep = 90f;
        /// <summary>
        /// Limits both the aim ray from the camera and the downward ray used for the ground
        /// fallback.
        /// </summary>
        private const float AimDistance = 6f;
        private const float GroundPointAhead = 4f;
        /// <summary>
        /// A foundation or floor is placed one full step from the aimed construction's centre, and
        /// a wall half a step (1.5), which puts the wall on that construction's edge.
        /// </summary>
        private const float ConstructionStep = 3f;

        private CurrentConstructionType _currentConstructionType = CurrentConstructionType.Foundation;
        /// <summary>
        /// The item the current ghost was built for. Update compares it by reference to decide when
        /// to rebuild the ghost. It is set even when no ghost could be made, so a missing prefab is
        /// not loaded again on every frame.
        /// </summary>
        private ItemBase _ghostItem;
        private Vector3 _placePosition;
        private float _placeYaw;
        private bool _canPlace;
        /// <summary>
        /// Non-null only after UpdatePlacement has found a free placer that takes the custom part.
        /// </summary>
        private ConstructionCustomPartPlacer _targetPlacer;

        // The turn around the vertical axis that the next placed part gets.
        public float CurrentRotation { get; private set; }

        /// <summary>
        /// Null when the current item has no template prefab, when the prefab does not load, or
        /// when the mode builds nothing.
        /// </summary>
        public GameObject Ghost { get; private set; }

        public CurrentConstructionType GetCurrentConstructionType()
        {
            return _currentConstructionType;
        }

        public void SetCurrentConstructionType(CurrentConstructionType constructionType)
        {
            _currentConstructionType = constructionType;
        }

        public void Rotate()
        {
            CurrentRotation = (CurrentRotation + RotationStep) % 360f;
        }

        // The construction item that the current type builds, or null for the modes that build
        // nothing. A custom part in hand builds itself.
        public ItemBase GetCurrentConstructionItem()
        {
            // A custom part in hand overrides the selected mode.
            if (SelectedItem != null && SelectedItem.Item is ItemConstructionCustom)
            {
                return SelectedItem.Item;
            }

            ConstructionObjectType objectType;
            // The Floor mode builds a Ceiling object. Any mode not listed falls to default and
            // returns null, so Attack then makes a plain hit.
            switch (_currentConstructionType)
            {
                case CurrentConstructionType.Foundation:
                    objectType = ConstructionObjectType.Foundation;
                    break;
                case CurrentConstructionType.Wall:
                    objectType = ConstructionObjectType.Wall;
                    break;
                case CurrentConstructionType.WallWindow:
                    objectType = ConstructionObjectType.WallWindow;
                    break;
                case CurrentConstructionType.Stairs:
                    objectType = ConstructionObjectType.Stairs;
                    break;
                case CurrentConstructionType.Floor:
                    objectType = ConstructionObjectType.Ceiling;
                    break;
                case CurrentConstructionType.Pillar:
                    objectType = ConstructionObjectType.Pillar;
                    break;
                default:
                    return null;
            }

            // Returns the first ItemConstruction of the wanted type met while enumerating all
            // items, or null if there is none.
            foreach (var item in ModelsData.AllItems.Values)
            {
                var construction = item as ItemConstruction;
                if (construction != null && construction.ConstructionType == objectType)
                {
                    return construction;
                }
            }
            return null;
        }

        public override void Attack()
        {
            var item = GetCurrentConstructionItem();
            if (item == null)
            {
                base.Attack();
                return;
            }
            // Placement is recomputed here instead of reusing the result from the last Update, so
            // the build matches the current aim.
            UpdatePlacement(item);
            if (!_canPlace)
            {
                return;
            }

            var manager = Player.GameManager.LevelManager.ConstructionManager;
            var customItem = item as ItemConstructionCustom;
            if (customItem != null)
            {
                // A custom part pays no recipe; the part in hand is itself used up.
                manager.PlaceCustomObject(customItem, _targetPlacer);
                TakeOneFromHands();
                return;
            }

            // Every ingredient is checked before any is removed, so a recipe the player cannot
            // fully pay takes nothing from the inventory.
            if (!HasResources(item))
            {
                Player.Interface.MainHud.ShowLogText(Localization.Get("ui-not_enough_resources"));
                return;
            }
            foreach (var recipePair in item.Recipe)
            {
                Player.Inventory.RemoveAmountResourceByName(recipePair.Key, recipePair.Value);
            }
            Player.Inventory.NeedsRefresh = true;
            Player.Inventory.NeedsRefreshQuickSlots = true;
            // The placed part is turned only around the vertical axis, using the yaw worked out by
            // UpdatePlacement.
            manager.PlaceConstructionObject((ItemConstruction) item, _placePosition, Quaternion.Euler(0f, _placeYaw, 0f));
        }

        public override void Deselect()
        {
            DestroyGhost();
        }

        private void Update()
        {
            // Until Init has run there is no player to aim from.
            if (Player == null)
            {
                return;
            }
            var item = GetCurrentConstructionItem();
            // The comparison is by reference, so switching mode or switching to another custom
            // part destroys the old ghost and builds a new one.
            if (item != _ghostItem)
            {
                DestroyGhost();
                _ghostItem = item;
                var templatePrefab = GetTemplatePrefab(item);
                // The ghost is made only when the reference loads a prefab; otherwise Ghost stays
                // null and only placement is tracked.
                if (!string.IsNullOrEmpty(templatePrefab) && GameResourcesManager.LoadPrefabFromReference(templatePrefab) != null)
                {
                    Ghost = GameResourcesManager.InstantiateFromReference(templatePrefab);
                }
            }
            if (item == null)
            {
                return;
            }
            UpdatePlacement(item);
            if (Ghost != null)
            {
                // When there is nowhere to place the part, the ghost is hidden but kept, so it can
                // reappear without being rebuilt.
                Ghost.SetActive(_canPlace);
                Ghost.transform.position = _placePosition;
                Ghost.transform.rotation = Quaternion.Euler(0f, _placeYaw, 0f);
            }
        }

        /// <summary>
        /// Returns null for an item of any other type.
        /// </summary>
        private static string GetTemplatePrefab(ItemBase item)
        {
            var construction = item as ItemConstruction;
            if (construction != null)
            {
                return construction.TemplatePrefab;
            }
            var custom = item as ItemConstructionCustom;
            return custom != null ? custom.TemplatePrefab : null;
        }

        private bool HasResources(ItemBase item)
        {
            foreach (var recipePair in item.Recipe)
            {
                if (Player.Inventory.GetAmountResourceByName(recipePair.Key) < recipePair.Value)
                {
                    return false;
                }
            }
            return true;
        }

        // Where the part would go: a custom part on the free placer aimed at that takes its kind; another
        // part beside the construction aimed at (a foundation or floor one step on, a wall on its edge), or
        // on the ground aimed at, or on the ground a few steps ahead.
        private void UpdatePlacement(ItemBase item)
        {
            // The results are reset on every call, so a target found on an earlier frame cannot
            // carry over.
            _canPlace = false;
            _targetPlacer = null;
            var camera = Player.PlayerCamera.transform;
            var ray = new Ray(camera.position, camera.forward);
            RaycastHit hit;
            var aimed = Player.RaycastIgnorePlayer(ray, out hit, AimDistance);

            var customItem = item as ItemConstructionCustom;
            if (customItem != null)
            {
                // The placer must sit on the hit collider itself; its parents are not searched.
                var placer = aimed ? hit.collider.GetComponent<ConstructionCustomPartPlacer>() : null;
                // The template on the ghost, if there is one, decides the part type; otherwise the
                // item's own construction type does.
                var partType = Ghost != null && Ghost.GetComponent<ConstructionCustomTemplate>() != null
                    ? Ghost.GetComponent<ConstructionCustomTemplate>().PartType
                    : customItem.ConstructionType;
                // The placer must accept this part type, and its main object must report the
                // placer as free.
                if (placer != null && placer.ConnectableCustomObjects.Contains(partType) && placer.MainObject.IsPlacerFree(placer))
                {
                    _targetPlacer = placer;
                    _placePosition = placer.transform.position;
                    _placeYaw = placer.transform.rotation.eulerAngles.y;
                    _canPlace = true;
                }
                return;
            }

            // The cast holds because GetCurrentConstructionItem returns only a custom part, which
            // returned above, or an ItemConstruction.
            var construction = (ItemConstruction) item;
            var aimedConstruction = aimed ? FindConstruction(hit.collider.transform) : null;
            if (aimedConstruction != null)
            {
                var center = aimedConstruction.transform.position;
                var offset = hit.point - center;
                // The larger horizontal offset picks the side. For example, with the centre at
                // (0,0,0) and the hit at (1.2,0.5,-0.4), the side is +X, so a foundation goes to
                // (3,0,0), and a wall goes to (1.5,0,0) with yaw 90 plus CurrentRotation. The
                // height stays that of the centre.
                var alongX = Mathf.Abs(offset.x) > Mathf.Abs(offset.z);
                var direction = alongX ? new Vector3(offset.x >= 0f ? 1f : -1f, 0f, 0f) : new Vector3(0f, 0f, offset.z >= 0f ? 1f : -1f);
                var isWall = construction.ConstructionType == ConstructionObjectType.Wall || construction.ConstructionType == ConstructionObjectType.WallWindow;
                _placePosition = center + direction * (isWall ? ConstructionStep / 2f : ConstructionStep);
                // A wall on an X side is turned 90 degrees so that it runs along that edge.
                _placeYaw = (isWall && alongX ? 90f : 0f) + CurrentRotation;
                _canPlace = true;
                return;
            }

            // When nothing is aimed at, the ground is looked for by casting straight down from a
            // point 4 units ahead of the camera, measured flat. If that ray also misses, _canPlace
            // stays false.
            if (!aimed)
            {
                var forward = camera.forward;
                forward.y = 0f;
                var ahead = camera.position + forward.normalized * GroundPointAhead;
                aimed = Physics.Raycast(new Ray(ahead, Vector3.down), out hit, AimDistance);
            }
            if (aimed)
            {
                _placePosition = hit.point;
                _placeYaw = CurrentRotation;
                _canPlace = true;
            }
        }

        private static ConstructionObject FindConstruction(Transform aimed)
        {
            // Walks up from the hit transform to the nearest ancestor that carries a
            // ConstructionObject.
            for (var t = aimed; t != null; t = t.parent)
            {
                var construction = t.GetComponent<ConstructionObject>();
                if (construction != null)
                {
                    return construction;
                }
            }
            return null;
        }

        private void DestroyGhost()
        {
            if (Ghost != null)
            {
                Destroy(Ghost);
                Ghost = null;
            }
            // Cleared so that selecting the same item again makes the next Update rebuild the
            // ghost.
            _ghostItem = null;
        }
    }
}
