/*
 * A hittable resource node that holds a random stock of items and gives some to the player when
 * hit with a mining tool. Init reads the producer template for ProducerType and fills Products
 * with random amounts and a random ProductSize. Each mining hit picks a random product and takes
 * up to ProductSize times the mining factor from its stock through Produce. It then adds the items
 * to the inventory, increments the lumberjack or miner achievement and adds strength and agility
 * points. When stock runs out and the template asks for it, the node unregisters from the spawner
 * list and destroys itself a second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class ResourceProducer : HitableProducer
    {
        public override List<KeyValuePair<ItemBase, int>> Products { get; set; }

        public override int ProductSize { get; set; }
        public ResourceProducerType ProducerType;
        public int GlobalId { get; set; }
        public bool SelfDestroyWhenEmpty { get; set; }
        public bool OnDestroyState { get; set; }

        private bool _initialized;
        private double _timeToRefresh;
        private PlayerViewController _player;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            SetSettings();
            _initialized = true;
            _player = gameManager.LevelManager.Player;
        }

        public override void Hit(ItemBase weaponItem, float miningFactor)
        {
            var tool = weaponItem as ItemTool;
            if (tool != null && tool.IsMining)
            {
                // The product is picked at random even if its stock is already empty; Produce then
                // returns null.
                int itemIdx = UnityEngine.Random.Range(0, Products.Count);
                var itemByNumber = Products[itemIdx];
                // Example: ProductSize 3 and factor 1.5 give floor(4.5) = 4. A factor below
                // 1/ProductSize gives 0, and the empty holder is filtered out below.
                int count = (int)Math.Floor(ProductSize * miningFactor);
                var itemHolder = Produce(itemByNumber, itemIdx, count);
                if (itemHolder != null && itemHolder.Amount > 0)
                {
                    _player.Inventory.Add(itemHolder);
                    string text = string.Format(Localization.Get("item_added_to_inventory"), itemHolder.Amount + " " + Localization.Get(itemHolder.Item.LocalizedName));

                    // The item's names decide the achievement: "wood" counts toward Lumberjack,
                    // "stone" toward Miner.
                    if (itemHolder.Item.Names.Contains("wood"))
                    {
                        GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Lumberjack,itemHolder.Amount);
                    }
                    else if (itemHolder.Item.Names.Contains("stone"))
                    {
                        GameManager.DataManager.SocialManager.AchievementsController.Increment(AchievementType.Miner,itemHolder.Amount);
                    }

                    // Stat points are added once per successful hit, whatever the amount.
                    _player.PlayerStatsManager.UpgradableStats["Strength"].AddPoints(0.05f);
                    _player.PlayerStatsManager.UpgradableStats["Agility"].AddPoints(0.025f);
                }
            }
        }

        public override MaterialType GetMaterialType()
        {
            return ProducerType == ResourceProducerType.Tree || ProducerType == ResourceProducerType.WoodLogs
                ? MaterialType.Wood
                : MaterialType.Stone; 
        }

        public override ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count)
        {
            if (item.Value > 0)
            {
                // Example: stock 5 and count 4 give 4 and leave 1; the next such hit gives 1,
                // leaves 0 and starts self-destruction if enabled.
                count = Math.Min(count, item.Value);
                int newValue = item.Value - count;
                // KeyValuePair cannot be changed in place, so the entry is replaced with the new
                // stock.
                Products[idx] = new KeyValuePair<ItemBase, int>(item.Key, newValue);
                if (newValue <= 0 && SelfDestroyWhenEmpty)
                {
                    StartCoroutine(SelfDestroy());
                }
                return new ItemHolder(item.Key, count);
            }
            // Hitting an empty product also starts self-destruction when enabled.
            if (SelfDestroyWhenEmpty)
            {
                StartCoroutine(SelfDestroy());
            }
            return null;
        }

        private void SetSettings()
        {
            var producerTemplate = FactoryManager.ResourceProducerTemplatesPool.GetTemplate(ProducerType);
            Products = new List<KeyValuePair<ItemBase, int>>();
            foreach (var resource in producerTemplate.Resources)
            {
                Products.Add(new KeyValuePair<ItemBase, int>(FactoryManager.ItemBasePool.GetItem(resource.Key), UnityEngine.Random.Range(resource.Value.Min, resource.Value.Max)));
            }
            ProductSize = UnityEngine.Random.Range(producerTemplate.ProductSize.Min, producerTemplate.ProductSize.Max);
            SelfDestroyWhenEmpty = producerTemplate.SelfDestroyWhenEmpty;
        }

        private IEnumerator SelfDestroy()
        {
            // The node leaves the spawner list at once but is destroyed a second later;
            // OnDestroyState marks that window.
            GameManager.LevelManager.WorldObjectsCreator.RemoveResourceSpawner(this);
            OnDestroyState = true;
            yield return new WaitForSeconds(1f);
            DestroyObject();
        }

        public void DestroyObject()
        {
            Destroy(gameObject);
        }
    }
}
