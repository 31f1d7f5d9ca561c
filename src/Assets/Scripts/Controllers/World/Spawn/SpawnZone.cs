/*
 * Base for spawn zones. Init hides the zone's mesh, caches its ZoneApi, and then lets the subclass
 * roll its spawns in SpawnObjects.
 */
using Assets.Scripts.Controllers.ZoneSystem.ZoneApi;

using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class SpawnZone : MonoBehaviour
    {
        protected GameManager GameManager;
        protected ZoneApi ZoneApi { get; set; }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;

            gameObject.GetComponent<MeshRenderer>().enabled = false;

            // Set before SpawnObjects, which subclasses use to pick random points.
            ZoneApi = gameObject.GetComponent<ZoneApi>();

            SpawnObjects();
        }

        protected virtual void SpawnObjects()
        {
        }
    }
}
