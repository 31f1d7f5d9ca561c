/*
 * Rolls world item placers inside the zone once, when Init calls SpawnObjects. SpawnPoolController
 * reads the resulting list and creates the items later.
 */
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;

using UnityEngine;

using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class WorldItemsSpawnZone : SpawnZone
    {
        public List<SerializedWorldItemSpawnType> SpawnList;

        [HideInInspector]
        public List<WorldItemSpawnPlacer> WorldItemsPlacers = new List<WorldItemSpawnPlacer>();

        protected override void SpawnObjects()
        {
            foreach (var itemPlacer in SpawnList)
            {
                for (var i = 0; i < itemPlacer.Amount; i++)
                {
                    // Each of Amount rolls succeeds when a value from 0 to 100 is at most Chance.
                    // Amount 4 with Chance 25 yields one placer on average.
                    if (Random.Range(0.0f, 100.0f) <= itemPlacer.Chance)
                    {
                        WorldItemSpawnPlacer itemPlacerObj = new WorldItemSpawnPlacer();
                        Vector3 itemPos = ZoneApi.GetRandomPointVector3();
                        // SampleHeight is relative to the terrain, so the terrain's own y is
                        // added, and the item sits 0.1 above the ground.
                        itemPos.y = Terrain.activeTerrain.SampleHeight(itemPos) + Terrain.activeTerrain.transform.position.y + 0.1f;
                        itemPlacerObj.Position = itemPos;
                        itemPlacerObj.ItemName = itemPlacer.WorldItemToSpawn.ItemType;
                        WorldItemsPlacers.Add(itemPlacerObj);
                    }
                }
            }
        }

        private void Update()
        {
        }
    }
}
