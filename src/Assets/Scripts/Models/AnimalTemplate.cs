/*
 * Builds animal stat templates from JSON config. Missing strings default to empty and missing
 * numbers to 0, and each entry of "items" becomes one drop reward. AnimalTemplatesPool maps each
 * AnimalType to a config name and looks the template up in ModelsManager.ModelsData.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Spawn;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;


namespace Assets.Scripts.Models
{
    public class AnimalTemplate
    {
        public AnimalTemplate(JSONObject json)
        {
            AnimalName = json.GetStringField("animal_name", string.Empty);
            AnimalNameLocalized = json.GetStringField("animal_name_localized", string.Empty);
            AnimalPrefab = json.GetStringField("animal_prefab", string.Empty);
            AttackSound = json.GetStringField("sound_attack", string.Empty);
            DeadSound = json.GetStringField("sound_dead", string.Empty);
            HealthPoints = json.GetFloatField("points_health", 0);
            AttackPoints = json.GetFloatField("points_attack", 0);
            WalkSpeed = json.GetFloatField("speed_walk", 0);
            RunSpeed = json.GetFloatField("speed_run", 0);
            
            DeadReward = new List<ItemRewardModel>();
            
            // Unlike the fields above, "items" has no default value, so it is read directly.
            foreach (var animalItem in json["items"].list)
            {
                DeadReward.Add(new ItemRewardModel(animalItem));
            }
        }

        public string AnimalName { get; set; }
        public string AnimalNameLocalized { get; set; }
        public string AnimalPrefab { get; set; }
        public string AttackSound { get; set; }
        public string DeadSound { get; set; }

        public float HealthPoints { get; set; }
        public float AttackPoints { get; set; }
        public float WalkSpeed { get; set; }
        public float RunSpeed { get; set; }

        public List<ItemRewardModel> DeadReward { get; set; }
    }

    public class AnimalTemplatesPool
    {
        private Dictionary<AnimalType, string> _templateNames;

        /// <summary>
        /// Must run before GetTemplate, because the name map is built here. FactoryManager does
        /// this when it first creates the pool.
        /// </summary>
        public void Init()
        {
            FillNames();
        }

        private void FillNames()
        {
            // Only Bear, Boar, Deer and Rabbit are mapped.
            _templateNames = new Dictionary<AnimalType, string>();
            _templateNames[AnimalType.Bear] = "bear";
            _templateNames[AnimalType.Boar] = "boar";
            _templateNames[AnimalType.Deer] = "deer";
            _templateNames[AnimalType.Rabbit] = "rabbit";
        }

        /// <summary>
        /// An unmapped AnimalType, or a name missing from AnimalTemplates, makes the dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        public AnimalTemplate GetTemplate(AnimalType animalType)
        {
            return Controllers.ModelsManager.ModelsData.AnimalTemplates[_templateNames[animalType]];
        }
    }
}
