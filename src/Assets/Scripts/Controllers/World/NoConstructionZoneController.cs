/*
 * Hides the zone's mesh on Awake, so the zone stays in the scene without being drawn.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class NoConstructionZoneController : MonoBehaviour
    {
        void Awake()
        {
            var meshRenderer = GetComponent<MeshRenderer>();
            if (meshRenderer != null)
            {
                meshRenderer.enabled = false;
            }
        }
    }
}
