/*
 * Extends InventoryBase with 15 main slots, five quick slots and four equipment slots. CreateItem
 * fills the main slots first and uses the quick slots only as overflow. Because AddItemsPack calls
 * the virtual CreateItem, item packs overflow the same way. The counting, lookup and removal
 * methods scan Slots and then QuickSlots in index order, matching by exact type, by category, or
 * by a name in Names. They never look at equipment slots. IsEnoughPlaceForItems only simulates
 * placement and changes nothing, and GetModel saves all three areas by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers
{
    public class Inventory : InventoryBase
    {
        public enum ItemType
        {
            Rock,
            Wood,
            PureWater,
            MetalHatchet
        }

        /// <summary>
        /// Set together with NeedsRefresh when CreateItem puts an item into a quick slot; nothing
        /// in this class clears it.
        /// </summary>
        public bool NeedsRefreshQuickSlots;

        /// <summary>
        /// The equipment slots are reached only through the slot-id methods and GetModel; no
        /// search, count or removal method includes them.
        /// </summary>
        public ItemHolder HatSlot;
        public ItemHolder VestSlot;
        public ItemHolder PantsSlot;
        public ItemHolder BootsSlot;

        /// <summary>
        /// Starts with five nulls, and null means empty. The methods loop over QuickSlots.Count, so
        /// the number of entries here sets the number of quick slots.
        /// </summary>
        public List<ItemHolder> QuickSlots = new List<ItemHolder>
        {
            null,
            null,
            null,
            null,
            null,
        };
        
        public override void Init()
        {
            // Must be set before base.Init, which adds one null slot per MaxSlotsAmount.
            MaxSlotsAmount = 15;
            base.Init();
        }

        /// <summary>
        /// Only when every main slot is full does it place a new holder in the first empty quick
        /// slot, raising the same notifications as the base plus NeedsRefreshQuickSlots. It returns
        /// false when both areas are full.
        /// </summary>
        public override bool CreateItem(ItemBase item, int amount = 1, int ammoAmount = 0)
        {
            if (!base.CreateItem(item, amount, ammoAmount))
            {
                // Create in quickslots
                for (int i = 0; i < QuickSlots.Count; i++)
                {
                    if (QuickSlots[i] == null)
                    {
                        QuickSlots[i] = new ItemHolder(item, amount, ammoAmount);
                        if (OnChange != null)
                        {
                            OnChange();
                        }
                        if (PlayerInventory && OnItemAdded != null)
                        {
                            OnItemAdded(item.Names[0], amount);
                        }
                        NeedsRefresh = true;
                        NeedsRefreshQuickSlots = true;
                        return true;
                    }
                }
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Set equipment item to defined slot
        /// </summary>
        /// <param name="slotId">Equipment slot id [0-3]</param>
        /// <param name="itemHolder">ItemHolder</param>
        public void SetEquipmentSlotItem(int slotId, ItemHolder itemHolder)
        {
            // An id outside 0-3 is silently ignored, and passing null clears the slot. No change
            // event is raised.
            if (slotId == 0)
            {
                HatSlot = itemHolder;
            }
            if (slotId == 1)
            {
                VestSlot = itemHolder;
            }
            if (slotId == 2)
            {
                PantsSlot = itemHolder;
            }
            if (slotId == 3)
            {
                BootsSlot = itemHolder;
            }
        }
        
        /// <summary>
        /// Get item holder in slot in equipment
        /// </summary>
        /// <param name="slotId">[0-3]</param>
        /// <returns>ItemHolder related in slot. Null if slot is empty or it was wrong id passed</returns>
        public ItemHolder GetEquipmentSlotItem(int slotId)
        {
            if (slotId == 0)
            {
                return HatSlot;
            }
            if (slotId == 1)
            {
                return VestSlot;
            }
            if (slotId == 2)
            {
                return PantsSlot;
            }
            if (slotId == 3)
            {
                return BootsSlot;
            }

            return null;
        }

        /// <summary>
        /// Compares exact runtime types, so instances of subclasses are not counted. Sums over main
        /// and quick slots and returns 0 when nothing matches.
        /// </summary>
        public int GetAmountResourceByType(Type type)
        {
            int result = 0;
            foreach (var item in Slots)
            {
                if (item != null)
                {
                    if (item.Item.GetType() == type)
                    {
                        result += item.Amount;
                    }
                }
            }
            foreach (var item in QuickSlots)
            {
                if (item != null)
                {
                    if (item.Item.GetType() == type)
                    {
                        result += item.Amount;
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Matches a holder when any of its item's Names equals name, so alternative names count
        /// too.
        /// </summary>
        public int GetAmountResourceByName(string name)
        {
            int result = 0;
            foreach (var item in Slots)
            {
                if (item != null)
                {
                    if (item.Item.Names.Contains(name))
                    {
                        result += item.Amount;
                    }
                }
            }
            foreach (var item in QuickSlots)
            {
                if (item != null)
                {
                    if (item.Item.Names.Contains(name))
                    {
                        result += item.Amount;
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Uses only the first name of item, looked up among all names of each holder's item.
        /// </summary>
        public int GetAmountResource(ItemBase item)
        {
            int result = 0;
            foreach (var itemHolder in Slots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(item.Names[0]))
                    {
                        result += itemHolder.Amount;
                    }
                }
            }
            foreach (var itemHolder in QuickSlots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(item.Names[0]))
                    {
                        result += itemHolder.Amount;
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Simulates placing every entry of itemsDict. Empty slots claimed by one entry are
        /// recorded by index, so a later entry cannot count the same empty slot twice. Returns
        /// false as soon as one entry does not fit.
        /// </summary>
        public bool IsEnoughPlaceForItems(Dictionary<ItemBase, int> itemsDict)
        {
            List<int> usedSlotsIds = new List<int>();
            List<int> usedQuickSlotsIds = new List<int>();
            foreach (var itemDict in itemsDict)
            {
                int amount = itemDict.Value;
                
                // Item is stackable
                if (itemDict.Key.IsStackable)
                {
                    // Check is enough place in existing item holders
                    amount -= AmountCanBePlacedInExistingItemHolders(itemDict.Key, itemDict.Value);
                    
                    // Not enough place in exist, need new ItemHolders
                    if (amount > 0)
                    {
                        for (int i = 0; i < Slots.Count; i++)
                        {
                            ItemHolder ih = Slots[i];
                            // A slot counts as empty when its holder is null or holds no item.
                            if (ih == null || ih.Item == null)
                            {
                                if (!usedSlotsIds.Contains(i))
                                {
                                    usedSlotsIds.Add(i);
                                    amount -= itemDict.Key.MaxInSlot;
                                    if (amount <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        
                        // Quick slots are checked only if the main slots did not cover the amount.
                        for (int i = 0; amount > 0 && i < QuickSlots.Count; i++)
                        {
                            ItemHolder ih = QuickSlots[i];
                            if (ih == null || ih.Item == null)
                            {
                                if (!usedQuickSlotsIds.Contains(i))
                                {
                                    usedQuickSlotsIds.Add(i);
                                    amount -= itemDict.Key.MaxInSlot;
                                    if (amount <= 0)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (amount > 0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // Existing stacks already hold the whole amount, so no new slots are
                        // needed.
                        continue;
                    }
                    
                }
                else
                {
                    // Item not stackable
                    for (int i = 0; i < Slots.Count; i++)
                    {
                        ItemHolder ih = Slots[i];
                        if (ih == null || ih.Item == null)
                        {
                            if (!usedSlotsIds.Contains(i))
                            {
                                usedSlotsIds.Add(i);
                                amount -= 1;
                                if (amount <= 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    
                    for (int i = 0; amount > 0 && i < QuickSlots.Count; i++)
                    {
                        ItemHolder ih = QuickSlots[i];
                        if (ih == null || ih.Item == null)
                        {
                            if (!usedQuickSlotsIds.Contains(i))
                            {
                                usedQuickSlotsIds.Add(i);
                                amount -= 1;
                                if (amount <= 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (amount > 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        
        /// <summary>
        /// Calculate free capacity in existing item holders and return this value
        /// </summary>
        /// <param name="item"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        private int AmountCanBePlacedInExistingItemHolders(ItemBase item, int amount)
        {
            int result = amount;
            foreach (ItemHolder itemHolder in Slots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(item.Names[0]))
                    {
                        result -= itemHolder.GetFreeItemCapacity(item);
                        if (result <= 0)
                        {
                            return amount - result;
                        }
                    }
                }
            }
            foreach (ItemHolder itemHolder in QuickSlots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(item.Names[0]))
                    {
                        result -= itemHolder.GetFreeItemCapacity(item);
                        if (result <= 0)
                        {
                            return amount - result;
                        }
                    }
                }
            }

            return amount - result;
        }
        
        /// <summary>
        /// Remove resources according to itemName and amount
        /// </summary>
        /// <param name="itemName"></param>
        /// <param name="amount"></param>
        public void RemoveAmountResourceByName(string itemName, int amount)
        {
            RemoveAmountResource(FactoryManager.ItemBasePool.GetItem(itemName), amount);
        }

        /// <summary>
        /// Remove amount of resources
        /// </summary>
        /// <param name="item"></param>
        /// <param name="amount"></param>
        public void RemoveAmountResource(ItemBase item, int amount)
        {
            for (int i = 0; i < Slots.Count; i++)
            {
                // Checked at the top of each pass, so an amount of 0 or less removes nothing.
                if (amount <= 0)
                {
                    return;
                }
                ItemHolder itemHolder = Slots[i];
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(item.Names[0]))
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            itemHolder.Amount -= amount;
                            if (itemHolder.Amount == 0)
                            {
                                Slots[i] = null;
                            }
                            return;
                        }
                        else
                        {
                            amount -= itemHolder.Amount;
                            Slots[i] = null;
                        }
                    }
                }
            }
            for (int i = 0; i < QuickSlots.Count; i++)
            {
                if (amount <= 0)
                {
                    return;
                }
                ItemHolder itemHolder = QuickSlots[i];
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(item.Names[0]))
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            itemHolder.Amount -= amount;
                            if (itemHolder.Amount == 0)
                            {
                                QuickSlots[i] = null;
                            }
                            return;
                        }
                        else
                        {
                            amount -= itemHolder.Amount;
                            QuickSlots[i] = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first single holder with at least amount. Stacks are not summed, so two
        /// holders of 3 give null for amount 5.
        /// </summary>
        public ItemHolder GetItemHolderByItemName(string itemName, int amount = 1)
        {
            foreach (ItemHolder itemHolder in Slots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(itemName))
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            return itemHolder;
                        }
                    }
                }
            }
            foreach (ItemHolder itemHolder in QuickSlots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.Names.Contains(itemName))
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            return itemHolder;
                        }
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Same search as GetItemHolderByItemName, but matches the exact runtime type instead of a
        /// name.
        /// </summary>
        public ItemHolder GetItemHolder(Type type, int amount = 1)
        {
            foreach (ItemHolder itemHolder in Slots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.GetType() == type)
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            return itemHolder;
                        }
                    }
                }
            }
            foreach (ItemHolder itemHolder in QuickSlots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.GetType() == type)
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            return itemHolder;
                        }
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Find and return all item holders in inventory with entered type and amount
        /// </summary>
        /// <param name="type"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public List<ItemHolder> GetItemHoldersByType(Type type, int amount = 1)
        {
            List<ItemHolder> itemHolders = new List<ItemHolder>();
            foreach (ItemHolder itemHolder in Slots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.GetType() == type)
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            itemHolders.Add(itemHolder);
                        }
                    }
                }
            }
            foreach (ItemHolder itemHolder in QuickSlots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.GetType() == type)
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            itemHolders.Add(itemHolder);
                        }
                    }
                }
            }

            return itemHolders;
        }
        
        /// <summary>
        /// Same filter as GetItemHoldersByType, but compares ItemCategory.
        /// </summary>
        public List<ItemHolder> GetItemHoldersByCategory(ItemCategory category, int amount = 1)
        {
            List<ItemHolder> itemHolders = new List<ItemHolder>();
            foreach (ItemHolder itemHolder in Slots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.ItemCategory == category)
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            itemHolders.Add(itemHolder);
                        }
                    }
                }
            }
            foreach (ItemHolder itemHolder in QuickSlots)
            {
                if (itemHolder != null)
                {
                    if (itemHolder.Item.ItemCategory == category)
                    {
                        if (itemHolder.Amount >= amount)
                        {
                            itemHolders.Add(itemHolder);
                        }
                    }
                }
            }

            return itemHolders;
        }

        /// <summary>
        /// Empty slots are saved as null so that list positions match slot indexes. Equipment is
        /// saved in slot-id order: hat, vest, pants, boots.
        /// </summary>
        public PlayerInventorySaveModel GetModel()
        {
            PlayerInventorySaveModel pism = new PlayerInventorySaveModel();
            for (int i = 0; i < Slots.Count; i++)
            {
                ItemHolder itemHolder = Slots[i];
                if (itemHolder != null)
                {
                    pism.ItemsInSlots.Add(itemHolder.GetModel());
                }
                else
                {
                    pism.ItemsInSlots.Add(null);
                }
            }
            for (int i = 0; i < QuickSlots.Count; i++)
            {
                ItemHolder itemHolder = QuickSlots[i];
                if (itemHolder != null)
                {
                    pism.ItemsInQuickSlots.Add(itemHolder.GetModel());
                }
                else
                {
                    pism.ItemsInQuickSlots.Add(null);
                }
            }
            for (int i = 0; i < 4; i++)
            {
                ItemHolder itemHolder = GetEquipmentSlotItem(i);
                if (itemHolder != null)
                {
                    pism.ItemsInEquipSlots.Add(itemHolder.GetModel());
                }
                else
                {
                    pism.ItemsInEquipSlots.Add(null);
                }
            }
            return pism;
        }
    }
}
