/*
 * Spot rolled for one world item. IsCollected stops SpawnPoolController from refilling it.
 */
using Assets.Scripts.Models.MultiplayerWorld;

using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class WorldItemSpawnPlacer
    {
        public Vector3 Position;
        public string ItemName;
        public bool IsCollected;
    }
}
