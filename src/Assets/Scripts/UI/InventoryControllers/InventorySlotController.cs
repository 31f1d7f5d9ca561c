/*
 * One slot of an inventory in the UI: it shows the stack held at its index in the bound inventory
 * (or in the player's quick slots). A stack dragged from another slot and dropped here moves into
 * an empty slot, merges into a stack of the same item up to MaxInSlot, or swaps places.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class InventorySlotController : MonoBehaviour
    {
        public UISprite ItemIcon;
        public UILabel AmountLabel;
        public GameObject ConditionObject;
        public UISprite ConditionSprite;
        public InventoryDraggableItem DraggableItem;
        /// <summary>
        /// When true, ItemHolder reads and writes the quick slots instead, and the bound inventory
        /// must then be an Inventory, or the cast in the getter and setter throws.
        /// </summary>
        public bool IsQuickSlot;

        protected GameManager GameManager;
        protected InventoryBase Inventory;
        protected int InventorySlotId;
        /// <summary>
        /// Taken once in Init, so each UpdateView passes the Init-time height to
        /// GameHelper.SetSpriteSizeByHeight, not whatever height the icon has later.
        /// </summary>
        protected int StartImageHeight;

        /// <summary>
        /// InventorySlotId must lie within the chosen list, and null means an empty slot, which
        /// UpdateView and the drag handlers test for. The setter is virtual, and AnotherSlotDropped
        /// reads the value back to see whether an override accepted it.
        /// </summary>
        public virtual ItemHolder ItemHolder
        {
            get
            {
                if (IsQuickSlot)
                {
                    return ((Inventory) Inventory).QuickSlots[InventorySlotId];
                }
                return Inventory.Slots[InventorySlotId];
            }
            set
            {
                if (IsQuickSlot)
                {
                    ((Inventory) Inventory).QuickSlots[InventorySlotId] = value;
                }
                else
                {
                    Inventory.Slots[InventorySlotId] = value;
                }
            }
        }

        private void Awake()
        {
            // The drag image stays hidden until OnDragStart finds an item to show.
            DraggableItem.gameObject.SetActive(false);
        }

        /// <summary>
        /// Must run before ItemHolder or UpdateView is used, as both read Inventory and
        /// InventorySlotId; the condition bar stays hidden until UpdateView decides.
        /// </summary>
        public virtual void Init(GameManager gameManager, InventoryBase inventory, int inventorySlotId)
        {
            GameManager = gameManager;
            InventorySlotId = inventorySlotId;
            Inventory = inventory;
            StartImageHeight = ItemIcon.height;
            if (ConditionObject != null)
            {
                ConditionObject.SetActive(false);
            }
        }

        public void UpdateView()
        {
            ItemHolder itemHolder = ItemHolder;
            if (itemHolder != null)
            {
                ItemIcon.enabled = true;
                ItemIcon.spriteName = itemHolder.Item.Icon;
                GameHelper.SetSpriteSizeByHeight(ItemIcon, StartImageHeight, StartImageHeight);
                // Only stackable items show a count.
                AmountLabel.text = itemHolder.Item.IsStackable ? itemHolder.Amount.ToString() : string.Empty;
                if (ConditionObject != null)
                {
                    ConditionObject.SetActive(itemHolder.Item.IsBreakable);
                    if (itemHolder.Item.IsBreakable)
                    {
                        ConditionSprite.fillAmount = itemHolder.Condition / itemHolder.Item.MaxConditionPoints;
                    }
                }
            }
            else
            {
                ItemIcon.enabled = false;
                AmountLabel.text = string.Empty;
                if (ConditionObject != null)
                {
                    ConditionObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Reached from OnDrop only with a different, non-empty dragged slot, so droppedItem is
        /// never null, while currentItem may be. Three cases follow: move into an empty slot, merge
        /// a matching stackable stack, or swap.
        /// </summary>
        protected virtual void AnotherSlotDropped(InventorySlotController slotContr)
        {
            ItemHolder droppedItem = slotContr.ItemHolder;
            ItemHolder currentItem = ItemHolder;

            if (currentItem == null)
            {
                ItemHolder = droppedItem;
                slotContr.ItemHolder = null;
            }
            else if (currentItem.Item.IsStackable && currentItem.Item.Names.Contains(droppedItem.Item.Names[0]))
            {
                // What does not fit under MaxInSlot stays in the dragged slot.
                int amountToAdd = currentItem.GetFreeItemCapacity(currentItem.Item);
                // Clamped to what the dragged stack holds: with room for 5 and 8 dropped, 5 move
                // and 3 stay; with 2 dropped, both move and the dragged slot is emptied below.
                if (amountToAdd > droppedItem.Amount)
                {
                    amountToAdd = droppedItem.Amount;
                }
                currentItem.Amount += amountToAdd;
                droppedItem.Amount -= amountToAdd;
                if (droppedItem.Amount == 0)
                {
                    slotContr.ItemHolder = null;
                }
            }
            else
            {
                // An equipment slot refuses what does not fit its wear point; then nothing is swapped.
                slotContr.ItemHolder = currentItem;
                // Checking the value read back, rather than assuming the assignment took, lets a
                // refusing setter leave both slots as they were.
                if (slotContr.ItemHolder == currentItem)
                {
                    ItemHolder = droppedItem;
                }
            }

            // Both slots may have changed, so both are redrawn.
            UpdateView();
            slotContr.UpdateView();
        }

        private void OnDrop(GameObject go)
        {
            // NGUI passes the dragged object; a drop of anything that isn't a slot, of this slot
            // onto itself or of an empty slot is ignored.
            InventorySlotController slotContr = go.GetComponent<InventorySlotController>();
            if (slotContr != null && slotContr != this && slotContr.ItemHolder != null)
            {
                AnotherSlotDropped(slotContr);
            }
        }

        private void OnDragStart()
        {
            if (ItemHolder != null)
            {
                DraggableItem.Init(ItemHolder);
                // The drag image starts at its local origin and then moves by each drag delta in
                // OnDrag.
                DraggableItem.transform.localPosition = Vector3.zero;
                DraggableItem.gameObject.SetActive(true);
            }
        }

        private void OnDrag(Vector2 delta)
        {
            if (DraggableItem.gameObject.activeSelf)
            {
                DraggableItem.transform.localPosition += new Vector3(delta.x, delta.y, 0f);
            }
        }

        private void OnDragEnd()
        {
            // Hidden whether or not the drop landed on a slot; moving the item is left to the
            // target's OnDrop.
            DraggableItem.gameObject.SetActive(false);
        }
    }
}
