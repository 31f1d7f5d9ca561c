using UnityEngine;

namespace Assets.Scripts.Controllers.CraftResources
{
    /// <summary>
    /// Floating debris: drifts on the water until it is picked up or its time is over.
    /// </summary>
    public class SwimmingItemController : MonoBehaviour
    {
        public SwimmingItemType ItemType;

        private const float DRIFT_SPEED = 0.5f;
        private const float LIFE_TIME = 120f;

        private Vector3 _driftDirection;
        private float _timeToLive;
        private bool _initialized;

        public void Initialize()
        {
            _driftDirection = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized;
            _timeToLive = LIFE_TIME;
            _initialized = true;
        }

        private void Update()
        {
            if (!_initialized)
            {
                return;
            }

            transform.position += _driftDirection * DRIFT_SPEED * Time.deltaTime;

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
