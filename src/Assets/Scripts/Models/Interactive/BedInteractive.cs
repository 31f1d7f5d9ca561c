/*
 * Makes a bed that can be hit, carried and placed. Hits reduce its strength points, and at zero or
 * below it asks the world objects creator to remove it. Grab parents it under the player's carry
 * point and makes it kinematic; Place restores the saved parent and physics.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class BedInteractive : MonoBehaviour, IBaseInteractive, IHitable, IMoveable, IDamageable
    {
        public float StrengthPoints;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        private float _maxHp;
        private GameManager _gameManager;
        private Transform _oldParentTransform;
        private bool _isUsing;

        private void Awake()
        {
            // Set in Awake so that other components can read it before Start runs.
            MainGameObject = gameObject;
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            // Overrides any value set on the component, so every bed starts at 250 and that
            // becomes its maximum.
            StrengthPoints = 250;
            _maxHp = StrengthPoints;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            return true;
        }

        public bool IsUsing()
        {
            return _isUsing;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Example: 20 damage points with a 1.5 coefficient take 250 down to 220.
            StrengthPoints -= item.DamagePoints * damageCoeff;

            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }

        public void SetHp(float newHp)
        {
            StrengthPoints = newHp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public bool Grab(PlayerViewController player)
        {
            _isUsing = true;
            // The current parent is saved so that Place can restore it, which means Grab must come
            // before Place.
            _oldParentTransform = transform.parent;
            transform.parent = player.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            // Kinematic while carried, so physics does not pull it away from the carry point.
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            _isUsing = false;
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }
}
