/*
 * Turns inventory additions into short pop-up notifications. OnItemAdded resolves the item by name
 * and AddNotif merges it into a pending map. Update spawns at most one notification every half
 * second from that map and destroys views that report Finished. The inventory subscription taken
 * in OnInitialize is released in OnDestroy.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiAddedInfoItemsView : UiBaseWidget
    {
        public GameObject AddResourceInfoPrefab;

        private readonly List<AddedResourcesNotifView> _currentViews = new List<AddedResourcesNotifView>();
        /// <summary>
        /// Holds the pending amount per item; at most 4 distinct items wait at once.
        /// </summary>
        private readonly Dictionary<ItemBase, int> _queueToShow = new Dictionary<ItemBase, int>();

        private float _timeToNextNotif;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            GameManager.LevelManager.Player.Inventory.OnItemAdded += OnItemAdded;
        }

        private void OnDestroy()
        {
            GameManager.LevelManager.Player.Inventory.OnItemAdded -= OnItemAdded;
        }

        private void OnItemAdded(string itemName, int amount)
        {
            var item = FactoryManager.ItemBasePool.GetItem(itemName);
            if (item != null) AddNotif(item, amount);
        }

        /// <summary>
        /// Repeated adds of a pending item are summed, e.g. wood +3 then wood +2 gives one
        /// notification with 5. A new item that arrives while 4 others are pending is dropped.
        /// </summary>
        public void AddNotif(ItemBase item, int amount)
        {
            if (_queueToShow.ContainsKey(item)) _queueToShow[item] += amount;
            else if(_queueToShow.Count < 4) _queueToShow[item] = amount;
        }

        private void Update()
        {
            // While the half-second gap runs, the method returns early, so finished views are
            // cleaned up only after the gap has elapsed.
            if (_timeToNextNotif > 0)
            {
                _timeToNextNotif -= Time.deltaTime;
                return;
            }
            if (_queueToShow.Count > 0)
            {
                ItemBase item = null;
                // Takes whichever entry the Dictionary enumerates first. Dictionary does not
                // guarantee insertion order, so this need not be the oldest addition.
                foreach (var o in _queueToShow)
                {
                    item = o.Key;
                    break;
                }
                var newInfoItem = SpawnItem();
                newInfoItem.gameObject.transform.localPosition = Vector3.zero;
                newInfoItem.Init(item, _queueToShow[item]);
                _queueToShow.Remove(item);
                _currentViews.Add(newInfoItem);
                _timeToNextNotif = 0.5f;
              
            }

            if (_currentViews.Count > 0)
            {
                // Finished views are collected first and removed afterwards, because removing from
                // _currentViews inside its own foreach would throw.
                var itemsToRemove = new List<AddedResourcesNotifView>();
                foreach (var addedResourcesNotifView in _currentViews)
                {
                    if (addedResourcesNotifView.Finished) itemsToRemove.Add(addedResourcesNotifView);
                }
                foreach (var itemToRemove in itemsToRemove)
                {
                    _currentViews.Remove(itemToRemove);
                    Destroy(itemToRemove.gameObject);
                }
            }
        }

        private AddedResourcesNotifView SpawnItem()
        {
            return NGUITools.AddChild(gameObject, AddResourceInfoPrefab).GetComponent<AddedResourcesNotifView>();
        }
    }
}
