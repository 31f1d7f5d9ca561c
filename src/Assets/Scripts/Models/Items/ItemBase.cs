/*
 * Base item model. The constructor sets defaults: not stackable, not consumable, not breakable,
 * one per slot, zero condition and a fixed world spawn prefab name. Subclasses then fill the
 * protected-set properties from JSON in their own static GetModel factories. ReadCommonFields
 * groups the keys those factories read in common.
 */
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

        /// <summary>
        /// The setters are protected, so values can be assigned only inside ItemBase or a subclass,
        /// as the static GetModel methods do on the instance they create.
        /// </summary>
        public List<string> Names { get; protected set; }

        public string LocalizedName { get; protected set; }

        /// <summary>
        /// Stays null unless a non-empty localized_description is read.
        /// </summary>
        public string LocalizedDescription { get; protected set; }

        public string Icon { get; protected set; }

        public string CategoryIcon { get; protected set; }

        /// <summary>
        /// Set by the constructor to a fixed prefab name, independent of the JSON.
        /// </summary>
        public string DefaultSpawnPrefab { get; protected set; }

        public string Prefab { get; protected set; }

        public bool IsStackable { get; protected set; }

        public bool IsConsumable { get; protected set; }

        public bool IsBreakable { get; protected set; }

        public bool IsUsedUnderwater { get; protected set; }

        public bool IsSelectable { get; protected set; }

        /// <summary>
        /// 0 unless a subclass reads max_condition_points. ItemHolderFactory copies it into a new
        /// holder's Condition.
        /// </summary>
        public float MaxConditionPoints { get; protected set; }

        /// <summary>
        /// 1 from the constructor; several factories overwrite it from max_in_slot.
        /// </summary>
        public int MaxInSlot { get; protected set; }

        public float DamagePoints { get; protected set; }

        public ItemCategory ItemCategory { get; protected set; }

        public CraftCategory CraftCategory { get; protected set; }

        /// <summary>
        /// Each item gets its own new LockedInt before its Value is set, so items never share a
        /// price object.
        /// </summary>
        public Controllers.LockedData.LockedInt ShopPrice { get; protected set; }

        public float CraftTime { get; protected set; }

        public float CraftPointsToLearn { get; protected set; }

        public bool NeedWorkbench { get; protected set; }

        public Dictionary<string, int> Recipe { get; protected set; }

        public Dictionary<string, int> LeaveAfterUse { get; protected set; }

        public bool IsPackage { get; protected set; }

        // The keys that the item data gives every craftable item: names, texts, icon, prefab, price, craft and stack values.
        protected void ReadCommonFields(JSONObject jsonObj)
        {
            Names = jsonObj.GetListStringField("names");
            LocalizedName = jsonObj.GetStringField("localized_name");
            Icon = jsonObj.GetStringField("icon");
            Prefab = jsonObj.GetStringField("prefab");

            string localizedDesc = jsonObj.GetStringField("localized_description");
            if (!string.IsNullOrEmpty(localizedDesc))
            {
                LocalizedDescription = localizedDesc;
            }

            ShopPrice = new Controllers.LockedData.LockedInt();
            ShopPrice.Value = jsonObj.GetIntField("shop_price");
            CraftTime = jsonObj.GetFloatField("craft_time");
            CraftPointsToLearn = jsonObj.GetFloatField("craft_points_to_learn");
            NeedWorkbench = jsonObj.GetBoolField("need_workbench");
            IsStackable = jsonObj.GetBoolField("is_stackable");
            // Passes 1 alongside the key, the same value the constructor sets.
            MaxInSlot = jsonObj.GetIntField("max_in_slot", 1);
            Recipe = jsonObj.GetDictStringInt("recipe");
        }
    }
}
