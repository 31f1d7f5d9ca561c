/*
 * Shows the plant growing in a garden bed. UpdateInfo fills in the icon, the title and what the
 * harvest will yield. Refresh runs every frame and updates the growth bar and the remaining time
 * from the plant time and the hours to grow.
 */
using System;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.Farming
{
    public class CurrentPlantView : MonoBehaviour
    {
        public UISprite PlantIcon;
        public UILabel PlantTitle;
        public UILabel PlantDescription;

        public UILabel TimeProgressLabel;
        public UISprite TimeProgressSprite;

        public UILabel WaterLabel;
        public UISprite WaterProgressSprite;

        private GardenBedController _gardenBed;   

        public void Init(GardenBedController gardenBed)
        {
            _gardenBed = gardenBed;
            UpdateInfo();
        }

        public void UpdateInfo()
        {
            if (_gardenBed.CurrentPlant != null)
            {
                var item = FactoryManager.ItemBasePool.GetItem(_gardenBed.CurrentPlant.FinalItemName);
                PlantIcon.spriteName = item.Icon;
                PlantTitle.text = Localization.Get(item.LocalizedName);
                // The localized template receives the item name and the final amount as its two
                // arguments.
                PlantDescription.text = string.Format(Localization.Get("ui-you_will_get"), Localization.Get(item.LocalizedName), _gardenBed.CurrentPlant.FinalItemAmount);
            }
        }

        public void Refresh()
        {
            if (gameObject.activeInHierarchy && _gardenBed != null)
            {
                if (_gardenBed.CurrentPlant != null)
                {
                    if (!_gardenBed.IsGrowUpFinished)
                    {
                        var diff = DateTime.Now.Subtract(_gardenBed.PlantTime);

                        // Progress is the elapsed real seconds over the full growing time. With
                        // HoursToGrow at 2 and 90 minutes since planting, 5400 / 7200 gives 0.75.
                        float progress = (float) (diff.TotalSeconds/(_gardenBed.CurrentPlant.HoursToGrow*3600));

                        // Once the growing time has passed, the bar and the label keep their last
                        // values until the bed reports that growth is finished.
                        if (progress > 1)
                        {
                            progress = 1;
                        }
                        else
                        {
                            TimeProgressSprite.fillAmount = progress;
                            TimeProgressLabel.text = GameHelper.GetLocalizedTimeSpan(_gardenBed.FinishGrowTime.Subtract(DateTime.Now));
                        }
                    }
                }
            }
        }

        void Update()
        {
            Refresh();
        }
    }
}
