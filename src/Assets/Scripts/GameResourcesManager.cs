/*
 * Loads prefabs from Unity's Resources folder by path and instantiates them. The static helpers
 * are used without an instance, and they don't use the stored GameManager.
 */
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts
{
    public class GameResourcesManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public static GameObject LoadPrefabFromReference(string reference)
        {
            return Resources.Load<GameObject>(reference);
        }

        public static GameObject InstantiateFromReference(string reference, GameObject parent = null, bool instantiateInWorldSpace = false)
        {
            var instance = Instantiate(LoadPrefabFromReference(reference));
            if (parent != null)
            {
                // When instantiateInWorldSpace is false, the prefab's position and rotation are
                // kept relative to the parent and not in world space.
                instance.transform.SetParent(parent.transform, instantiateInWorldSpace);
            }
            return instance;
        }

        public static GameObject AddChildFromReference(GameObject parent, string reference)
        {
            // NGUI's AddChild instantiates the prefab directly under parent.
            return NGUITools.AddChild(parent, LoadPrefabFromReference(reference));
        }
    }
}
