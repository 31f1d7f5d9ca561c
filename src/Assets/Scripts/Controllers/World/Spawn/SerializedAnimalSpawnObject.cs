/*
 * Inspector entry giving an animal type, a number of rolls and a percent chance per roll.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;


namespace Assets.Scripts.Controllers.World.Spawn
{
    [System.Serializable]
    public class SerializedAnimalSpawnObject
    {
        public AnimalType SpawnableAnimal;
        public int Amount;
        public float Chance;
    }
}
