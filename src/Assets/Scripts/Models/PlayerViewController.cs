/*
 * Drives the first-person player. Init builds the inventory, crafting, player params, respawn
 * point, equipment, movement and interface in a fixed order, and OnUpdate then runs keyboard
 * input, crafting and stat ticks each frame until health reaches zero. Interface buttons become
 * centre-of-view raycasts that use or carry objects, item attacks, jumps and sprint speed changes.
 * GetModel and RestoreDataFromSaveModel turn the player's time, pose, stats, skills, inventory and
 * learned recipes into a PlayerSaveModel and back. Several methods briefly switch colliders off so
 * their raycasts skip the player or a carried object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.Models.SaveModels;
using Assets.Scripts.UI.Craft;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class PlayerViewController : Character
    {
        /// <summary>
        /// Maximum reach, in world units, of the use and carry raycasts from the centre of the
        /// view.
        /// </summary>
        private const float UseDistance = 5f;
        /// <summary>
        /// SprintButtonPressed gives MoveController RunSpeed while sprint is held and WalkSpeed
        /// once it is released.
        /// </summary>
        private const float WalkSpeed = 4f;
        private const float RunSpeed = 8f;

        /// <summary>
        /// CreateWorldObjectFromRecipe spawns dropped ingredients at this object's position.
        /// </summary>
        public GameObject CarryObjectPoint;
        /// <summary>
        /// UseButtonPressed and CarryOrPlace cast their centre-of-view rays from this camera.
        /// </summary>
        public Camera PlayerCamera;

        /// <summary>
        /// OnUpdate polls this only when MoveController is in PC controls mode.
        /// </summary>
        private KeyboardInputController _keyboardInput;
        /// <summary>
        /// The workbench the player is near, set and cleared through SetWorkbench and
        /// UnsetWorkbench; null when there is none.
        /// </summary>
        private WorkbenchController _workbench;

        public Transform CachedTransform { get; private set; }
        public FpsControls MoveController { get; private set; }
        public TouchItemPicker TouchItemPicker { get; private set; }
        public PlayerEquipmentController PlayerEquipmentController { get; private set; }
        public RespawnController RespawnController { get; private set; }
        public PlayerParams PlayerParams { get; private set; }
        public PlayerInterface Interface { get; private set; }

        /// <summary>
        /// The object picked up by an empty-handed attack; null when nothing is carried.
        /// </summary>
        public IMoveable CarriedObject { get; private set; }

        public bool AutoAimMode { get; set; }
        public AnimalController NearAnimal { get; set; }

        /// <summary>
        /// Follows _workbench, so it turns false only when UnsetWorkbench receives the stored
        /// workbench.
        /// </summary>
        public bool IsNearWorkbench
        {
            get { return _workbench != null; }
        }

        /// <summary>
        /// Order matters here. CachedTransform is set before RespawnController is built, because
        /// its constructor copies the current position and rotation as the spawn point. Interface
        /// is made last, so SetWorkbench, UnsetWorkbench and MakeDamage must not run before Init.
        /// </summary>
        public override void Init(GameManager gameManager = null)
        {
            base.Init(gameManager);
            CachedTransform = transform;
            // Start of the current play session; GetModel adds the seconds since then to
            // TotalSecondsPlayed.
            StartGameTime = DateTime.Now;

            Inventory = new Inventory();
            Inventory.PlayerInventory = true;
            Inventory.Init();
            CraftController = new CraftController(this);
            PlayerParams = new PlayerParams(gameManager);
            RespawnController = new RespawnController(this);
            PlayerEquipmentController = new PlayerEquipmentController(this);

            MoveController = GetComponent<FpsControls>();
            MoveController.Initialize();
            // Touch controls on mobile and keyboard elsewhere; OnUpdate reads this flag to decide
            // whether to poll the keyboard.
            MoveController.PcControlsMode = !Application.isMobilePlatform;
            _keyboardInput = GetComponent<KeyboardInputController>();
            TouchItemPicker = GetComponent<TouchItemPicker>();
            TouchItemPicker.Initialize(this);

            Interface = new PlayerInterface();
            Interface.Init(gameManager);
        }

        /// <summary>
        /// Does nothing once the player is dead. Health is checked after the stats update, so a
        /// drain that takes health to 0 or below triggers ProcessDeath in that same frame.
        /// </summary>
        protected override void OnUpdate(float deltaTime)
        {
            if (IsDead)
                return;

            if (MoveController.PcControlsMode)
                _keyboardInput.ProcessInput(this);

            CraftController.Update(deltaTime);
            PlayerStatsManager.Update(deltaTime);
            if (PlayerStatsManager.Health.CurrentValue <= 0f)
            {
                ProcessDeath();
            }
        }

        /// <summary>
        /// IsDead is set first, and it stops OnUpdate on later frames, so death is processed only
        /// once.
        /// </summary>
        public override void ProcessDeath()
        {
            IsDead = true;
            LockMovement(true);
            var deadView = GameManager.DisplayManager.ShowView("DeadView");
            deadView.Init(GameManager);
        }

        #region Save and load

        public PlayerSaveModel GetModel()
        {
            var gameTime = GameManager.LevelManager.WorldController.GameTimeController;
            var model = new PlayerSaveModel();
            model.SaveVersion = SaveLoadManager.SaveVersion;
            model.CurrentCycleTime = gameTime.GetCurrentCycleTime();
            model.CurrentGameDay = gameTime.GetCurrentGameDay();
            model.LogoutTs = DateTime.Now;
            // Example: 3600 seconds from earlier sessions plus a session started 125.7 seconds ago
            // gives 3725; the cast drops the fraction.
            model.TotalSecondsPlayed = TotalSecondsPlayed + (int) DateTime.Now.Subtract(StartGameTime).TotalSeconds;
            model.LastAirDropDay = LastAirDropDay;
            model.CurrentScene = GameManager.LevelManager.CurrentScene;
            model.Position = CachedTransform.position;
            model.Rotation = CachedTransform.rotation.eulerAngles;
            model.Stats = PlayerStatsManager.GetStatsModel();
            model.Skills = PlayerStatsManager.GetSkillsModel();
            model.PlayerInventory = Inventory.GetModel();
            model.LearnedItems = Interface.InventoryPanel.CraftPanel.GetLearnedItems();
            return model;
        }

        /// <summary>
        /// Call this after Init, because it uses MoveController, Inventory and Interface.
        /// </summary>
        public void RestoreDataFromSaveModel(PlayerSaveModel model)
        {
            // The session start is reset here because TotalSecondsPlayed now holds the saved
            // total; without the reset, time played before the restore would be counted twice.
            StartGameTime = DateTime.Now;
            TotalSecondsPlayed = model.TotalSecondsPlayed;
            LastAirDropDay = model.LastAirDropDay;
            // The real time the game was closed, from the save's logout timestamp to now.
            TimeDiffSinceLastLogin = DateTime.Now.Subtract(model.LogoutTs);

            // After travel the model was saved on the island left behind, so the player keeps the
            // place where this island starts them.
            if (model.CurrentScene == GameManager.LevelManager.CurrentScene)
            {
                CachedTransform.position = model.Position;
                CachedTransform.rotation = Quaternion.Euler(model.Rotation);
                // After the transform is moved, the stored look angles are cleared, and
                // MoveController is initialized and its control mode set again, as in Init.
                MoveController.RotationX = 0f;
                MoveController.RotationY = 0f;
                MoveController.Initialize();
                MoveController.PcControlsMode = !Application.isMobilePlatform;
            }

            PlayerStatsManager.RestoreFromModel(model.Stats, model.Skills);
            RestoreInventory(model.PlayerInventory);
            // The craft panel was made in Init, before the level's save is applied.
            Interface.InventoryPanel.CraftPanel.AddLearnedItems(model.LearnedItems);
        }

        /// <summary>
        /// Slots are filled by index, so saved entry i goes to slot i. A null entry empties its
        /// slot, and slots past the saved count keep what they held. The refresh flags and OnChange
        /// are raised once, after all three groups are filled.
        /// </summary>
        private void RestoreInventory(PlayerInventorySaveModel model)
        {
            for (int i = 0; i < model.ItemsInSlots.Count; i++)
            {
                Inventory.Slots[i] = GetItemHolder(model.ItemsInSlots[i]);
            }
            for (int i = 0; i < model.ItemsInQuickSlots.Count; i++)
            {
                Inventory.QuickSlots[i] = GetItemHolder(model.ItemsInQuickSlots[i]);
            }
            for (int i = 0; i < model.ItemsInEquipSlots.Count; i++)
            {
                Inventory.SetEquipmentSlotItem(i, GetItemHolder(model.ItemsInEquipSlots[i]));
            }
            Inventory.NeedsRefresh = true;
            Inventory.NeedsRefreshQuickSlots = true;
            if (Inventory.OnChange != null)
            {
                Inventory.OnChange();
            }
        }

        /// <summary>
        /// A null save entry stands for an empty slot and gives a null holder without calling the
        /// factory.
        /// </summary>
        private static ItemHolder GetItemHolder(ItemHolderSaveModel model)
        {
            return model == null ? null : FactoryManager.ItemHolderFactory.GetItem(model);
        }

        #endregion

        #region Controls

        public void LockMovement(bool needLock)
        {
            MoveController.Locked = needLock;
        }

        /// <summary>
        /// Toggles the inventory; opening it passes a craft_panel flag set to true to the panel's
        /// Show.
        /// </summary>
        public void InventoryButtonClicked(GameObject go)
        {
            var inventoryPanel = Interface.InventoryPanel;
            if (inventoryPanel.IsShowing)
            {
                inventoryPanel.Close();
            }
            else
            {
                inventoryPanel.Show(new Dictionary<string, object> {{"craft_panel", true}});
            }
        }

        // Uses the object the player looks at when the button goes down.
        public void UseButtonPressed(GameObject go, bool pressed)
        {
            // Acts on the press only, not on the release.
            if (!pressed)
                return;

            // Viewport point (0.5, 0.5) is the centre of the camera's view, so the ray follows the
            // crosshair.
            var ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit rayHit;
            if (RaycastIgnorePlayer(ray, out rayHit, UseDistance))
            {
                // Only the hit collider's own GameObject is checked for IBaseInteractive; a
                // component on a parent is not found.
                var interactive = rayHit.collider.gameObject.GetComponent<IBaseInteractive>();
                if (interactive != null)
                {
                    interactive.Use(this);
                }
            }
        }

        /// <summary>
        /// An equipped item with a controller attacks; with none, the click carries or places an
        /// object instead.
        /// </summary>
        public void AttackButtonClicked(GameObject go)
        {
            var itemController = PlayerEquipmentController.GetCurrentItemController();
            if (itemController != null)
            {
                itemController.Attack();
            }
            else
            {
                CarryOrPlace();
            }
        }

        // With empty hands the attack picks up the movable object ahead, and puts down what is carried.
        private void CarryOrPlace()
        {
            if (CarriedObject != null)
            {
                // The method returns after placing, so the same click never also grabs something.
                CarriedObject.Place();
                // The cast needs the IMoveable to be a MonoBehaviour; any other implementation
                // throws InvalidCastException here.
                DropToGround(((MonoBehaviour) CarriedObject).transform);
                CarriedObject = null;
                return;
            }
            var ray = PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit rayHit;
            if (RaycastIgnorePlayer(ray, out rayHit, UseDistance))
            {
                var moveable = rayHit.collider.gameObject.GetComponent<IMoveable>();
                // Grab may refuse, and then nothing is carried.
                if (moveable != null && moveable.Grab(this))
                {
                    CarriedObject = moveable;
                }
            }
        }

        /// <summary>
        /// Snaps an object onto whatever lies up to 10 units below its position; if nothing is hit,
        /// the object stays where it is.
        /// </summary>
        private static void DropToGround(Transform placed)
        {
            // The object's enabled colliders are switched off so the downward ray cannot hit the
            // object itself. Only those colliders are switched back on, so any that were already
            // disabled stay disabled.
            var ownColliders = placed.GetComponentsInChildren<Collider>().Where(c => c.enabled).ToList();
            ownColliders.ForEach(c => c.enabled = false);
            RaycastHit hit;
            if (Physics.Raycast(new Ray(placed.position, Vector3.down), out hit, 10f))
            {
                placed.position = hit.point;
            }
            ownColliders.ForEach(c => c.enabled = true);
        }

        public void JumpButtonClicked(GameObject go)
        {
            MoveController.Jump = true;
        }

        public void SprintButtonPressed(GameObject go, bool pressed)
        {
            // Holding sprint gives speed 8; releasing it gives 4.
            MoveController.RunMode = pressed;
            MoveController.Speed = pressed ? RunSpeed : WalkSpeed;
        }

        // No item of the game takes ammo yet, so there is nothing to reload.
        public void ReloadButtonClicked(GameObject go)
        {
        }

        #endregion

        // A raycast that does not stop on the player's own colliders.
        public bool RaycastIgnorePlayer(Ray ray, out RaycastHit rayHit, float distance)
        {
            // Collects only the enabled colliders on the player and its children, so colliders
            // that were off beforehand stay off afterwards.
            var ownColliders = GetComponentsInChildren<Collider>().Where(c => c.enabled).ToList();
            foreach (var ownCollider in ownColliders)
            {
                ownCollider.enabled = false;
            }
            // The player's colliders are off at this point, so a ray that starts inside the player
            // is not stopped by them.
            var result = Physics.Raycast(ray, out rayHit, distance);
            foreach (var ownCollider in ownColliders)
            {
                ownCollider.enabled = true;
            }
            return result;
        }

        public void SetUnderwaterMode(bool underWater)
        {
            IsUnderWater = underWater;
        }

        /// <summary>
        /// Keeps only the latest workbench entered; entering a second one replaces the first.
        /// </summary>
        public void SetWorkbench(WorkbenchController workbench)
        {
            _workbench = workbench;
            Interface.MainHud.EnableWorkbenchMarker(true);
        }

        public void UnsetWorkbench(WorkbenchController workbench)
        {
            // Clears only when the player leaves the stored workbench. Example: enter A, then B (B
            // is stored), then leave A; B stays set and the marker stays on.
            if (_workbench == workbench)
            {
                _workbench = null;
                Interface.MainHud.EnableWorkbenchMarker(false);
            }
        }

        /// <summary>
        /// Lowers health by the damage; the next OnUpdate detects death when health is 0 or below.
        /// </summary>
        public void MakeDamage(float damage)
        {
            PlayerStatsManager.Health.UpdateStat(-damage);
            Interface.MainHud.ShowDamageEffect();
        }

        // Drops the ingredients of an item as world items beside the player, e.g. when a built
        // part breaks.
        public void CreateWorldObjectFromRecipe(ItemBase item)
        {
            // Makes one world item per recipe entry from its key and value, all at
            // CarryObjectPoint with zero rotation.
            foreach (var recipePair in item.Recipe)
            {
                var itemHolder = FactoryManager.ItemHolderFactory.GetItem(recipePair.Key, recipePair.Value);
                GameManager.LevelManager.WorldObjectsCreator.CreateWorldItem(itemHolder, CarryObjectPoint.transform.position, Vector3.zero, -1);
            }
        }
    }
}
