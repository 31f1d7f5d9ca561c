/*
 * The part of the inventory panel for a converting object (campfire, furnace, well): the object's
 * source and destination inventories side by side, and Start and Stop buttons that start and stop
 * the object bound to the panel.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.UI.InventoryControllers
{
    public class ItemConvertPanel : MonoBehaviour
    {
        public string PanelName;
        public InventoryBoxPanel SourcePanel;
        public InventoryBoxPanel DestinationPanel;
        public GameObject StartButton;
        public GameObject StopButton;

        private IStartable _startableObject;

        public void Init(GameManager gameManager)
        {
            SourcePanel.Init(gameManager);
            DestinationPanel.Init(gameManager);
            UIEventListener.Get(StartButton).onClick += OnStartClicked;
            UIEventListener.Get(StopButton).onClick += OnStopClicked;
        }

        public void SetStartableObject(IStartable startableObject)
        {
            _startableObject = startableObject;
        }

        public void SetInventories(InventoryBase sourceInventory, InventoryBase destinationInventory)
        {
            SourcePanel.SetInventory(sourceInventory);
            DestinationPanel.SetInventory(destinationInventory);
        }

        public void Refresh()
        {
            SourcePanel.Refresh();
            DestinationPanel.Refresh();
        }

        private void OnStartClicked(GameObject go)
        {
            _startableObject.StartAction();
            Refresh();
        }

        private void OnStopClicked(GameObject go)
        {
            _startableObject.StopAction();
            Refresh();
        }
    }
}
