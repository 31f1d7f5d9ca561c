/*
 * Each frame after Init, casts three rays, up to 5 units long, from the main camera. One goes
 * through the screen centre, one through a point 4% of the height below it and one through a point
 * 4% of the width left of it. The object is moved to the centre hit, lifted by ObjectHeight, and
 * tilted to match the surface spanned by the three hits.
 */
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class GroundPlacementItemController : MonoBehaviour
    {
        /// <summary>
        /// Height added to the y of the centre hit point.
        /// </summary>
        public float ObjectHeight;
        
        private PlayerViewController _player;
        private Transform _cachedTransform;
        /// <summary>
        /// Update does nothing until Init has set this flag.
        /// </summary>
        private bool _isInitialized;
        
        public void Init(PlayerViewController player)
        {
            _cachedTransform = transform;
            _player = player;
            _isInitialized = true;
        }
        
        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }
            
            Ray rayCenter = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            Ray rayUp = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.46f, 0));
            Ray rayLeft = Camera.main.ViewportPointToRay(new Vector3(0.46f, 0.5f, 0));

            // All three rays must hit; if any misses, the object keeps its last position and tilt.
            if (Physics.Raycast(rayCenter, out var hitCenter, 5) && Physics.Raycast(rayUp, out var hitUp, 5) && Physics.Raycast(rayLeft, out var hitLeft, 5))
            {
                Vector3 vecUp = hitUp.point - hitCenter.point;
                Vector3 vecLeft = hitLeft.point - hitCenter.point;

                _cachedTransform.transform.position = new Vector3(hitCenter.point.x, hitCenter.point.y + ObjectHeight, hitCenter.point.z);
                // The cross product of the two surface vectors approximates the surface normal. On
                // flat ground ahead, vecUp ≈ (0,0,-1) and vecLeft ≈ (-1,0,0), which gives (0,1,0).
                // Swapping the operands would flip the object upside down.
                _cachedTransform.transform.transform.up = Vector3.Cross(vecUp, vecLeft);
            }
        }
    }
}
