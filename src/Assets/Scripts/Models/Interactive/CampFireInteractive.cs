/*
 * Burns wood from its source inventory to keep a fire lit. While lit, it turns food items whose
 * conversion targets "campfire" into their results in the destination inventory. Use opens the
 * shared inventory UI and binds the matching convert panel, and StartAction and StopAction then
 * light and put out the fire. Update spends burn time every frame; each time the fuel runs out, it
 * first tries to cook with the energy gathered so far and then pulls more wood. The methods share
 * the burn time, the accumulated energy and the burning flag, and Use must have bound the panel
 * before fuel or cooking touch it.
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
    public class CampFireInteractive : MonoBehaviour, IBaseInteractive, IHitable, IDamageable, IInventoryThing, IMoveable, IStartable
    {
        public ParticleSystem SmokeParticles;
        public GameObject LightGameObject;
        public AudioSource AudioSource;
        public GameObject CampFirePanelPrefab;
        public float StrengthPoints;

        /// <summary>
        /// Copied from StrengthPoints in Start, so it holds the inspector value before any hit;
        /// GetMaxHp reports it.
        /// </summary>
        private float _maxHp;
        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private ItemConvertPanel _panel;

        /// <summary>
        /// Seconds spent burning since cooking last used energy or found nothing to cook;
        /// RefreshCooking spends it 20 at a time.
        /// </summary>
        private float _energyAccumulated;
        /// <summary>
        /// Seconds of fuel left; each wood adds 10, and it can dip slightly below zero because a
        /// whole frame's deltaTime is subtracted at once.
        /// </summary>
        private float _currentBurnOutTime;
        private bool _isBurning;

        private bool _isUsing;

        public InventoryBase SourceInventory = new InventoryBase();
        public InventoryBase DestinationInventory = new InventoryBase();

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private void Awake()
        {
            MainGameObject = this.gameObject;
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            // Both inventories are sized to two slots before Init.
            SourceInventory.MaxSlotsAmount = 2;
            DestinationInventory.MaxSlotsAmount = 2;
            SourceInventory.Init();
            DestinationInventory.Init();
            LightGameObject.SetActive(false);
            _maxHp = StrengthPoints;
        }

        private void Update()
        {
            if (_isBurning)
            {
                var deltaTime = Time.deltaTime;
                // Energy and burn time move together, so one wood's 10 seconds yields about 10
                // energy.
                _energyAccumulated += deltaTime;
                _currentBurnOutTime -= deltaTime;
                if (_currentBurnOutTime <= 0)
                {
                    // Cooking is checked only when the fuel runs out, not every frame, and before
                    // refuelling, so it spends the energy gathered under the wood just used up.
                    RefreshCooking();
                    GetSomeFuel();
                    // A value still at or below zero means GetSomeFuel found no wood, so the fire
                    // goes out; the small deficit stays and is absorbed when the next wood adds
                    // 10, e.g. -0.02 becomes 9.98.
                    if (_currentBurnOutTime <= 0)
                    {
                        _isBurning = false;
                        SmokeParticles.Stop();
                        LightGameObject.SetActive(false);
                        AudioSource.Stop();
                    }
                }
            }
        }

        public void StartAction()
        {
            // Calling again while lit does nothing, so repeated starts never consume extra wood.
            if (_isBurning)
            {
                return;
            }

            // Time left over from a StopAction relights the fire without using wood; otherwise
            // wood must be found, and with none the fire stays unlit.
            if (_currentBurnOutTime > 0)
            {
                ActivateBurnEffect();
            }
            else
            {
                GetSomeFuel();
            }
        }

        /// <summary>
        /// Only the flag and effects are cleared; burn time and energy are kept, so StartAction can
        /// resume from them.
        /// </summary>
        public void StopAction()
        {
            _isBurning = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            AudioSource.Stop();
        }

        private void GetSomeFuel()
        {
            // Every slot holding wood gives up one unit, so two wood slots add 20 seconds in a
            // single call; an emptied slot is set to null.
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
                    // _panel is assigned in Use, so fuel is only taken after the panel has been
                    // bound.
                    _panel.Refresh();
                    ActivateBurnEffect();

                    // The unlock is requested for every wood consumed, not only the first.
                    _gameManager.DataManager.SocialManager.AchievementsController.Unlock(AchievementType.Firemage);
                }
            }
        }

        private void ActivateBurnEffect()
        {
            _isBurning = true;
            SmokeParticles.Play();
            LightGameObject.SetActive(true);
            AudioSource.Play();
        }

        private void RefreshCooking()
        {
            // Set when any slot holds campfire-convertible food, whether or not there was enough
            // energy to convert it.
            var hasSomethingToCook = false;
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                ItemHolder slot = SourceInventory.Slots[i];
                if (slot != null && slot.Amount > 0 && slot.Item is ItemFood)
                {
                    var food = slot.Item as ItemFood;

                    if (food.Conversion != null && food.Conversion.ConverterType == "campfire")
                    {
                        hasSomethingToCook = true;
                        // Each eligible slot converts at most one unit per call, and all slots
                        // draw on the same energy. With 25 energy and two food slots, only the
                        // first converts and 5 carries over. One wood alone gives about 10 energy,
                        // so nothing cooks until a second wood brings the total near 20.
                        if (_energyAccumulated >= 20)
                        {
                            _energyAccumulated -= 20;
                            foreach (var convert in food.Conversion.ConvertResult)
                            {
                                // Each result entry is a key and amount passed to the item
                                // factory, so one food unit can yield several stacks.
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
            // With nothing to cook, the energy is thrown away, so fuel burned before food is added
            // never counts toward cooking.
            if (!hasSomethingToCook)
            {
                _energyAccumulated = 0;
            }
        }

        // False when the output finds no room; the caller then keeps its input.
        private bool PlaceResult(ItemHolder itemHolder)
        {
            var placed = DestinationInventory.Add(itemHolder);
            _panel.Refresh();
            return placed;
        }

        /// <summary>
        /// Shows the inventory panel with the panel name and this object as the startable target,
        /// then binds the inventories to the convert panel named "CampfirePanel"; if several panels
        /// match, the last one wins. The pvc argument is not read.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player; 
            
            var dataForPanel = new Dictionary<string, object>();
            dataForPanel.Add("item_convert_panel", "CampfirePanel");
            dataForPanel.Add("startable_object", this);

            var inventoryPanel = player.Interface.InventoryPanel;
            inventoryPanel.Show(dataForPanel);

            foreach (var panel in player.Interface.InventoryPanel.ConvertPanels)
            {
                if (panel.PanelName == "CampfirePanel")
                {
                    _panel = panel;
                }
            }

            _panel.SetInventories(SourceInventory, DestinationInventory);

            SourceInventory.NeedsRefresh = true;
            DestinationInventory.NeedsRefresh = true;
            return true;
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool IsUsing()
        {
            _isUsing = false;
            return _isUsing;
        }

        /// <summary>
        /// Subtracts the item's DamagePoints times damageCoeff; at zero or below, the
        /// campfire is removed through the world objects creator.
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

        public List<InventoryBase> GetInventoryList()
        {
            var list = new List<InventoryBase>();
            list.Add(SourceInventory);
            list.Add(DestinationInventory);
            return list;
        }

        /// <summary>
        /// Index 0 becomes the source and index 1 the destination, matching GetInventoryList; a
        /// null or empty list keeps the current inventories.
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

        /// <summary>
        /// Remembers the current parent, attaches the object to the player's carry point with
        /// zeroed local position and rotation, and makes it kinematic so physics does not move it
        /// while carried.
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
        /// Assigning the parent keeps the world position, so the object is left where the carry
        /// point was, and physics takes over again.
        /// </summary>
        public bool Place()
        {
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
