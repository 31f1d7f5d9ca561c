/*
 * Smelts resources using wood from the source inventory as fuel. While it burns, each item whose
 * conversion targets "furnace" is turned into its results in the destination inventory. Use binds
 * the four-slot inventories to the "FurnacePanel" convert panel, and StartAction lights the
 * furnace. Update counts down burn time; each time it reaches zero, the furnace smelts, takes more
 * wood, and calls StopAction when none is left. Burn time and accumulated energy persist across
 * stops, so a relit furnace resumes from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class FurnaceInteractive : MonoBehaviour, IBaseInteractive, IDamageable, IInventoryThing, IMoveable, IStartable, IHitable
    {
        public ParticleSystem SmokeParticles;
        public GameObject Woods;
        public GameObject LightGameObject;
        public float StrengthPoints;

        /// <summary>
        /// Taken from StrengthPoints in Awake, before any Start or hit, and reported by GetMaxHp.
        /// </summary>
        private float _maxHp;
        private GameManager _gameManager;
        private ItemConvertPanel _panel;
        private Transform _oldParentTransform;

        /// <summary>
        /// Burning seconds available for smelting; each smelted unit costs 10.
        /// </summary>
        private float _energyAccumulated;
        private float _currentBurnOutTime;
        private bool _isBurning;

        private bool _isUsing;
        private bool _isInitialized;

        public InventoryBase SourceInventory = new InventoryBase();
        public InventoryBase DestinationInventory = new InventoryBase();

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private void Awake()
        {
            MainGameObject = this.gameObject;
            _maxHp = StrengthPoints;
        }
        
        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            SourceInventory.MaxSlotsAmount = 4;
            DestinationInventory.MaxSlotsAmount = 4;
            SourceInventory.Init();
            DestinationInventory.Init();
            LightGameObject.SetActive(false);
            _isInitialized = true;
        }
        
        private void Update()
        {
            if (_isBurning)
            {
                var deltaTime = Time.deltaTime;
                // One second of burning adds one unit of energy and removes one second of fuel, so
                // a 10-second wood gives energy for about one smelt.
                _energyAccumulated += deltaTime;
                _currentBurnOutTime -= deltaTime;
                if (_currentBurnOutTime <= 0)
                {
                    // Smelting is checked only when the fuel runs out and before more wood is
                    // taken, so it spends the energy built up under the wood just used up.
                    RefreshCooking();
                    GetSomeFuel();
                    // A value that is still not positive means no wood was found in any slot.
                    if (_currentBurnOutTime <= 0)
                    {
                        StopAction();
                    }
                }
            }
        }
        
        public void StartAction()
        {
            if (_isBurning)
            {
                return;
            }

            // Leftover time from a stop relights the furnace without consuming wood; with none
            // left, it must find wood or stay unlit.
            if (_currentBurnOutTime > 0)
            {
                ActivateBurnEffect();
            }
            else
            {
                GetSomeFuel();
            }
        }

        private void GetSomeFuel()
        {
            // One unit is taken from every wood slot, so wood in three slots adds 30 seconds in a
            // single call; emptied slots are nulled.
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var slot = SourceInventory.Slots[i];
                if (slot != null && slot.Item.Names.Contains("wood") && slot.Amount > 0)
                {
                    slot.Amount -= 1;
                    _currentBurnOutTime += 10;
                    if (slot.Amount == 0)
                    {
                        SourceInventory.Slots[i] = null;
                    }
                    // Depends on _panel having been set by Use.
                    _panel.Refresh();
                    ActivateBurnEffect();
                }
            }
        }

        private void RefreshCooking()
        {
            var hasSomethingToSmelt = false;
            // Only ItemResource items are considered, and only those whose conversion names
            // "furnace".
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                ItemHolder slot = SourceInventory.Slots[i];
                if (slot != null && slot.Amount > 0 && slot.Item is ItemResource)
                {
                    var resource = slot.Item as ItemResource;
                    if (resource.Conversion != null && resource.Conversion.ConverterType == "furnace")
                    {
                        hasSomethingToSmelt = true;
                        // Each slot converts at most one unit per call from shared energy. At
                        // about 10.01 energy, the first eligible slot smelts, 0.01 carries over,
                        // and later slots wait for the next burn-out.
                        if (_energyAccumulated >= 10)
                        {
                            _energyAccumulated -= 10;
                            foreach (var convert in resource.Conversion.ConvertResult)
                            {
                                if (!PlaceResult(FactoryManager.ItemHolderFactory.GetItem(convert.Key, convert.Value))) return;
                            }
                            slot.Amount -= 1;
                            if (slot.Amount == 0)
                            {
                                SourceInventory.Slots[i] = null;
                            }
                            _panel.Refresh();
                        }
                    }
                }
            }
            // Energy is reset when nothing is smeltable, so burning wood alone never stores energy
            // for later.
            if (!hasSomethingToSmelt)
            {
                _energyAccumulated = 0;
            }
        }

        /// <summary>
        /// Clears the flag and hides Woods, the light and the smoke; burn time and energy are left
        /// for StartAction.
        /// </summary>
        public void StopAction()
        {
            _isBurning = false;
            SmokeParticles.Stop();
            Woods.SetActive(false);
            LightGameObject.SetActive(false);
        }

        private void ActivateBurnEffect()
        {
            _isBurning = true;
            SmokeParticles.Play();
            Woods.SetActive(true);
            LightGameObject.SetActive(true);
        }

        // False when the output finds no room; the caller then keeps its input.
        private bool PlaceResult(ItemHolder itemHolder)
        {
            var placed = DestinationInventory.Add(itemHolder);
            _panel.Refresh();
            return placed;
        }
        
        /// <summary>
        /// Shows the inventory panel for "FurnacePanel" with this object as the startable target,
        /// then binds the inventories to the last convert panel with that name; pvc is not read.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player; 
            
            var dataForPanel = new Dictionary<string, object>();
            dataForPanel.Add("item_convert_panel", "FurnacePanel");
            dataForPanel.Add("startable_object", this);

            var inventoryPanel = player.Interface.InventoryPanel;
            inventoryPanel.Show(dataForPanel);

            foreach (var panel in player.Interface.InventoryPanel.ConvertPanels)
            {
                if (panel.PanelName == "FurnacePanel")
                {
                    _panel = panel;
                }
            }

            _panel.SetInventories(SourceInventory, DestinationInventory);

            SourceInventory.NeedsRefresh = true;
            DestinationInventory.NeedsRefresh = true;
            return true;
        }

        public bool IsUsing()
        {
            _isUsing = false;
            return _isUsing;
        }

        /// <summary>
        /// DamagePoints times damageCoeff are subtracted; at zero or below, the furnace is
        /// removed through the world objects creator.
        /// </summary>
        public void Hit(ItemBase item, float damageCoeff)
        {
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Stone;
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

        public List<InventoryBase> GetInventoryList()
        {
            var list = new List<InventoryBase>();
            list.Add(SourceInventory);
            list.Add(DestinationInventory);
            return list;
        }

        /// <summary>
        /// Saved inventories replace the current ones in GetInventoryList order, with the source at
        /// 0 and the destination at 1; null or empty input leaves them unchanged.
        /// </summary>
        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            if (inventoryList != null)
            {
                if (inventoryList.Count > 0)
                {
                    SourceInventory = inventoryList[0];
                    DestinationInventory = inventoryList[1];
                }
            }
        }
        
        private void SelfDestroy()
        {
            _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// Remembers the old parent, attaches the furnace to the player's carry point at zero local
        /// offset, and makes the body kinematic while it is carried.
        /// </summary>
        public bool Grab(PlayerViewController player)
        {
            _oldParentTransform = transform.parent;
            transform.parent = player.CarryObjectPoint.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;

            return true;
        }

        /// <summary>
        /// Restores the old parent while keeping the current world position, and lets physics move
        /// the furnace again.
        /// </summary>
        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;

            return true;
        }
    }
}
