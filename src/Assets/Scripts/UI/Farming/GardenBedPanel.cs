/*
 * An inventory box panel for a garden bed that adds a plant button and the current plant view.
 * SetGardenBed binds the bed, fills the plant view and shows the bed's inventory. Each update then
 * shows the plant button while the bed is empty and the plant view while something grows.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Farming
{
    public class GardenBedPanel : InventoryBoxPanel
    {
        public GameObject PlantButton;

        public CurrentPlantView PlantView;

        private GardenBedController _gardenBed;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            UIEventListener.Get(PlantButton).onClick += OnPlantClicked;
        }

        public void SetGardenBed(GardenBedController gardenBed)
        {
            _gardenBed = gardenBed;

            PlantView.Init(gardenBed);

            SetInventory(_gardenBed.MainInventory);
        }

        private void OnPlantClicked(GameObject go)
        {
            // The bed plants from its own state and the view is refreshed at once. OnUpdate then
            // swaps the button for the view.
            _gardenBed.PlantSeed();
            PlantView.UpdateInfo();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (gameObject.activeInHierarchy && _gardenBed != null)
            {
                if (_gardenBed.CurrentPlant != null)
                {
                    // The activeSelf checks avoid calling SetActive on every update.
                    if (PlantButton.activeSelf)
                    {
                        PlantButton.SetActive(false);
                    }

                    if (!PlantView.gameObject.activeSelf)
                    {
                        PlantView.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (PlantView.gameObject.activeSelf)
                    {
                        PlantView.gameObject.SetActive(false);
                    }

                    if (!PlantButton.activeSelf)
                    {
                        PlantButton.SetActive(true);
                    }
                }
            }
        }
    }
}
