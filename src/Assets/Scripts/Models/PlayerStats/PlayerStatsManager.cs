/*
 * Holds the player's four draining stats and the upgradable skills. Initialize must run before
 * Update or RestoreFromModel, because it creates every stat. Update is called with each frame's
 * time: hunger and thirst drain, oxygen drains or refills by the character's water state, and
 * health falls by the damage from any empty stat. GetStatsModel, GetSkillsModel and
 * RestoreFromModel turn the current values into name-keyed dictionaries and back.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.PlayerStats
{
    public class PlayerStatsManager
    {
        private const float MaxStatValue = 100f;
        /// <summary>
        /// From full, hunger empties in 100 / 0.05 = 2000 s and thirst in 100 / 0.08 = 1250 s.
        /// </summary>
        private const float HungerPerSecond = -0.05f;
        private const float ThirstPerSecond = -0.08f;
        /// <summary>
        /// Under water, full oxygen lasts 20 s; above water, empty oxygen refills in 5 s.
        /// </summary>
        private const float O2UnderWaterPerSecond = -5f;
        private const float O2AboveWaterPerSecond = 20f;
        private const float StarvingDamagePerSecond = 0.5f;
        private const float DrowningDamagePerSecond = 5f;

        private Character _character;
        private Dictionary<string, PlayerStatChanging> _changingStats;

        public PlayerStatChanging Health { get; private set; }
        public PlayerStatChanging Hunger { get; private set; }
        public PlayerStatChanging Thirst { get; private set; }
        public PlayerStatChanging O2Level { get; private set; }

        public Dictionary<string, PlayerStatUpgradable> UpgradableStats { get; private set; }

        public void Initialize(Character character)
        {
            _character = character;
            // Health starts with no drift; Update sets its rate from the damage on every call.
            Health = new PlayerStatChanging(MaxStatValue, 0f);
            Hunger = new PlayerStatChanging(MaxStatValue, HungerPerSecond);
            Thirst = new PlayerStatChanging(MaxStatValue, ThirstPerSecond);
            O2Level = new PlayerStatChanging(MaxStatValue, O2AboveWaterPerSecond);
            _changingStats = new Dictionary<string, PlayerStatChanging>
            {
                {"Health", Health},
                {"Hunger", Hunger},
                {"Thirst", Thirst},
                {"O2Level", O2Level}
            };
            LoadDefaultSkillsData();
        }

        public void LoadDefaultSkillsData()
        {
            // All four skills share this one list instance as their thresholds.
            var levels = new List<float> {1f, 3f, 6f, 10f, 15f};
            UpgradableStats = new Dictionary<string, PlayerStatUpgradable>
            {
                {"Strength", new PlayerStatUpgradable("stat_strength", "ui-stat_strength", levels)},
                {"Agility", new PlayerStatUpgradable("stat_agility", "ui-stat_agility", levels)},
                {"Luck", new PlayerStatUpgradable("stat_luck", "ui-stat_luck", levels)},
                {"Craft", new PlayerStatUpgradable("stat_craft", "ui-stat_craft", levels)}
            };
        }

        // Hunger and thirst fall all the time; oxygen falls under water and comes back above it.
        // Health falls while any of them is empty.
        public void Update(float deltaTime)
        {
            Hunger.Update(deltaTime);
            Thirst.Update(deltaTime);

            O2Level.ChangePerSecond = _character.IsUnderWater ? O2UnderWaterPerSecond : O2AboveWaterPerSecond;
            O2Level.Update(deltaTime);

            // Damage adds up per empty stat. For example, with hunger, thirst and oxygen all
            // empty, damage is 0.5 + 0.5 + 5 = 6 per second, and full health lasts about 16.7 s.
            // With no stat empty the rate is 0, so health does not regenerate here.
            float damage = 0f;
            if (Hunger.CurrentValue <= 0f)
            {
                damage += StarvingDamagePerSecond;
            }
            if (Thirst.CurrentValue <= 0f)
            {
                damage += StarvingDamagePerSecond;
            }
            if (O2Level.CurrentValue <= 0f)
            {
                damage += DrowningDamagePerSecond;
            }
            Health.ChangePerSecond = -damage;
            Health.Update(deltaTime);
        }

        /// <summary>
        /// The keys are the names registered in Initialize, the same ones RestoreFromModel accepts.
        /// </summary>
        public Dictionary<string, float> GetStatsModel()
        {
            var stats = new Dictionary<string, float>();
            foreach (var stat in _changingStats)
            {
                stats[stat.Key] = stat.Value.CurrentValue;
            }
            return stats;
        }

        public Dictionary<string, float> GetSkillsModel()
        {
            var skills = new Dictionary<string, float>();
            foreach (var stat in UpgradableStats)
            {
                skills[stat.Key] = stat.Value.CurrentValue;
            }
            return skills;
        }

        /// <summary>
        /// Unknown keys are skipped, and stats missing from the dictionaries keep their current
        /// values. Restored values are clamped by SetValue, and skill levels are worked out again.
        /// </summary>
        public void RestoreFromModel(Dictionary<string, float> stats, Dictionary<string, float> skills)
        {
            foreach (var stat in stats)
            {
                if (_changingStats.ContainsKey(stat.Key))
                {
                    _changingStats[stat.Key].SetValue(stat.Value);
                }
            }

            foreach (var skill in skills)
            {
                if (UpgradableStats.ContainsKey(skill.Key))
                {
                    UpgradableStats[skill.Key].SetValue(skill.Value);
                }
            }
        }
    }
}
