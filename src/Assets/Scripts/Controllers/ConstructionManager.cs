/*
 * Owns the level's placed constructions. It instantiates them from item prefabs under one root
 * object and keeps them in a list that saving and id lookup read. Custom parts are attached to a
 * parent construction at one of that parent's placer ids. Init must run before any create call,
 * because creation parents new objects to the root it makes. Loading runs in two passes so that
 * every parent exists before any custom part looks it up.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Keeps the constructions of the level (foundations, walls...) and their custom parts (windows, doors):
    /// places new ones, forgets broken ones, rebuilds them from the save models and serializes them back.
    /// </summary>
    public class ConstructionManager : MonoBehaviour
    {
        public GameManager GameManager { get; private set; }

        private GameObject _constructionsRoot;
        /// <summary>
        /// Entries can turn null in Unity's sense once their objects are destroyed, so saving and
        /// lookup both skip null entries.
        /// </summary>
        private List<ConstructionObject> _constructionObjects = new List<ConstructionObject>();

        public void Init(GameManager gameManager)
        {
            GameManager = gameManager;

            _constructionsRoot = new GameObject("ConstructionsRoot");
            _constructionsRoot.transform.position = Vector3.zero;
            _constructionsRoot.transform.rotation = Quaternion.identity;
        }

        /// <summary>
        /// Saves the live constructions in creation order, one save model each from
        /// GetSerializedObject.
        /// </summary>
        public List<ConstructionObjectSaveModel> GetSerializedConstructionObjects()
        {
            var output = new List<ConstructionObjectSaveModel>();
            foreach (var constructionObject in _constructionObjects)
            {
                if (constructionObject == null)
                {
                    continue;
                }
                output.Add(constructionObject.GetSerializedObject());
            }
            return output;
        }

        /// <summary>
        /// Pass one creates every construction with its saved id, pose and hp. Pass two attaches
        /// the custom parts that each saved model lists. An empty list does nothing.
        /// </summary>
        public void RebuildMapConstructions(List<ConstructionObjectSaveModel> models)
        {
            foreach (var model in models)
            {
                // The item is found by its saved base item name and cast to ItemConstruction,
                // whose Prefab gives the object to build.
                var item = FactoryManager.ItemBasePool.GetItem(model.BaseItemName) as ItemConstruction;
                // Rotation is stored as Euler angles and is turned back into a quaternion here.
                var constructionObject = CreateConstructionObject(item, model.Position, Quaternion.Euler(model.Rotation), model.Id);
                constructionObject.SetHp(model.Hp);
            }

            // Custom parts are placed when all their parents exist
            foreach (var model in models)
            {
                foreach (var customModel in model.CustomObjects)
                {
                    // The parent is searched among all constructions, including those rebuilt in
                    // pass one. A missing parent skips only this part, with a warning.
                    var parent = GetConstructionObject(customModel.ParentId);
                    if (parent == null)
                    {
                        Debug.LogWarning("Parent construction not found: " + customModel.ParentId);
                        continue;
                    }
                    var item = FactoryManager.ItemBasePool.GetItem(customModel.BaseItemName) as ItemConstructionCustom;
                    var customObject = CreateCustomObject(item, customModel.Id);
                    customObject.SetHp(customModel.Hp);
                    // The saved ParentPlacerId picks the placer of the parent that the part goes
                    // onto.
                    parent.AddCustomChild(customObject, customModel.ParentPlacerId);
                }
            }
        }

        /// <summary>
        /// A construction newly placed by the player is created with an empty id, while rebuilt
        /// ones receive their saved id.
        /// </summary>
        public ConstructionObject PlaceConstructionObject(ItemConstruction item, Vector3 position, Quaternion rotation)
        {
            return CreateConstructionObject(item, position, rotation, string.Empty);
        }

        /// <summary>
        /// The part goes onto the placer's main object, at the id that object gives for this
        /// placer. It is the same kind of id that rebuilding reads from ParentPlacerId.
        /// </summary>
        public ConstructionCustomObject PlaceCustomObject(ItemConstructionCustom item, ConstructionCustomPartPlacer placer)
        {
            var customObject = CreateCustomObject(item, string.Empty);
            placer.MainObject.AddCustomChild(customObject, placer.MainObject.GetPlacerId(placer));
            return customObject;
        }

        /// <summary>
        /// Removal only drops the object from the list, so it is neither saved nor found by id
        /// afterwards. This method does not destroy it.
        /// </summary>
        public void RemoveConstructionObject(ConstructionObject constructionObject)
        {
            _constructionObjects.Remove(constructionObject);
        }

        /// <summary>
        /// The prefab must carry a ConstructionObject component. Its pose is set before Init,
        /// Manager after it, and then the object joins the list that saving reads.
        /// </summary>
        private ConstructionObject CreateConstructionObject(ItemConstruction item, Vector3 position, Quaternion rotation, string id)
        {
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab, _constructionsRoot, false);
            go.transform.position = position;
            go.transform.rotation = rotation;

            var constructionObject = go.GetComponent<ConstructionObject>();
            constructionObject.Init(item, id);
            constructionObject.Manager = this;
            _constructionObjects.Add(constructionObject);
            return constructionObject;
        }

        /// <summary>
        /// Custom parts are not added to the list. GetConstructionObject never finds them, and they
        /// are placed only through a parent's AddCustomChild.
        /// </summary>
        private ConstructionCustomObject CreateCustomObject(ItemConstructionCustom item, string id)
        {
            var go = GameResourcesManager.InstantiateFromReference(item.Prefab, _constructionsRoot, false);
            var customObject = go.GetComponent<ConstructionCustomObject>();
            customObject.Init(this, item, id);
            return customObject;
        }

        /// <summary>
        /// A linear search by GetCommonId: the first match in creation order wins, and null is
        /// returned when none matches.
        /// </summary>
        private ConstructionObject GetConstructionObject(string id)
        {
            foreach (var constructionObject in _constructionObjects)
            {
                if (constructionObject != null && constructionObject.GetCommonId() == id)
                {
                    return constructionObject;
                }
            }
            return null;
        }
    }
}
