/*
 * Turns a screen touch into an item pickup. After Initialize supplies the player, Touched casts a
 * ray from the touched pixel, and if it hits a swimming item within 5 units, PickItem converts the
 * item's type into inventory items and destroys the floating object. Loot items draw from a
 * shared, weighted list of item ids.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.CraftResources
{
    public class TouchItemPicker: MonoBehaviour
    {
        private PlayerViewController _player;
        private bool _initialized;

        /// <summary>
        /// Repeated entries act as weights: with 13 entries, wood is drawn with chance 6/13,
        /// seaweed with 3/13 and each other id with 1/13.
        /// </summary>
        private static List<string> _lootItems = new List<string>()
        {
            "wood",
            "wood",
            "wood",
            "wood",
            "wood",
            "wood",
            "seaweed",
            "seaweed",
            "seaweed",
            "nail",
            "seed_palm",
            "raw_potato",
            "bottle",
        };

        public void Initialize(PlayerViewController player)
        {
            _player = player;
            _initialized = true;
        }

        public void Touched(Vector2 touchPos)
        {
            // Touches before Initialize are ignored, because _player would still be null.
            if(!_initialized) return;

            // Touch positions are in pixels, and dividing by the screen size gives the 0..1
            // viewport coordinates that ViewportPointToRay expects, e.g. (540, 960) on a 1080x1920
            // screen becomes the centre (0.5, 0.5).
            var ray = Camera.main.ViewportPointToRay(new Vector3(touchPos.x / Screen.width, touchPos.y / Screen.height, 0.0f));
            RaycastHit rayHit;
            if (_player.RaycastIgnorePlayer(ray, out rayHit, 5.0f))
            {
                if (rayHit.collider != null)
                {
                    var hittedObject = rayHit.collider.gameObject;
                    var hittedSwimItem = hittedObject.GetComponent<SwimmingItemController>();
                    if (hittedSwimItem != null)
                    {
                        PickItem(hittedSwimItem);
                    }
                }
            }
        }

        public void PickItem(SwimmingItemController swimItem)
        {
            if(swimItem.ItemType == SwimmingItemType.Wood) _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood",1));
            if(swimItem.ItemType == SwimmingItemType.ScrapMetal) _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("metal_scrap",1));
            if(swimItem.ItemType == SwimmingItemType.Seaweed) _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("seaweed",1));
            if(swimItem.ItemType == SwimmingItemType.Bottle) _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("bottle",1));
            // The three indices are drawn independently, so one Loot pick can give the same id two
            // or three times.
            if (swimItem.ItemType == SwimmingItemType.Loot)
            {
                var count = _lootItems.Count;
                var ind1 = Random.Range(0, count);
                var ind2 = Random.Range(0, count);
                var ind3 = Random.Range(0, count);
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_lootItems[ind1],1));
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_lootItems[ind2],1));
                _player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem(_lootItems[ind3],1));
            }
            // This runs for every type, including types with no branch above, so the item is
            // removed even when nothing is added.
            swimItem.DestroyItem();
        }
    }
}
