namespace Assets.Scripts.Models.Items
{
    using System.Collections.Generic;
    using Controllers;
    using UnityEngine;
    using WorkWithFiles;

    public class ItemBase
    {
        public ItemBase(JSONObject jsonObj = null)
        {
            this.DefaultSpawnPrefab = "default_world_item_prefab";
            this.IsStackable = false;
            this.IsConsumable = false;
            this.IsBreakable = false;
            this.IsUsedUnderwater = false;
            this.IsSelectable = false;
            this.MaxInSlot = 1;
            this.MaxConditionPoints = 0f;
        }

        public List<string> Names { get; protected set; }

        public string LocalizedName { get; protected set; }

        public string LocalizedDescription { get; protected set; }

        public string Icon { get; protected set; }

        public string CategoryIcon { get; protected set; }

        public string DefaultSpawnPrefab { get; protected set; }

        public string Prefab { get; protected set; }

        public bool IsStackable { get; protected set; }

        public bool IsConsumable { get; protected set; }

        public bool IsBreakable { get; protected set; }

        public bool IsUsedUnderwater { get; protected set; }

        public bool IsSelectable { get; protected set; }

        public float MaxConditionPoints { get; protected set; }

        public int MaxInSlot { get; protected set; }

        public float DamagePoints { get; protected set; }

        public ItemCategory ItemCategory { get; protected set; }

        public CraftCategory CraftCategory { get; protected set; }

        public Controllers.LockedData.LockedInt ShopPrice { get; protected set; }

        public float CraftTime { get; protected set; }

        public float CraftPointsToLearn { get; protected set; }

        public bool NeedWorkbench { get; protected set; }

        public Dictionary<string, int> Recipe { get; protected set; }

        public Dictionary<string, int> LeaveAfterUse { get; protected set; }

        public bool IsPackage { get; protected set; }
    }
}
