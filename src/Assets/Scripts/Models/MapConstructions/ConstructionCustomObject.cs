/*
 * Represents a placed custom construction piece that takes hits, tracks its hit points, serializes
 * itself for saving and breaks apart. Init must run first: it stores the manager and item, takes
 * or generates the id and starts hit points at the item's maximum condition. Hit lowers hit points
 * and calls DestroyCustomObject once they fall below zero. DestroyCustomObject then tells the
 * parent ConstructionObject, spawns the recipe ingredients through the player and destroys the
 * GameObject.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;

using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    public class ConstructionCustomObject : MonoBehaviour, IHitable, IDamageable
    {
        private ConstructionManager _manager;
        
        private ItemConstructionCustom _item;
        private string _id;
        
        private float _maxHp;
        private float _hp;
        public ConstructionObject Parent { get; set; }
        public int IdInParent { get; set; }

        public void Init(ConstructionManager manager, ItemConstructionCustom item, string id = "")
        {
            _manager = manager;
            _item = item;
            _id =  string.IsNullOrEmpty(id) ? GenerateId() : id;

            _maxHp = _item.MaxConditionPoints;
            _hp = _maxHp;
        }

        public string GetCommonId()
        {
            return _id;
        }

        public ItemConstructionCustom GetItem()
        {
            return _item;
        }

        private string GenerateId()
        {
            // The tick count and a random number from 0 to 999 are joined as strings, not added;
            // for example, ticks 500 and 42 give "50042".
            return System.DateTime.UtcNow.Ticks + UnityEngine.Random.Range(0, 1000).ToString();
        }

        public CustomConstructionObjectSaveModel GetSerializedObject()
        {
            var serializedObj = new CustomConstructionObjectSaveModel();
            serializedObj.Id = _id;
            // Only the first entry of the item's Names is saved, so Names must hold at least one
            // entry.
            serializedObj.BaseItemName = _item.Names[0];
            serializedObj.ParentId = Parent != null ? Parent.GetCommonId() : string.Empty;
            serializedObj.ParentPlacerId = Parent != null ? IdInParent : 0;
            serializedObj.Hp = GetHp();

            return serializedObj;
        }

        public void DestroyCustomObject()
        {
            if (Parent != null)
            {
                Parent.CustomChildWasDestroyed(this);
            }

            SpawnCraftIngredients();

            Destroy(gameObject);
        }

        private void SpawnCraftIngredients()
        {
            _manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item);
        }

        public void Hit(ItemBase item, float damage)
        {
            // Damage is the item's DamagePoints times the damage factor, so 10 points at a factor
            // of 1.5 takes 15 hp. A crowbar forces hp to -1 regardless of damage. Because the
            // check is strictly below zero, hp landing on exactly 0 leaves the object standing.
            _hp -= item.DamagePoints * damage;
            if (item.Names.Contains("crowbar"))
                _hp = -1;
            if (_hp < 0)
            {
                DestroyCustomObject();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        public void SetHp(float hp)
        {
            _hp = hp;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public bool NeedShowDamage()
        {
            return true;
        }
    }
}
