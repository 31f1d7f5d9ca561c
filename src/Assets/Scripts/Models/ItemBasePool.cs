/*
 * Looks up item models by string id in the two catalogues in ModelsManager.ModelsData, trying
 * AllItems before ShopItems. A map from int ids to string ids is created lazily on the first
 * int-based call. GetItemBaseByIntId converts an int id to its string id through that map and then
 * hands it to GetItem.
 */
namespace Assets.Scripts.Models
{
    using System.Collections.Generic;
    using Controllers;
    using Models.Items;
    using UnityEngine;

    public class ItemBasePool
    {
        /// <summary>
        /// Null until the first int-based call; either int method creates it on demand.
        /// </summary>
        private Dictionary<int, string> _itemBaseIdDictionary;

        public ItemBasePool()
        {
        }

        private void FillItemBaseIds()
        {
            this._itemBaseIdDictionary = new Dictionary<int, string>();
        }

        public ItemBase GetItemBaseByIntId(int id)
        {
            if (this._itemBaseIdDictionary == null)
            {
                this.FillItemBaseIds();
            }

            // An int id missing from the map gives null without any log entry, unlike a miss in
            // GetItem.
            if(this._itemBaseIdDictionary.ContainsKey(id))
            {
                return this.GetItem(this._itemBaseIdDictionary[id]);
            }

            return null;
        }

        public int GetItemBaseId(ItemBase item)
        {
            if (this._itemBaseIdDictionary == null)
            {
                this.FillItemBaseIds();
            }

            return -1;
        }

        public ItemBase GetItem(string itemId)
        {
            // AllItems is checked first, so an id found in both catalogues resolves to the
            // AllItems entry. A miss in both is logged and returns null.
            if (Controllers.ModelsManager.ModelsData.AllItems.ContainsKey(itemId))
            {
                return Controllers.ModelsManager.ModelsData.AllItems[itemId];
            }
            
            if (Controllers.ModelsManager.ModelsData.ShopItems.ContainsKey(itemId))
            {
                return Controllers.ModelsManager.ModelsData.ShopItems[itemId];
            }

            Debug.LogError("Item not found : " + itemId);
            return null;
        }
    }
}
