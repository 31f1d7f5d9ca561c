/*
 * Rolls resource producer placers at random points in the zone once, when Init calls SpawnObjects.
 * SpawnPoolController later fills the placers near the player with producers.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;

using UnityEngine;

using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class ResourceProducersSpawnZone : SpawnZone
    {
        public List<SerializedResourceProducerSpawnType> SpawnList;

        [HideInInspector]
        public List<ResourceProducerWorldPlacer> ResourceProducerPlacers = new List<ResourceProducerWorldPlacer>();

        protected override void SpawnObjects()
        {
            foreach (var prodPlacer in SpawnList)
            {
                for (var i = 0; i < prodPlacer.Amount; i++)
                {
                    // Amount is the number of rolls and Chance is a percent. Chance 100 always
                    // passes, and Amount 0 gives no placers.
                    if (Random.Range(0.0f, 100.0f) <= prodPlacer.Chance)
                    {
                        ResourceProducerWorldPlacer prodPlacerObj = new ResourceProducerWorldPlacer();
                        Vector3 prodPos = ZoneApi.GetRandomPointVector3();
                        // The placer sits 0.6 above the value SampleHeight returns at that point.
                        prodPos.y = Terrain.activeTerrain.SampleHeight(prodPos) + 0.6f;
                        prodPlacerObj.Position = prodPos;
                        prodPlacerObj.ProducerType = prodPlacer.ResourceProducerPlacerType;
                        ResourceProducerPlacers.Add(prodPlacerObj);
                    }
                }
            }
        }

        private void Update()
        {
        }
    }
}
