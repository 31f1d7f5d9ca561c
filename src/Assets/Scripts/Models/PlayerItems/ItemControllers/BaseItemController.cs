using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class BaseItemController : MonoBehaviour
    {
        private const float HitDistance = 3f;

        protected PlayerViewController Player;

        public ItemHolder SelectedItem { get; private set; }

        public virtual void Init(PlayerViewController player, ItemHolder selectedItem)
        {
            Player = player;
            SelectedItem = selectedItem;
        }

        // The item leaves the hands: what the controller put in the world goes.
        public virtual void Deselect()
        {
        }

        // One of the item in hand is used up; the last one leaves the inventory and the hands.
        protected void TakeOneFromHands()
        {
            var inventory = Player.Inventory;
            SelectedItem.Amount--;
            if (SelectedItem.Amount <= 0)
            {
                var quickSlot = inventory.QuickSlots.IndexOf(SelectedItem);
                if (quickSlot >= 0)
                {
                    inventory.QuickSlots[quickSlot] = null;
                }
                else
                {
                    inventory.Remove(SelectedItem);
                }
                Player.PlayerEquipmentController.SelectItem(null);
            }
            inventory.NeedsRefresh = true;
            inventory.NeedsRefreshQuickSlots = true;
        }

        // Hits what the player looks at with the item in hand.
        public virtual void Attack()
        {
            var ray = Player.PlayerCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            RaycastHit rayHit;
            if (Player.RaycastIgnorePlayer(ray, out rayHit, HitDistance))
            {
                // A part of an object (a construction's placer) takes the hit for the object.
                for (var hitTransform = rayHit.collider.transform; hitTransform != null; hitTransform = hitTransform.parent)
                {
                    var hitable = hitTransform.GetComponent<IHitable>();
                    if (hitable != null)
                    {
                        hitable.Hit(SelectedItem.Item, 1f);
                        break;
                    }
                }
            }
        }
    }
}
