/*
 * Tracks objects placed on the ground by mapping each GameObject to its item name, and registers
 * those with an IBaseInteractive component in the world object pool. Initialize must run before
 * PlaceSavedItems, because restored objects are parented under the root that Initialize creates.
 * GetItemsToSerialize reads Hp, progress, position, rotation and inventory from each object's
 * components. PlaceSavedItems writes the same values back through the same components and
 * re-registers each object through ItemPlaced. A restored object is therefore included in the next
 * save as well.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Class, which keeps track of items placed on the ground
    /// </summary>
    public class GroundPlacedItemsController : MonoBehaviour
    {
        /// <summary>
        /// Parent for objects created by PlaceSavedItems; it stays null until Initialize has run.
        /// </summary>
        private GameObject _groundItemsRoot;

        /// <summary>
        /// Maps each placed object to its item name. Dictionary.Add throws ArgumentException if the
        /// same GameObject is registered twice.
        /// </summary>
        public Dictionary<GameObject, string> PlacedItems = new Dictionary<GameObject, string>();

        public void Initialize()
        {
            // The root sits at the origin with unit scale and no rotation, so it adds no offset to
            // its children.
            _groundItemsRoot = new GameObject("GroundItemsRoot");
            _groundItemsRoot.transform.position = Vector3.zero;
            _groundItemsRoot.transform.localScale = Vector3.one;
            _groundItemsRoot.transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Records the item under the first entry of its Names.
        /// </summary>
        public void ItemPlaced(ItemBase item, GameObject go)
        {
            PlacedItems.Add(go, item.Names[0]);

            // WOrld pool register
            IBaseInteractive iBaseInteractive = go.GetComponent<IBaseInteractive>();
            // Only objects that carry an IBaseInteractive component go into the world pool; others
            // are still tracked in PlacedItems.
            if (iBaseInteractive != null)
            {
                WorldObjectsPool.AddGroundPlacedItem(iBaseInteractive, -1);
            }
        }

        /// <summary>
        /// Does the same as the other overload, but takes the name directly. PlaceSavedItems uses
        /// this one because it already holds the name.
        /// </summary>
        public void ItemPlaced(GameObject go, string itemName)
        {
            PlacedItems.Add(go, itemName);

            // WOrld pool register
            IBaseInteractive iBaseInteractive = go.GetComponent<IBaseInteractive>();
            if (iBaseInteractive != null)
            {
                WorldObjectsPool.AddGroundPlacedItem(iBaseInteractive, -1);
            }
        }

        public void PlaceSavedItems(List<GroundItemSaveModel> items, GameManager gameManager)
        {
            
            // Processes the saved entries in list order, one new object each.
            foreach (GroundItemSaveModel item in items)
            {
                ItemHolder ih = FactoryManager.ItemHolderFactory.GetItem(item.BaseItemName, 1);
                ItemGroundPlaced itemGroundPlaced = ih.Item as ItemGroundPlaced;
                // A saved entry whose item has no template prefab is skipped and is not
                // re-created.
                if (!string.IsNullOrEmpty(itemGroundPlaced.TemplatePrefab))
                {
                    GameObject go = GameResourcesManager.InstantiateFromReference(itemGroundPlaced.Prefab, _groundItemsRoot, false);
                    Vector3 position = item.Position;
                    // Raises the saved height by 0.5 before placing; for example, a saved (10, 2,
                    // 5) is placed at (10, 2.5, 5).
                    position.y += 0.5f;
                    go.transform.position = position;
                    go.transform.rotation = Quaternion.Euler(item.Rotation);

                    // Registers the restored object so that GetItemsToSerialize includes it again.
                    ItemPlaced(go, itemGroundPlaced.Names[0]);

                    // An Hp of 0 or less leaves the prefab's own value. GetItemsToSerialize writes
                    // 0 for objects without IDamageable, so those are not touched here.
                    if (item.Hp > 0)
                    {
                        IDamageable damageable = go.GetComponent<IDamageable>();
                        if (damageable != null)
                        {
                            damageable.SetHp(item.Hp);
                        }
                    }

                    // Only negative progress is ignored; a progress of 0 is applied.
                    if (item.ProgressAmount >= 0)
                    {
                        RaftInteractiveItemController raftInteractiveItemController = go.GetComponent<RaftInteractiveItemController>();
                        if (raftInteractiveItemController != null)
                        {
                            raftInteractiveItemController.SetProgressAmount(item.ProgressAmount);
                        }
                    }

                    IInventoryThing iInventoryThing = go.GetComponent<IInventoryThing>();

                    // InventoryList is null for objects that were saved without IInventoryThing.
                    // Each saved inventory is rebuilt in order and handed over as one list.
                    if (item.InventoryList != null && iInventoryThing != null)
                    {
                        List<InventoryBase> invList = new List<InventoryBase>();
                        foreach (InventoryBaseSaveModel invModel in item.InventoryList.InventoryList)
                        {
                            invList.Add(invModel.BuildInventoryBase());
                        }
                        iInventoryThing.SetInventoryList(invList);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one save model per placed object that still exists, in dictionary enumeration
        /// order.
        /// </summary>
        public List<GroundItemSaveModel> GetItemsToSerialize()
        {
            
            List<GroundItemSaveModel> output = new List<GroundItemSaveModel>();
            foreach (KeyValuePair<GameObject, string> go in PlacedItems)
            {
                // Unity's equality makes a destroyed GameObject compare equal to null, so
                // destroyed objects are left out of the save while staying in PlacedItems.
                if (go.Key == null)
                {
                    continue;
                }

                GroundItemSaveModel groundItemSaveModel = new GroundItemSaveModel();
                
                groundItemSaveModel.BaseItemName = go.Value;

                RaftInteractiveItemController raftInteractiveItemController = go.Key.GetComponent<RaftInteractiveItemController>();
                if (raftInteractiveItemController != null)
                {
                    groundItemSaveModel.ProgressAmount = raftInteractiveItemController.GetProgressAmount();
                }
                
                IDamageable damageable = go.Key.GetComponent<IDamageable>();
                // 0 stands for "no IDamageable", which PlaceSavedItems reads as "don't set Hp".
                groundItemSaveModel.Hp = (damageable != null) ? damageable.GetHp() : 0;
                
                Transform tr = go.Key.transform;
                groundItemSaveModel.Position = tr.transform.position;
                groundItemSaveModel.Rotation = tr.transform.rotation.eulerAngles;
                // Stays null unless the object has an IInventoryThing, which tells PlaceSavedItems
                // to skip restoring an inventory.
                groundItemSaveModel.InventoryList = null;
                IInventoryThing iInventoryThing = go.Key.GetComponent<IInventoryThing>();
                if (iInventoryThing != null)
                {
                    groundItemSaveModel.InventoryList = new InventoryBaseListSaveModel(iInventoryThing.GetInventoryList());
                }
                output.Add(groundItemSaveModel);
            }

            return output;
        }
    }
}
