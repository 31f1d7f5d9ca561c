using UnityEngine;

namespace Assets.Scripts.Controllers.CraftResources
{
    /// <summary>
    /// Floating debris: goes with the sea's current (its prefab's Current, metres a second) until it is picked up
    /// or its time is over.
    /// </summary>
    public class SwimmingItemController : MonoBehaviour
    {
        public SwimmingItemType ItemType;
        public Vector3 Current;

        private const float LIFE_TIME = 120f;

        private float _timeToLive;
        private bool _initialized;

        public void Initialize()
        {
            _timeToLive = LIFE_TIME;
            _initialized = true;
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            transform.position += Current * Time.deltaTime;

            _timeToLive -= Time.deltaTime;
            if (_timeToLive <= 0)
            {
                DestroyItem();
            }
        }

        public void DestroyItem()
        {
            Destroy(gameObject);
        }
    }
}
