/*
 * Drives a placement preview for farming objects. After Init, Update reruns CanPlace on a timer;
 * CanPlace casts a ray from the screen centre, snaps the hit point to a grid, checks the terrain
 * under four corners and moves the preview there when it fits. The result tints the preview red or
 * green, and IsReady tells callers whether the last position was accepted. FixCurrentHeight
 * toggles holding the snapped height so the object can sit level above sloping ground.
 */
using Assets.Scripts.Models;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers
{
    public class FarmingPlacementController : MonoBehaviour
    {
        public float ObjectHeight;
        public List<Renderer> ChangeColorList;
        public bool IsReady { get; set; }
        public bool IsHeightFixed { get; set; }
        public float FixedHeight { get; set; }

        private PlayerViewController _player;
        private Transform _cachedTransform;
        private bool _isInitialized;
        /// <summary>
        /// The first check runs 0.2 s after Init, and later checks run every 0.1 s.
        /// </summary>
        private float _raycastTimer = 0.2f;
        private bool _lockedColor;
        private BoxCollider _mainCollider;
        private Vector3 _lastCalcPos;

        public void Init(PlayerViewController player)
        {
            _cachedTransform = transform;
            _player = player;
            _mainCollider = GetComponent<BoxCollider>();
            IsHeightFixed = false;
            _isInitialized = true;
        }

        public void FixCurrentHeight()
        {
            if (!IsHeightFixed)
            {
                if (CanPlace())
                {
                    // The CanPlace call above has just refreshed _lastCalcPos, so this stores the
                    // current snapped height.
                    FixedHeight = _lastCalcPos.y;
                    IsHeightFixed = true;
                }
            }
            else
                IsHeightFixed = false;
        }

        private void Update()
        {
            if(!_isInitialized) return;   

            _raycastTimer -= Time.deltaTime;
            if (_raycastTimer <= 0.0f)
            {
                if (CanPlace())
                {
                    UpdateLockedColor(false);
                }
                else
                {
                    UpdateLockedColor(true);
                }
                _raycastTimer = 0.1f;
            }
        }

        private void UpdateLockedColor(bool locked)
        {
            // Colours are rewritten only when the state changes. Since _lockedColor starts false,
            // a valid first result leaves the material colours untouched.
            if (_lockedColor != locked)
            {
                _lockedColor = locked;
                foreach (var r in ChangeColorList)
                {
                    // sharedMaterial is the asset shared by every renderer that uses it, so the
                    // tint shows on all of them; alpha is kept.
                    var alpha = r.sharedMaterial.color.a;
                    if (_lockedColor)
                        r.sharedMaterial.color = new Color(0.8f, 0.1f, 0.0f, alpha);
                    else
                        r.sharedMaterial.color = new Color(0.0f, 0.8f, 0.1f, alpha);
                }   
            }
        }

        private bool CanPlace()
        {
            // Disabling its own collider keeps the ray from hitting the preview itself.
            _mainCollider.enabled = false;
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
            RaycastHit rayHit;
            if (Physics.Raycast(ray, out rayHit, 12.0f))
            {
                const float snapDistance = 1.0f;
                const float heightSnap = 0.2f;
                var height = 0.0f;
                if (IsHeightFixed)
                {
                    height = FixedHeight;
                }
                else
                {
                    // C# % keeps the sign of the dividend, so snapping truncates toward zero: y
                    // 2.35 gives 2.2, x 3.7 gives 3.0 and x -3.7 gives -3.0.
                    height = rayHit.point.y - rayHit.point.y % heightSnap;
                }
                var snappedPoint = new Vector3(rayHit.point.x - rayHit.point.x % snapDistance, height, 
                    (rayHit.point.z - rayHit.point.z % snapDistance));

                // Each corner, 2 units out on x and z, must have terrain within ObjectHeight of
                // the chosen height, and the first corner that fails rejects the spot.
                var groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(snappedPoint.x-2.0f, snappedPoint.y, snappedPoint.z - 2.0f));
                if (Mathf.Abs(groundHeight - height) > ObjectHeight)
                    return false;
                groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(snappedPoint.x + 2.0f, snappedPoint.y, snappedPoint.z - 2.0f));
                if (Mathf.Abs(groundHeight - height) > ObjectHeight)
                    return false;
                groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(snappedPoint.x + 2.0f, snappedPoint.y, snappedPoint.z + 2.0f));
                if (Mathf.Abs(groundHeight - height) > ObjectHeight)
                    return false;
                groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(snappedPoint.x - 2.0f, snappedPoint.y, snappedPoint.z + 2.0f));
                if (Mathf.Abs(groundHeight - height) > ObjectHeight)
                    return false;
                
                _lastCalcPos = snappedPoint;
                _cachedTransform.position = snappedPoint;
                _cachedTransform.localRotation = Quaternion.identity;
                _cachedTransform.up = Vector3.up;
                IsReady = true;
                return true;
            }
            // Only a miss clears IsReady; a failed corner check returns false and leaves IsReady
            // as it was.
            IsReady = false;

            return false;
        }
    }
}
