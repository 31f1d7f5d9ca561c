using System.Collections.Generic;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Models.MapConstructions
{
    /// <summary>
    /// A placed construction part (foundation, wall, floor...). Its custom parts (windows, doors)
    /// sit on the ConstructionCustomPartPlacers among its children, by the placer's index.
    /// </summary>
    public class ConstructionObject : MonoBehaviour
    {
        private ItemConstruction _item;
        private string _id;

        private float _hp;

        private List<ConstructionCustomPartPlacer> _placers;
        private Dictionary<int, ConstructionCustomObject> _customChildren = new Dictionary<int, ConstructionCustomObject>();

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

        public string GenerateId()
        {
            return System.DateTime.UtcNow.Ticks + UnityEngine.Random.Range(0, 1000).ToString();
        }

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

        public void CustomChildWasDestroyed(ConstructionCustomObject customObject)
        {
            _customChildren.Remove(customObject.IdInParent);
        }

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
    }
}
