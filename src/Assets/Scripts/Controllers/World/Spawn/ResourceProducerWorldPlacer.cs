/*
 * Point and producer type rolled by a spawn zone, which SpawnPoolController fills with a pooled
 * producer.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;

using UnityEngine;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class ResourceProducerWorldPlacer
    {
        public Vector3 Position;
        public ResourceProducerType ProducerType;
    }
}
