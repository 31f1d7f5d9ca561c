/*
 * Connects the construction HUD buttons: one opens a construction-type panel chosen by the
 * equipped item, and the other passes rotation on to the equipment controller.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.PlayerItems;
using Assets.Scripts.UI.Menu;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class UiConstructionButtonsView : UiBaseWidget
    {
        public GameObject ShowConstructionTypeSelectPanelButton;
        public GameObject RotateItemButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(ShowConstructionTypeSelectPanelButton).onClick += ConstructionTypeSelectClicked;
            UIEventListener.Get(RotateItemButton).onClick += RotateItemButtonClicked;
        }

        /// <summary>
        /// The equipped item's Names list decides the panel: if it contains "building_hammer",
        /// ConstructionTypeSelectPanel opens, otherwise ConstructionModernTypeSelectPanel. The
        /// chain is read without null checks, so a current item controller with a selected item
        /// must exist. The returned view is initialised and shown on each click.
        /// </summary>
        private void ConstructionTypeSelectClicked(GameObject go)
        {
            UIView spawnedPanel = null;
            if (GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController().SelectedItem.Item.Names.Contains("building_hammer"))
                spawnedPanel = GameManager.DisplayManager.ShowView("ConstructionTypeSelectPanel");
            else
                spawnedPanel = GameManager.DisplayManager.ShowView("ConstructionModernTypeSelectPanel");
            spawnedPanel.Init(GameManager);
            spawnedPanel.Show();
        }

        private void RotateItemButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.RotateClicked();
        }
    }
}
