/*
 * Holds items in one inventory built from MaxSlots and InitialItems, opens it in the interactive
 * HUD panel when used, and scatters its contents into the world when destroyed. Initialization
 * runs once, either from Start when SelfInit is set or from an outside call to Init with the
 * GameManager, and Use relies on it having happened. Undestroyable and Unmoveable switch off
 * damage and carrying, and a saved inventory can replace the spawned one through SetInventoryList.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.HUD.raft;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class InventoryBox : MonoBehaviour, IHitable, IInventoryThing, IMoveable, IBaseInteractive, IDamageable
    {
        public bool IsFounded;
        public float OpeningLuckPointsReward;
        public string Name;
        public int MaxSlots;
        public Dictionary<string, int> InitialItems;
        public bool SelfInit;
        public float StrengthPoints;
        public bool Undestroyable;
        public bool Unmoveable;
        private Transform _oldParentTransform;
        protected GameManager _gameManager;
        private float _maxHp;
        protected InventoryBase _inventory;
        private bool _initialized;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private void Awake()
        {
            MainGameObject = this.gameObject;
        }
        
        private void Start()
        {
            // Without SelfInit, the box waits for Init to be called elsewhere; _maxHp is captured
            // from StrengthPoints either way.
            if (SelfInit)
            {
                FindGameManager();
                Init(_gameManager);
            }
            _maxHp = StrengthPoints;
        }

        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController player = _gameManager.LevelManager.Player;

            // Puts the HUD panel in box mode rather than shop mode and hands it this inventory
            // before calling its Init.
            var hudInteractive = _gameManager.DisplayManager.ShowView("InteractiveHUDPanel") as InteractiveHudPanel;
            hudInteractive.AsShop = false;
            hudInteractive.ShowInventoryBox = true;
            hudInteractive.BoxInventory = _inventory;
            hudInteractive.Init(_gameManager);
            _inventory.NeedsRefresh = true;

            return true;
        }
        
        public bool IsUsing()
        {
            return false;
        }

        private void FindGameManager()
        {
            _gameManager = FindObjectOfType<GameManager>();
        }

        public virtual void Init(GameManager gameManager)
        {
            // Repeat calls are ignored, so the first GameManager passed in is the one kept.
            if (_initialized)
            {
                return;
            }
            _gameManager = gameManager;
            // An unset or empty name becomes "Box".
            if (string.IsNullOrEmpty(Name))
            {
                Name = "Box";
            }
            SpawnInventory();
            _initialized = true;
        }

        public void SpawnInventory(bool forced = false)
        {
            // An existing inventory, such as one set through SetInventoryList, is kept unless
            // forced. Forcing discards it and rebuilds from InitialItems, adding one ItemHolder
            // from the item factory for each key and amount.
            if (_inventory == null || forced)
            {
                _inventory = new Inventory();
                _inventory.MaxSlotsAmount = MaxSlots;
                _inventory.Init();
                if (InitialItems != null)
                {
                    foreach (var kvp in InitialItems)
                    {
                        _inventory.Add(FactoryManager.ItemHolderFactory.GetItem(kvp.Key, kvp.Value));
                    }
                }
            }
        }

        public InventoryBase GetInventory()
        {
            return _inventory;
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Undestroyable boxes ignore hits entirely.
            if (Undestroyable)
                return;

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

        private void SelfDestroy()
        {
            if (Undestroyable)
                return;

            // A box whose Init never ran has no GameManager yet, so it is looked up here before
            // use.
            if (_gameManager == null)
            {
                FindGameManager();
            }

            var currentPosition = gameObject.transform.position;
            // Every filled slot is spawned as a world item at the box's position before the box
            // itself is removed, so its contents are not lost.
            foreach (var slot in _inventory.Slots)
            {
                if (slot != null && slot.Item != null)
                {
                    _gameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(slot, currentPosition, Vector3.zero);
                }
            }
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        public List<InventoryBase> GetInventoryList()
        {
            var list = new List<InventoryBase>();
            // The slot capacity is reset to MaxSlots each time the inventory is handed out.
            _inventory.MaxSlotsAmount = MaxSlots;
            list.Add(_inventory);
            return list;
        }

        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            if (inventoryList != null)
            {
                if (inventoryList.Count > 0)
                {
                    _inventory = inventoryList[0];
                }
            }
        }

        public bool Grab(PlayerViewController player)
        {
            // Unmoveable boxes refuse to be grabbed, and Place then reports success without
            // changing the parent or physics.
            if (Unmoveable)
                return false;

            // Remembers the parent for Place, attaches the box at the carry point with zeroed
            // local offset, and freezes its physics while carried.
            _oldParentTransform = transform.parent;
            transform.parent = player.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        public bool Place()
        {
            if (Unmoveable)
                return true;

            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }
    }
}
