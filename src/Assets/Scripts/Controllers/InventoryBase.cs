/*
 * Holds a fixed number of ItemHolder slots, where null means empty. Init allocates them, so
 * MaxSlotsAmount must be set first. Add stores a ready-made holder, AddItemsPack spreads an amount
 * over existing stacks and then new holders through the virtual CreateItem, and CreateItem fills
 * the first empty slot. Changes set NeedsRefresh and call OnChange. OnItemAdded is raised only
 * when PlayerInventory is true, and the save model mirrors the slots by index.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class InventoryBase
    {
        /// <summary>
        /// The number of slots that Init creates and that Add and CreateItem scan. It must not
        /// exceed Slots.Count, or indexing throws.
        /// </summary>
        public int MaxSlotsAmount;
        public List<ItemHolder> Slots = new List<ItemHolder>();

        public bool NeedsRefresh { get; set; }
        public bool PlayerInventory { get; set; }

        /// <summary>
        /// Called after Add, Remove and CreateItem, and by AddItemsPack when it merges anything
        /// into existing stacks. Clear does not call it.
        /// </summary>
        public Action OnChange;
        /// <summary>
        /// Receives the item's first name and the amount that was added.
        /// </summary>
        public Action<string, int> OnItemAdded;
        
        public virtual void Init()
        {
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                Slots.Add(null);
            }
        }
        
        #region Adding items in slots

        /// <summary>
        /// Add itemHolder in old etalon mech
        /// </summary>
        /// <param name="item">Add ItemHolder</param>
        /// <returns></returns>
        public bool Add(ItemHolder item)
        {
            if (item == null)
            {
                Debug.LogError("ItemHolder is null");
                return false;
            }
            
            bool added = false;
            
            // Try to add to stack current item holder
            if (item.Item.IsStackable)
            {
                foreach (ItemHolder slotItem in Slots)
                {
                    if (slotItem != null)
                    {
                        if (slotItem.Item.Names.Contains(item.Item.Names[0]))
                        {
                            if (slotItem.Amount + item.Amount <= slotItem.Item.MaxInSlot)
                            {
                                slotItem.Amount += item.Amount;
                                added = true;
                                break;
                            }
                        }
                    }
                }
            }

            // Add in new slot
            if (!added)
            {
                for (int i = 0; i < MaxSlotsAmount; i++)
                {
                    // Only indexes below MaxSlotsAmount are used.
                    if (Slots[i] == null)
                    {
                        Slots[i] = item;
                        added = true;
                        break;
                    }
                }

                if (!added)
                {
                    return false;
                }
            }
            
            NeedsRefresh = true;
            if (OnChange != null)
            {
                OnChange();
            }
            
            if (PlayerInventory && OnItemAdded != null)
            {
                OnItemAdded(item.Item.Names[0], item.Amount);
            }
            return true;
        }

        /// <summary>
        /// Remove from inventory item
        /// </summary>
        /// <param name="item">Removed item</param>
        /// <returns></returns>
        public bool Remove(ItemHolder item)
        {
            if (Slots.Contains(item))
            {
                Slots[Slots.IndexOf(item)] = null;
                NeedsRefresh = true;
                
                if (OnChange != null)
                {
                    OnChange();
                }
                return true;
            }

            return false;
        }
        
        
        /// <summary>
        /// Adds amount of item. Returns amount which is left non-transferable.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="amount"></param>
        /// <returns></returns>
        public int AddItemsPack(ItemBase item, int amount = 1)
        {
            if (item.IsStackable)
            {
                int combined = amount;
                // try to combine with existing
                foreach (ItemHolder itemHolder in Slots)
                {
                    if (itemHolder != null)
                    {
                        if (itemHolder.Item.Names.Contains(item.Names[0]) && amount > 0)
                        {
                            if (itemHolder.Amount + amount <= item.MaxInSlot)
                            {
                                itemHolder.Amount += amount;
                                amount = 0;
                            }
                            else
                            {
                                int amountToAdd = (item.MaxInSlot - itemHolder.Amount);
                                itemHolder.Amount += amountToAdd;
                                amount -= amountToAdd;
                            }
                        }
                    }
                }

                // combined becomes the amount merged into existing stacks. Events here cover only
                // that part, because CreateItem raises its own for each new holder.
                combined -= amount;
                if (combined > 0)
                {
                    NeedsRefresh = true;
                    if (OnChange != null)
                    {
                        OnChange();
                    }
                    if (PlayerInventory && OnItemAdded != null)
                    {
                        OnItemAdded(item.Names[0], combined);
                    }
                }

                if (amount > 0)
                {
                    // MaxInSlot must be positive, because 0 throws DivideByZeroException here. The
                    // remainder stack is created before the full stacks.
                    int reminder = amount % item.MaxInSlot;
                    int fullItemsAmount = 0;
                    if (reminder == 0)
                    {
                        fullItemsAmount = amount / item.MaxInSlot;
                    }
                    else
                    {
                        fullItemsAmount = (amount - reminder) / item.MaxInSlot;
                        
                        if (CreateItem(item, reminder))
                        {
                            amount -= reminder;
                        }
                    }

                    for (int i = 0; i < fullItemsAmount; i++)
                    {
                        if (CreateItem(item, item.MaxInSlot))
                        {
                            amount -= item.MaxInSlot;
                        }
                    }
                        
                }
            }
            else
            {
                // non stackable items. e.g swords with uniq damage
                for (int i = amount, j = 0; j < i; j++)
                {
                    if (CreateItem(item))
                    {
                        amount -= 1;
                    }
                }
            }

            return amount;
        }
        
        /// <summary>
        /// Create new ItemHolder in slots.
        /// </summary>
        /// <param name="item">Created Item</param>
        /// <param name="amount">Amount, default(1)</param>
        /// <param name="ammoAmount">Amount of ammo, default(0)</param>
        /// <returns></returns>
        public virtual bool CreateItem(ItemBase item, int amount = 1, int ammoAmount = 0)
        {
            // Takes the first empty slot below MaxSlotsAmount; amount is stored as given and is
            // not capped at MaxInSlot.
            for (int i = 0; i < MaxSlotsAmount; i++)
            {
                if (Slots[i] == null)
                {
                    Slots[i] = new ItemHolder(item, amount, ammoAmount);
                    if (OnChange != null)
                    {
                        OnChange();
                    }
                    if (PlayerInventory && OnItemAdded != null)
                    {
                        OnItemAdded(item.Names[0], amount);
                    }
                    NeedsRefresh = true;
                    return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Clear all slots
        /// </summary>
        public virtual void Clear()
        {
            // Keeps the list length and raises neither NeedsRefresh nor OnChange.
            for (int i = 0; i < Slots.Count; i++)
            {
                Slots[i] = null;
            }
        }
        
        /// <summary>
        /// Get model for serialization
        /// </summary>
        /// <returns></returns>
        public InventoryBaseSaveModel GetInventoryBaseSaveModel()
        {
            // Items follows the slot order with null for empty slots, and SlotAmount records
            // MaxSlotsAmount.
            InventoryBaseSaveModel inventoryBaseSaveModel = new InventoryBaseSaveModel();
            inventoryBaseSaveModel.Items = new List<ItemHolderSaveModel>();
            inventoryBaseSaveModel.SlotAmount = MaxSlotsAmount;
            foreach (ItemHolder itemHolder in Slots)
            {
                if (itemHolder != null)
                {
                    inventoryBaseSaveModel.Items.Add(itemHolder.GetModel());
                }
                else
                {
                    inventoryBaseSaveModel.Items.Add(null);
                }
            }
            return inventoryBaseSaveModel;
        }
    }
}
