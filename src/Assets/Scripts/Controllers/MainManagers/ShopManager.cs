/*
 * Sets up in-app purchasing: it reuses an OihInAppController already in the scene or adds one to a
 * new "ShopScripts" child object, then initializes it with the GameManager. The child object is
 * created in both cases.
 */
using Assets.Scripts.InApps;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers
{
    public class ShopManager : MonoBehaviour
    {
        private GameManager _gameManager;

        public  OihInAppController InAppController { get; private set; }
        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            
            var shopScriptsCarier = new GameObject("ShopScripts");
            shopScriptsCarier.transform.parent = gameObject.transform;
            InAppController = FindObjectOfType<OihInAppController>();
            if (InAppController == null)
            {
                InAppController = shopScriptsCarier.AddComponent<OihInAppController>();
            }
            InAppController.Init(_gameManager);
        }
    }
}
