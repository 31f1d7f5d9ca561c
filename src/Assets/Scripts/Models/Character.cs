/*
 * Base MonoBehaviour for characters. It holds the inventory, the crafting controller and counters
 * for play activity. Unity's Update passes the frame delta to the virtual OnUpdate, so subclasses
 * override OnUpdate and ProcessDeath instead of defining Update.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.PlayerStats;
using Assets.Scripts.UI.Craft;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class Character : MonoBehaviour
    {
        public Inventory Inventory;
        public CraftController CraftController;
        /// <summary>
        /// May be null, because Init allows it to be omitted.
        /// </summary>
        public GameManager GameManager { get; protected set; }
        public PlayerStatsManager PlayerStatsManager { get; protected set; }
        public DateTime StartGameTime { get; set; }
        public TimeSpan TimeDiffSinceLastLogin { get; set; }
        public int TotalSecondsPlayed { get; set; }
        public int PlayerHunted { get; set; }
        public int PlayerMined { get; set; }
        public float PlayerWalked { get; set; }
        public int PlayerBuilded { get; set; }
        public int PlayerFarmed { get; set; }
        public float PlayerDrived { get; set; }

        public int LastAirDropDay { get; set; }
        public bool IsUnderWater { get; set; }
        public bool IsDead { get; protected set; }

        /// <summary>
        /// PlayerStatsManager is created only here, so overrides must call base.Init before using
        /// it.
        /// </summary>
        public virtual void Init(GameManager gameManager = null)
        {
            GameManager = gameManager;
            PlayerStatsManager = new PlayerStatsManager();
            PlayerStatsManager.Initialize(this);
        }

        public virtual void ProcessDeath()
        {
        }

        void Update()
        {
            OnUpdate(Time.deltaTime);
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }
    }
}
