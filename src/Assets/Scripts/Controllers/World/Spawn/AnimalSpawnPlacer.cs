/*
 * Data for one animal spawn point: its zone, its position, the animal type, and flags saying
 * whether that animal is killed and whether the point is enabled. It has no behavior of its own.
 */
using System;
using Assets.Scripts.Controllers.MainManagers;
using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Base;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.World.Spawn
{
    public class AnimalSpawnPlacer
    {
        public AnimalsSpawnZone SpawnZone;
        public Vector3 Position;
        public AnimalType AnimalToSpawn;
        public bool IsKilled;
        public bool IsEnabled;
    }
}
