/*
 * Passes the GameManager on to its craft progress widget and starts with the workbench marker
 * hidden.
 */
using Assets.Scripts.UI.Craft;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiCraftViewHud : UiBaseWidget
    {
        public GameObject WorkbenchMarker;
        public CraftProgressWidget CraftProgressWidget;

        protected override void OnInitialize()
        {
            CraftProgressWidget.Initialize(GameManager);
            WorkbenchMarker.SetActive(false);
        }
    }
}
