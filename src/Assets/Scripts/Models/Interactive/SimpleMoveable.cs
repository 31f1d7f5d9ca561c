/*
 * Handles carrying for plain props. Grab remembers the parent, attaches the object to the player's
 * carry point and turns off its physics and collider; Place restores the parent, physics and
 * collider. A derived variant adds hit points and fixed interaction answers on top of the same
 * carrying.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class SimpleMoveable : MonoBehaviour, IMoveable
    {
        private Transform _oldParentTransform;

        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            // The collider is optional; when present, it is disabled so the carried object stops
            // colliding while attached, and Place turns it back on.
            var col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = false;
            }

            return true;
        }

        public bool Place()
        {
            // The parent is restored while the world position is kept, so the prop stays where the
            // carry point left it.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            var col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = true;
            }

            return true;
        }
    }
}

/// <summary>
/// Adds damage tracking to a carryable prop. Hit points start at MaxHp in Awake, and each hit
/// lowers them by DamagePoints times damageCoeff; for example, 10 points at 0.5 remove 5. Use
/// always succeeds, and IsUsing is always false.
/// </summary>
public class SimpleMoveableHitable : SimpleMoveable, IHitable, IDamageable, IBaseInteractive
{
    public float MaxHp;

    private float _hp;

    public GameObject MainGameObject { get; set; }
    public int GlobalId { get; set; }
    public bool OneTimeUse { get; set; }

    private void Awake()
    {
        _hp = MaxHp;
        // Marked as one-time use when it wakes.
        OneTimeUse = true;
        MainGameObject = this.gameObject;
    }

    public void Hit(ItemBase item, float damageCoeff)
    {
        _hp -= item.DamagePoints*damageCoeff;
    }

    public MaterialType GetMaterialType()
    {
        return MaterialType.Wood;
    }

    public void SetHp(float newHp)
    {
        _hp = newHp;
    }

    public float GetMaxHp()
    {
        return MaxHp;
    }

    public float GetHp()
    {
        return _hp;
    }

    public bool NeedShowDamage()
    {
        return true;
    }

    private void SelfDestroy()
    {
        GameManager gameManager = FindObjectOfType<GameManager>();
        if (gameManager != null)
        {
            gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }
    }

    public bool Use(PlayerViewController pvc = null)
    {
        return true;
    }

    public bool IsUsing()
    {
        return false;
    }
}
