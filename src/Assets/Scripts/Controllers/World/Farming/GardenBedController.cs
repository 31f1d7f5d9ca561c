/*
 * A placed garden bed with one inventory slot that grows a plant from a seed over real time and
 * puts the harvest into that slot. PlantSeed takes a seed from the slot and calls AddPlantByName,
 * which spawns the plant models and sets the finish time. Update calls RefreshGrowTime every two
 * seconds to scale the models by elapsed time and, once growth passes 100%, swap them for the
 * harvested item. Hits lower StrengthPoints and destroy the bed at zero, removing it from
 * FarmingManager. GetModel captures plant, start time, transform and inventory for saving;
 * PlantModel holds per-plant settings read from JSON.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.Farming;
using Assets.Scripts.UI.InventoryControllers;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
    public class GardenBedController : MonoBehaviour, IBaseInteractive, IHitable, IDamageable, IInventoryThing
    {
        public PlantModel CurrentPlant;
        public DateTime PlantTime;
        public DateTime FinishGrowTime;
        /// <summary>
        /// Each place gets its own model when the plant is not single.
        /// </summary>
        public List<GameObject> PlantPlaces;
        /// <summary>
        /// Anchor for the one model of a single plant.
        /// </summary>
        public GameObject PlantPlaceCentral;
        /// <summary>
        /// Set true when the harvest is put in the slot; cleared once a new plant is still below
        /// 100% growth.
        /// </summary>
        public bool IsGrowUpFinished;

        public float StrengthPoints;

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }
        public string BaseItemName { get; set; }

        private float _maxHp;
        private GameManager _gameManager;
        private List<GameObject> _plantsGameObjects;
        private GardenBedPanel _gardenBedPanel;
        /// <summary>
        /// Seconds until the next growth refresh; it starts at 0, so the first Update refreshes at
        /// once.
        /// </summary>
        private float _updateTimer;

        /// <summary>
        /// One slot, set in Init, serves both for seeds going in and for the harvest coming out.
        /// </summary>
        public InventoryBase MainInventory = new InventoryBase();

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _plantsGameObjects = new List<GameObject>();
            MainGameObject = gameObject;
            // Init needs the player's inventory interface to exist already.
            _gardenBedPanel = _gameManager.LevelManager.Player.Interface.InventoryPanel.GardenBedPanel;
            // The slot count is set before MainInventory.Init is called.
            MainInventory.MaxSlotsAmount = 1;
            MainInventory.Init();
            _maxHp = 100;
            StrengthPoints = _maxHp;
            Debug.LogWarning("Placed");
        }

        public void AddPlantByName(string plantName, DateTime plantTime)
        {
            PlantTime = plantTime;
            var farmingManager = _gameManager.LevelManager.FarmingManager;
            var plantPrefab = farmingManager.GetPlantByName(plantName);
            var plantModel = ModelsData.PlantTemplates[plantName];
            // Example: planted at 10:00 with HoursToGrow 1.5 gives 11:30. RefreshGrowTime works
            // out progress from PlantTime and HoursToGrow, not from this value.
            FinishGrowTime = PlantTime.AddHours(plantModel.HoursToGrow);
            CurrentPlant = plantModel;
            // A single plant gets one model at the central place; otherwise one model is spawned
            // per entry in PlantPlaces.
            if (plantModel.IsSingle)
            {
                var go = Instantiate(plantPrefab);
                go.transform.parent = PlantPlaceCentral.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                _plantsGameObjects.Add(go);
            }
            else
            {
                foreach (var plantPlace in PlantPlaces)
                {
                    var go = Instantiate(plantPrefab);
                    go.transform.parent = plantPlace.transform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    _plantsGameObjects.Add(go);
                }
            }

            // Refreshing at once gives the models the right size for the elapsed time, which
            // matters when a loaded plant is already partly or fully grown.
            RefreshGrowTime();
        }

        public void RefreshGrowTime()
        {
            if (CurrentPlant == null)
            {
                return;
            }
            var diff = DateTime.Now.Subtract(PlantTime);
            // Example: HoursToGrow 2 gives 120 minutes, so 30 minutes after planting percent is
            // 0.25; local DateTime.Now is compared with PlantTime.
            var percent = (float)(diff.TotalMinutes / (CurrentPlant.HoursToGrow * 60f));

            if (percent <= 1f)
            {
                // Example: StartSize (0.2,0.2,0.2), EndSize (1,1,1) and percent 0.25 give 0.4 on
                // each axis.
                var size = CurrentPlant.StartSize + (CurrentPlant.EndSize - CurrentPlant.StartSize) * percent;
                foreach (var go in _plantsGameObjects)
                {
                    go.transform.localScale = size;
                }

                if (IsGrowUpFinished)
                {
                    IsGrowUpFinished = false;
                }
            }
            else if (!IsGrowUpFinished && MainInventory.Slots[0] == null)
            {
                // A harvest happens only while the slot is empty; if it is occupied, the grown
                // models keep their last scale and the check repeats each refresh until the slot
                // is cleared.
                _gameManager.LevelManager.Player.PlayerFarmed += 1;
                ItemHolder itemHolder = Models.FactoryManager.ItemHolderFactory.GetItem(CurrentPlant.FinalItemName,
                    CurrentPlant.FinalItemAmount);
                foreach (var plant in _plantsGameObjects)
                {
                    Destroy(plant);
                }
                _plantsGameObjects.Clear();
                CurrentPlant = null;

                // The harvest goes straight into the single slot, and NeedsRefresh flags the
                // inventory for redraw.
                MainInventory.Slots[0] = itemHolder;
                MainInventory.NeedsRefresh = true;
                CurrentPlant = null;
                IsGrowUpFinished = true;
            }
        }

        public bool Use(PlayerViewController pvc = null)
        {
            PlayerViewController player = _gameManager.LevelManager.Player;
            InventoryPanel inventoryPanel = player.Interface.InventoryPanel;

            // The inventory panel gets this bed under the "garden_bed_panel" key.
            Dictionary<string, object> dict = new Dictionary<string, object> { { "garden_bed_panel", this } };

            inventoryPanel.Show(dict);

            MainInventory.NeedsRefresh = true;
            return true;
        }

        public void PlantSeed()
        {
            ItemHolder itemHolder = MainInventory.Slots[0];
            // Only a seed item with a positive amount starts a plant; anything else in the slot
            // does nothing.
            if (itemHolder != null && itemHolder.Item is ItemSeed && itemHolder.Amount > 0)
            {
                ItemSeed itemSeed = itemHolder.Item as ItemSeed;
                AddPlantByName(itemSeed.BasePlant, DateTime.Now);
                // Each planting uses one seed, and the slot is emptied when the last one is used,
                // which leaves room for the harvest.
                itemHolder.Amount--;
                if (itemHolder.Amount <= 0)
                {
                    MainInventory.Slots[0] = null;
                }
                MainInventory.NeedsRefresh = true;
            }
        }

        public bool IsUsing()
        {
            return false;
        }

        private void Update()
        {
            _updateTimer -= Time.deltaTime;
            if (_updateTimer <= 0)
            {
                // Growth is checked every 2 seconds instead of every frame.
                _updateTimer = 2f;
                RefreshGrowTime();
            }
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // Example: DamagePoints 20 with coefficient 1.5 removes 30 of the 100 HP, so four such
            // hits destroy the bed.
            StrengthPoints -= item.DamagePoints * damageCoeff;
            if (StrengthPoints <= 0f)
            {
                SelfDestroy();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Meat;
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
            List<InventoryBase> list = new List<InventoryBase>();
            list.Add(MainInventory);
            return list;
        }

        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            // A null or empty list keeps the current inventory; only the first entry is used.
            if (inventoryList != null && inventoryList.Count > 0)
            {
                MainInventory = inventoryList[0];
            }
        }

        private void SelfDestroy()
        {
            // Unregistering before Destroy stops GetItemsToSerialize from saving this bed.
            _gameManager.LevelManager.FarmingManager.RemoveGardenBed(this);
            Destroy(gameObject);
        }

        public GardenBedSaveModel GetModel()
        {
            var trans = transform;
            GardenBedSaveModel model = new GardenBedSaveModel();
            // string.Empty means no plant, which FarmingManager reads back as an empty bed.
            model.CurrentPlant = CurrentPlant == null ? string.Empty : CurrentPlant.PlantName;
            model.StartTime = PlantTime;
            model.BaseItemName = BaseItemName;
            model.Position = trans.position;
            model.Rotation = trans.localEulerAngles;
            model.InventoryList = new InventoryBaseListSaveModel(GetInventoryList());
            return model;
        }
    }

    /// <summary>
    /// Settings for one plant type read from JSON; PlantName comes from the caller rather than from
    /// the JSON.
    /// </summary>
    public class PlantModel
    {
        public string PlantName;
        public string LocalizedPlantName;
        public bool IsSingle;
        public Vector3 StartSize;
        public Vector3 EndSize;
        public float HoursToGrow;
        public string FinalItemName;
        public int FinalItemAmount;

        public PlantModel(JSONObject json, string plantName)
        {
            PlantName = plantName;
            LocalizedPlantName = json.GetField("localized_name").str;
            IsSingle = json.GetField("is_single").b;
            StartSize = MyJsonHelper.GetVector3Field(json, "start_size");
            EndSize = MyJsonHelper.GetVector3Field(json, "end_size");
            // Growth hours may be fractional, since the JSON number is read as a float.
            HoursToGrow = json.GetField("hours_to_grow").n;
            FinalItemName = json.GetField("final_item_name").str;
            // The harvest amount is cast to int, dropping any fraction.
            FinalItemAmount = (int)json.GetField("final_item_amount").n;
        }
    }
}
