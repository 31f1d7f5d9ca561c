/*
 * Parses the JSON reference data from ReferencesManager into static lookup tables of item,
 * producer, plant, animal, settings-preset and world-time templates. Initialize fills them in a
 * fixed order. The tables are static and are assigned by key, so running it again replaces entries
 * with the same key and keeps the rest. Items groups models by JSON category and then by id.
 * AllItems flattens them under every name each model lists, which is what name lookups use.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using Assets.Scripts.Models.GameSettings;
using Assets.Scripts.Models.GameWorldData;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.SpecialItems;
using Assets.Scripts.WorkWithFiles;

namespace Assets.Scripts.Controllers.ModelsManager
{
    public class ModelsData
    {

        /// <summary>
        /// Category (such as "food" or "special") maps to an id-to-model table.
        /// </summary>
        public static Dictionary<string, Dictionary<string, ItemBase>> Items = new Dictionary<string, Dictionary<string, ItemBase>>();

        /// <summary>
        /// Filled at the end of InitializeItems; a name shared by two items keeps whichever model
        /// is reached last.
        /// </summary>
        public static Dictionary<string, ItemBase> AllItems = new Dictionary<string, ItemBase>();

        public static Dictionary<string, ProducerTemplate> ProducerTemplates = new Dictionary<string, ProducerTemplate>();

        public static Dictionary<string, AnimalTemplate> AnimalTemplates = new Dictionary<string, AnimalTemplate>();

        public static Dictionary<string, PlantModel> PlantTemplates = new Dictionary<string, PlantModel>();

        public static Dictionary<string, GameSettingsPreset> GameSettingsPresets = new Dictionary<string, GameSettingsPreset>();

        public static Dictionary<string, ItemShopPackageOfItems> ShopItems = new Dictionary<string, ItemShopPackageOfItems>();

        public static GameWorldTimeData GameWorldData;

        private GameManager _gameManager;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            InitializeItems();
            InitProducerTemplates();
            InitPlantTemplates();
            InitAnimalTemplates();
            InitGameSettingsPresets();
            InitGameWorldData();
        }

        /// <summary>
        /// Builds one category's table with the given factory and replaces Items[category] with the
        /// new table.
        /// </summary>
        private static void LoadCategory(JSONObject items, string category, System.Func<JSONObject, ItemBase> getModel)
        {
            var models = new Dictionary<string, ItemBase>();
            foreach (var data in items[category].ConvertToDictStringObject())
            {
                models[data.Key] = getModel(data.Value);
            }
            Items[category] = models;
        }

        /// <summary>
        /// The categories have different model types, each built with its own GetModel factory on
        /// the raw JSON entry.
        /// </summary>
        public void InitializeItems()
        {
            var items = new JSONObject(_gameManager.ReferencesManager.References["Items"]);
            var furnituresData = items["furniture"].ConvertToDictStringObject();
            var furnitures = new Dictionary<string, ItemBase>();
            foreach (var data in furnituresData)
            {
                furnitures[data.Key] = ItemFurniture.GetModel(data.Value);
            }
            Items["furniture"] = furnitures;

            var resourcesData = items["resources"].ConvertToDictStringObject();
            var resources = new Dictionary<string, ItemBase>();
            foreach (var data in resourcesData)
            {
                resources[data.Key] = ItemResource.GetModel(data.Value);
            }
            Items["resources"] = resources;

            var foodData = items["food"].ConvertToDictStringObject();
            var food = new Dictionary<string, ItemBase>();
            foreach (var data in foodData)
            {
                food[data.Key] = ItemFood.GetModel(data.Value);
            }
            Items["food"] = food;

            var constructionData = items["construction"].ConvertToDictStringObject();
            var constructions = new Dictionary<string, ItemBase>();
            foreach (var data in constructionData)
            {
                constructions[data.Key] = ItemConstruction.GetModel(data.Value);
            }
            Items["construction"] = constructions;

            LoadCategory(items, "construction_custom", ItemConstructionCustom.GetModel);
            LoadCategory(items, "clothing", ItemClothing.GetModel);
            LoadCategory(items, "fluid_cans", ItemFluidCan.GetModel);

            var seedsData = items["seeds"].ConvertToDictStringObject();
            var seeds = new Dictionary<string, ItemBase>();
            foreach (var data in seedsData)
            {
                seeds[data.Key] = ItemSeed.GetModel(data.Value);
            }
            Items["seeds"] = seeds;

            var specialData = items["special"].ConvertToDictStringObject();

            var special = new Dictionary<string, ItemBase>();
            // Only these fixed keys are read from "special", each with the factory for its kind of
            // item; other entries in that section are not loaded.
            special["fishing_rod"] = RaftBaseHandItem.GetModel(specialData["fishing_rod"]);
            special["hatchet"] = ItemTool.GetModel(specialData["hatchet"]);
            special["hook"] = RaftBaseHandItem.GetModel(specialData["hook"]);
            special["spear"] = RaftBaseHandItem.GetModel(specialData["spear"]);
            special["building_hammer"] = RaftBaseHandItem.GetModel(specialData["building_hammer"]);
            special["modern_hammer"] = RaftBaseHandItem.GetModel(specialData["modern_hammer"]);
            special["stone_hatchet"] = ItemTool.GetModel(specialData["stone_hatchet"]);
            special["metal_hatchet"] = ItemTool.GetModel(specialData["metal_hatchet"]);
            special["ammo_colt"] = ItemAmmo.GetModel(specialData["ammo_colt"]);
            Items["special"] = special;


            var shopItemsData = items["shop_items"].ConvertToDictStringObject();

            var shopItems = new Dictionary<string, ItemBase>();
            // Each shop package is stored in ShopItems and also in the "shop_items" category, with
            // the same instance in both.
            foreach (var data in shopItemsData)
            {
                ShopItems[data.Key] = ItemShopPackageOfItems.GetModel(data.Value);
                shopItems[data.Key] = ShopItems[data.Key];
            }
            Items["shop_items"] = shopItems;

            // Every name in an item's Names becomes an alias, so an item with names ["a", "b"] can
            // be found by either name.
            foreach (var catItemsPair in Items)
            {
                foreach (var item in catItemsPair.Value)
                {
                    foreach (var name in item.Value.Names)
                    {
                        AllItems[name] = item.Value;
                    }
                }
            }
        }

        public void InitProducerTemplates()
        {
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.ProducerTemplates));
            var templates = reference["templates"].ConvertToDictStringObject();
            foreach (var templatePair in templates)
            {
                ProducerTemplates[templatePair.Key] = new ProducerTemplate(templatePair.Value);
                // DefaultPrefab comes from the "default_prefabs" section under the same key, or is
                // an empty string when that section has no entry.
                ProducerTemplates[templatePair.Key].DefaultPrefab = !reference["default_prefabs"].HasField(templatePair.Key)
                    ? string.Empty : reference["default_prefabs"][templatePair.Key].str;
            }
        }

        public void InitPlantTemplates()
        {
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.PlantsData));
            var templates = reference.ConvertToDictStringObject();
            foreach (var templatePair in templates)
            {
                // The plant model also receives its JSON key.
                PlantTemplates[templatePair.Key] = new PlantModel(templatePair.Value, templatePair.Key);
            }
        }

        public void InitAnimalTemplates()
        {
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.Animals));
            var templates = reference.ConvertToDictStringObject();
            foreach (var templatePair in templates)
            {
                AnimalTemplates[templatePair.Key] = new AnimalTemplate(templatePair.Value);
            }
        }

        public void InitGameSettingsPresets()
        {
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.GameSettingsPresets));
            var presets = reference.ConvertToDictStringObject();
            foreach (var preset in presets)
            {
                // Each preset is built from its JSON entry with string.Empty as the second
                // argument.
                GameSettingsPresets[preset.Key] = new GameSettingsPreset(preset.Value, string.Empty);
            }
        }

        private void InitGameWorldData()
        {
            // A single world-time object replaces any earlier one.
            var reference = new JSONObject(_gameManager.ReferencesManager.GetReference(ReferencesNames.GameWorldTimeData));
            GameWorldData = new GameWorldTimeData(reference);
        }
    }
}
