using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// A placed construction part (foundation, wall, floor...). Its custom parts (windows, doors)
    /// sit on the ConstructionCustomPartPlacers among its children, by the placer's index. Hits wear it down;
    /// a broken part takes its custom parts with it and gives its recipe back as world items.
    /// </summary>
    public class ConstructionObject : MonoBehaviour, IHitable, IDamageable
    {
        /// <summary>
        /// The owning manager. It must be set before the part breaks, because DestroyConstruction
        /// uses it for removal and for the refund.
        /// </summary>
        public ConstructionManager Manager { get; set; }

        private ItemConstruction _item;
        private string _id;

        private float _hp;

        private List<ConstructionCustomPartPlacer> _placers;
        /// <summary>
        /// Keys are indexes into _placers. A value can be a destroyed object, which Unity treats as
        /// null.
        /// </summary>
        private Dictionary<int, ConstructionCustomObject> _customChildren = new Dictionary<int, ConstructionCustomObject>();

        /// <summary>
        /// Health starts full. The placers found under this object at this point fix the index for
        /// every later placerId.
        /// </summary>
        public void Init(ItemConstruction item, string id = "")
        {
            _item = item;
            _id = string.IsNullOrEmpty(id) ? GenerateId() : id;

            _hp = _item.MaxConditionPoints;

            _placers = new List<ConstructionCustomPartPlacer>(GetComponentsInChildren<ConstructionCustomPartPlacer>());
        }

        public string GetCommonId()
        {
            return _id;
        }

        /// <summary>
        /// The tick count and a random number from 0 to 999 are joined as strings. For example,
        /// ticks 637000000000000000 and the random value 42 give "63700000000000000042".
        /// </summary>
        public string GenerateId()
        {
            return System.DateTime.UtcNow.Ticks + UnityEngine.Random.Range(0, 1000).ToString();
        }

        /// <summary>
        /// placerId must be a valid index into _placers. The object copies the placer's world pose
        /// before it is parented, and setting transform.parent keeps that world pose, so the object
        /// sits exactly on the placer. Any earlier entry for that index is replaced.
        /// </summary>
        public void AddCustomChild(ConstructionCustomObject customObject, int placerId)
        {
            var placer = _placers[placerId];
            customObject.Parent = this;
            customObject.IdInParent = placerId;
            customObject.transform.position = placer.transform.position;
            customObject.transform.rotation = placer.transform.rotation;
            customObject.transform.parent = placer.transform;
            _customChildren[placerId] = customObject;
        }

        public int GetPlacerId(ConstructionCustomPartPlacer placer)
        {
            // Returns -1 when the placer does not belong to this object.
            return _placers.IndexOf(placer);
        }

        public bool IsPlacerFree(ConstructionCustomPartPlacer placer)
        {
            var placerId = GetPlacerId(placer);
            // A placer that isn't this object's own counts as not free. A slot whose object was
            // destroyed counts as free.
            return placerId >= 0 && (!_customChildren.ContainsKey(placerId) || _customChildren[placerId] == null);
        }

        public void Hit(ItemBase item, float damageCoeff)
        {
            // For example, 100 hp hit for 20 damage points at a coefficient of 1.5 leaves 70 hp.
            // Health can go below 0 at the moment it breaks.
            _hp -= item.DamagePoints * damageCoeff;
            if (_hp <= 0f)
            {
                DestroyConstruction();
            }
        }

        public MaterialType GetMaterialType()
        {
            return MaterialType.Wood;
        }

        private void DestroyConstruction()
        {
            // The loop walks a copy of the values, so entries removed from _customChildren during
            // the loop (CustomChildWasDestroyed removes them) don't break the enumeration.
            foreach (var customObject in new List<ConstructionCustomObject>(_customChildren.Values))
            {
                if (customObject != null)
                {
                    customObject.DestroyCustomObject();
                }
            }
            Manager.RemoveConstructionObject(this);
            // The recipe of the part's item is given back as world objects before this GameObject
            // is destroyed.
            Manager.GameManager.LevelManager.Player.CreateWorldObjectFromRecipe(_item);
            Destroy(gameObject);
        }

        public void CustomChildWasDestroyed(ConstructionCustomObject customObject)
        {
            _customChildren.Remove(customObject.IdInParent);
        }

        /// <summary>
        /// The first of the item's names identifies it in the save. Position and rotation are saved
        /// in world space, along with the current hp and the live custom parts only.
        /// </summary>
        public ConstructionObjectSaveModel GetSerializedObject()
        {
            var serializedObj = new ConstructionObjectSaveModel();
            serializedObj.Id = _id;
            serializedObj.BaseItemName = _item.Names[0];
            serializedObj.Position = transform.position;
            serializedObj.Rotation = transform.rotation.eulerAngles;
            serializedObj.Hp = GetHp();
            serializedObj.CustomObjects = new List<CustomConstructionObjectSaveModel>();
            foreach (var customObject in _customChildren.Values)
            {
                if (customObject != null)
                {
                    serializedObj.CustomObjects.Add(customObject.GetSerializedObject());
                }
            }

            return serializedObj;
        }

        public void SetHp(float hp)
        {
            _hp = hp;
        }

        public float GetHp()
        {
            return _hp;
        }

        public float GetMaxHp()
        {
            return _item.MaxConditionPoints;
        }

        public bool NeedShowDamage()
        {
            return true;
        }
    }
}
