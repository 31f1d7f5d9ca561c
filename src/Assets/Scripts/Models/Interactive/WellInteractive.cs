/*
 * Converts an item placed in its single source slot into that item's "well" conversion results,
 * one unit per StartAction, with no fuel or timer. Use binds the one-slot inventories to the
 * "WellPanel" convert panel, and StartAction writes results and refreshes that panel, so Use must
 * come first. StopAction raises the player's thirst stat. Hits wear down a fixed 300 strength, or
 * end it at once when the item's names include "Crowbar".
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
    public class WellInteractive : MonoBehaviour, IBaseInteractive, IHitable, IInventoryThing, IStartable, IDamageable
    {
        private GameManager _gameManager;
        private ItemConvertPanel _panel;

        private bool _isUsing;

        public InventoryBase SourceInventory = new InventoryBase();
        public InventoryBase DestinationInventory = new InventoryBase();

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public float StrengthPoints { get; set; }

        private void Awake()
        {
            MainGameObject = this.gameObject;
            // Strength is set here on every Awake, so the well always starts at 300.
            StrengthPoints = 300;
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            // With one slot each, StartAction only ever reads slot 0.
            SourceInventory.MaxSlotsAmount = 1;
            DestinationInventory.MaxSlotsAmount = 1;
            SourceInventory.Init();
            DestinationInventory.Init();
        }

        public void StartAction()
        {
            // An empty slot ends the call; a non-resource item, or one whose conversion targets
            // anything else, is left untouched.
            if (SourceInventory.Slots[0] == null)
            {
                return;
            }
            
            var slot = SourceInventory.Slots[0];
            var item = slot.Item as ItemResource;

            if (item != null && item.Conversion != null && item.Conversion.ConverterType == "well")
            {
                foreach (var convert in item.Conversion.ConvertResult)
                {
                    if (!PlaceResult(FactoryManager.ItemHolderFactory.GetItem(convert.Key, convert.Value))) return;
                }
                // One source unit is used per call however many result entries were produced, so a
                // stack of 3 needs three calls; the slot is nulled when it reaches zero.
                slot.Amount -= 1;
                if (slot.Amount == 0)
                {
                    SourceInventory.Slots[0] = null;
                }
                _panel.Refresh();
            }
        }
        
        public void StopAction()
        {
            // Each call passes 1000 to UpdateStat on the player's thirst stat, independent of the
            // inventories.
            _gameManager.LevelManager.Player.PlayerStatsManager.Thirst.UpdateStat(1000);
        }

        // False when the output finds no room; the caller then keeps its input.
        private bool PlaceResult(ItemHolder itemHolder)
        {
            var placed = DestinationInventory.Add(itemHolder);
            _panel.Refresh();
            return placed;
        }
        
        /// <summary>
        /// Shows the inventory panel for "WellPanel" with this well as the startable target, and
        /// binds its inventories to the last convert panel with that name; pvc is not read.
        /// </summary>
        public bool Use(PlayerViewController pvc = null)
        {
            var player = _gameManager.LevelManager.Player; 
            
            var dataForPanel = new Dictionary<string, object>();
            dataForPanel.Add("item_convert_panel", "WellPanel");
            dataForPanel.Add("startable_object", this);

            var inventoryPanel = player.Interface.InventoryPanel;
            inventoryPanel.Show(dataForPanel);

            foreach (var panel in player.Interface.InventoryPanel.ConvertPanels)
            {
                if (panel.PanelName == "WellPanel")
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

        public void Hit(ItemBase item, float damageCoeff)
        {
            StrengthPoints -= item.DamagePoints * damageCoeff;

            // A crowbar overrides the damage result with -1, so the check below always removes the
            // well.
            if (item.Names.Contains("Crowbar"))
            {
                StrengthPoints = -1;
            }
            
            if (StrengthPoints <= 0)
            {
                _gameManager.LevelManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Stone;
        }

        /// <summary>
        /// Reports 0 here and in GetMaxHp, whatever StrengthPoints holds.
        /// </summary>
        public float GetHp()
        {
            return 0;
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
            return 0;
        }

        public List<InventoryBase> GetInventoryList()
        {
            var list = new List<InventoryBase>();
            list.Add(SourceInventory);
            list.Add(DestinationInventory);
            return list;
        }

        /// <summary>
        /// Index 0 is the source and index 1 the destination; null or empty input keeps the current
        /// inventories.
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
    }
}
