/*
 * Moves one pooled fish through the water in straight random legs while it is marked busy, and
 * parks it at the origin while it is not. Each leg picks a horizontal direction and a length,
 * shortens the leg at obstacles, and reverses it when ground lies too close below the target. The
 * fish tracks its squared distance to the held rod's water point for the spawner and takes damage
 * through Hit. On death it turns on its side and becomes a raw fish world item.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Underwater
{
    public class FishController : MonoBehaviour, IHitable
    {
        private PlayerViewController _pvc;
        private Transform _cachedTransform;

        /// <summary>
        /// False keeps the fish parked at the origin; SetBusy changes it.
        /// </summary>
        private bool _isBusy;

        public bool IsDead { get; set; }
        public bool NeedToBeFree { get; set; }
        public float SqrDistToFishingRod { get; set; }

        private Vector3 _targetPoint;
        private Vector3 _startPoint;
        private Vector3 _travelDirection;
        private float _travelTime;
        private float _travelTimeFull;
        private float _travelSpeed;

        private float _interPoint;
        private float _travelRange;

        private float _fishHp;

        public void Initialize(GameManager gameManager)
        {
            // The player reference is taken once here and used later by IsFarFromPlayer,
            // RecalculateDistToFishingRod and OnDeath.
            _pvc = gameManager.LevelManager.Player;
            _cachedTransform = transform;
            GetComponent<Animation>().Play();
            // Starting at 1 makes the first busy frame plan a new leg instead of interpolating.
            _interPoint = 1;
            _travelSpeed = 1.5f;
            _fishHp = 8f;
        }

        public bool IsFarFromPlayer()
        {
            // 30 units, squared. A fish 31 units away gives 961 > 900 and counts as far.
            var sqrRad = 30 * 30;
            return (_pvc.CachedTransform.position - _cachedTransform.position).sqrMagnitude > sqrRad;
        }

        public void SetBusy(bool isBusy)
        {
            _isBusy = isBusy;
        }

        public void Hit(ItemBase weapon, float damageCoeff)
        {
            _fishHp -= weapon.DamagePoints * damageCoeff;

            // The IsDead check stops a second lethal hit from running OnDeath again. With 8 hp, a
            // hit of 5 points at coefficient 2 leaves -2 and kills the fish.
            if (_fishHp <= 0 && !IsDead)
            {
                OnDeath();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
        }

        private void Update()
        {
            if (IsDead)
                return;

            if (_fishHp <= 0 && !IsDead)
            {
                OnDeath();
                return;
            }

            // A busy fish alternates between planning a leg once the previous one is done and
            // interpolating along the current one. The frame that plans a leg does not move the
            // fish.
            if (_isBusy)
            {
                //calculate new destination point
                if (_interPoint >= 1)
                {
                   
                    RecalculateMovement();
                }
                else//calculate position
                {
                    _travelTime += Time.deltaTime;
                    // Progress is elapsed time over total leg time and can pass 1, but Lerp
                    // clamps, so the fish stops exactly at the target. A 6 unit leg at speed 1.5
                    // takes 4 seconds.
                    _interPoint = _travelTime/_travelTimeFull;
                    _cachedTransform.position = Vector3.Lerp(_startPoint, _targetPoint, _interPoint);
                }

                RecalculateDistToFishingRod();
            }
            else
            {
                // A free fish is held at the origin every frame.
                _cachedTransform.position = Vector3.zero;
            }


        }

        private void RecalculateDistToFishingRod()
        {
            // Reads the player's current item on each busy frame. Without a raft fishing rod the
            // distance is set to 1000.
            var fishingRodController =
                    _pvc.PlayerEquipmentController.GetCurrentItemController() as RaftFishingRodController;

            if (fishingRodController != null)
            {
                SqrDistToFishingRod = (fishingRodController.PrevInWaterPos - _cachedTransform.position).sqrMagnitude;
            }
            else
            {
                SqrDistToFishingRod = 1000;
            }
        }

        private void RecalculateMovement()
        {
            _startPoint = _cachedTransform.position;
            CalculateTargetPoint(Vector3.zero);
            // There is only one retry. If the first target has ground within 1.5 units below, the
            // reversed direction is used with a newly rolled length, and its depth is not checked.
            if (!IsAcceptableDepth(_targetPoint))
            {
                CalculateTargetPoint(GetNewDirection(_travelDirection));
            }
            _interPoint = 0;
            _travelTime = 0;
            _travelTimeFull = _travelRange / _travelSpeed;
            _cachedTransform.forward = _travelDirection;
        }

        private void CalculateTargetPoint(Vector3 direction)
        {
            // A zero direction means pick a random horizontal one; any other direction is kept.
            if (direction == Vector3.zero)
            {
                var rndDir = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
                direction = rndDir.normalized;
            }

            _travelDirection = direction;

            Ray r = new Ray(_startPoint, direction);
            _travelRange = Random.Range(5f, 10f);

            RaycastHit hit;
            if(Physics.Raycast(r, out hit, _travelRange))
            {
                // An obstacle shortens the leg to 0.2 before the hit, never below zero. A rolled
                // length of 8 with a wall 3 away gives 2.8.
                _travelRange = Mathf.Max(0f, (hit.point - _startPoint).magnitude - 0.2f);
            }

            _targetPoint = _startPoint + direction * _travelRange;
        }

        private bool IsAcceptableDepth(Vector3 pos)
        {
            Ray ray = new Ray(pos, Vector3.down);

            RaycastHit hit;
            // Any collider within 1.5 units below makes the point too shallow.
            if (Physics.Raycast(ray, out hit, 1.5f))
            {
                return false;
            }

            return true;
        }

        private Vector3 GetNewDirection(Vector3 currDir)
        {
            // Reverses the horizontal part: (0.6, 0, 0.8) becomes (-0.6, 0, -0.8).
            currDir.x = -currDir.x;
            currDir.z = -currDir.z;
            return currDir;
        }

        private void OnDeath()
        {
            GetComponent<Animation>().Stop();

            var oldRot = _cachedTransform.localEulerAngles;
            // Rolling 90 degrees about z turns the fish on its side.
            oldRot.z = 90;
            _cachedTransform.localEulerAngles = oldRot;

            // The fish object itself becomes a raw fish world item of quantity 1 and is registered
            // with WorldObjectsPool. It stays in the spawner's pool as a dead fish.
            var wc = gameObject.AddComponent<WorldItem>();
            wc.Init(_pvc.GameManager, FactoryManager.ItemHolderFactory.GetItem("raw_fish", 1));
            WorldObjectsPool.AddWorldItem(wc, -1);

            IsDead = true;
        }
    }
}
