/*
 * Base for menu panels. ShowPanel instantiates a named reference under the first UIRoot and
 * returns its panel component, and Init can take a GameManager from the "GameManager" key. Hide
 * destroys the panel, so a hidden panel must be shown again through ShowPanel.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.UI.MainMenuControllers {
    public class UiMenuPanel : MonoBehaviour {

        protected GameManager GameManager;

        /// <summary>
        /// Destroys every panel under the first UIRoot.
        /// </summary>
        public static void ClearAllPanels() {
            UiMenuPanel[] panels = UIRoot.list[0].gameObject.GetComponentsInChildren<UiMenuPanel>();
            foreach(UiMenuPanel panel in panels) {
                UnityEngine.Object.Destroy(panel.gameObject);
            }
        }

        public static UiMenuPanel ShowPanel(string panelName) {
            GameObject panelGameobject = GameResourcesManager.AddChildFromReference(UIRoot.list[0].gameObject, panelName);
            return panelGameobject.GetComponent<UiMenuPanel>();
        }

        public virtual void Init(Dictionary<string, object> param = null) {
            if(param != null && param.ContainsKey("GameManager")) {
                GameManager = param["GameManager"] as GameManager;
            }

            
        }

        public virtual void Hide() {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
