/*
 * Builds a complete SaveModel by hand, writes it to JSON text and reads that text back through the
 * SaveModel(string) constructor, then compares the result field by field. The model covers the
 * player's inventory with empty slots, a construction with a child object, a ground box with its
 * own inventory, a garden bed and a car built from raw JSON, stored for one scene. No game is
 * started: the test exercises only the models' writing and reading.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.SaveModels;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A pure model test with no GameStart, so it needs no setup or teardown.
    /// </summary>
    public class SaveModelTests
    {
        /// <summary>
        /// Every stack gets the same non-integer condition and fluid and a nonzero ammo count, so
        /// the round trip checks all five fields, floats included.
        /// </summary>
        private static ItemHolderSaveModel Stack(string name, int amount)
        {
            return new ItemHolderSaveModel { ItemName = name, Amount = amount, AmmoAmount = 2, Condition = 75.5f, FluidAmount = 0.25f };
        }

        [Fact]
        public void ASaveModelWrittenToJsonReadsBackThePlayerAndTheScenes()
        {
            var inventory = new PlayerInventorySaveModel();
            inventory.ItemsInSlots.Add(Stack("wood", 12));
            // An empty slot is kept as null. The count of 2 and the null read back show that slot
            // positions survive.
            inventory.ItemsInSlots.Add(null);
            inventory.ItemsInQuickSlots.Add(Stack("hook", 1));
            // Equip slots holding only a null must come back as a list of one null, not as an
            // empty list.
            inventory.ItemsInEquipSlots.Add(null);

            var construction = new ConstructionObjectSaveModel
            {
                Id = "c1", BaseItemName = "wood_foundation", Position = new Vector3(1, 2, 3), Rotation = new Vector3(0, 90, 0), Hp = 150f,
                CustomObjects = new List<CustomConstructionObjectSaveModel>
                {
                    new CustomConstructionObjectSaveModel { Id = "w1", BaseItemName = "wood_window", ParentId = "c1", ParentPlacerId = 3, Hp = 40f }
                }
            };
            // Built from an empty InventoryBase list, then filled directly with a save model.
            var boxInventory = new InventoryBaseListSaveModel(new List<InventoryBase>());
            // A null before the stone stack checks that item order and empty places within a box
            // are kept.
            boxInventory.InventoryList.Add(new InventoryBaseSaveModel { SlotAmount = 2, Items = new List<ItemHolderSaveModel> { null, Stack("stone", 5) } });
            var groundItem = new GroundItemSaveModel
            {
                BaseItemName = "wood_box", Position = new Vector3(4, 5, 6), Rotation = new Vector3(0, 45, 0), Hp = 80f, ProgressAmount = 0.5f, InventoryList = boxInventory
            };
            // DateTime equality compares ticks and ignores Kind. Reading the value back as another
            // zone's local time would change its ticks and fail the comparison below.
            var plantTime = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            var gardenBed = new GardenBedSaveModel
            {
                BaseItemName = "garden_bed", CurrentPlant = "carrot", StartTime = plantTime, Position = new Vector3(7, 8, 9), Rotation = new Vector3(0, 180, 0),
                InventoryList = new InventoryBaseListSaveModel(new List<InventoryBase>())
            };
            var scene = new SceneSaveModel
            {
                SceneName = "MainIsland",
                ConstructionObjects = new List<ConstructionObjectSaveModel> { construction },
                GroundItems = new List<GroundItemSaveModel> { groundItem },
                GardenBeds = new List<GardenBedSaveModel> { gardenBed },
                Cars = new List<CarSaveModel> { new CarSaveModel(new JSONObject("{\"Fuel\":0.5}")) }
            };
            var allScenes = new AllScenesSaveModel();
            // The scene is stored under its name as the key and is read back by the same key.
            allScenes.ScenesData["MainIsland"] = scene;
            var save = new SaveModel
            {
                PlayerSaveModel = new PlayerSaveModel { SaveVersion = 2, CurrentScene = "MainIsland", CurrentGameDay = 130, TotalSecondsPlayed = 3600, LastAirDropDay = 125, PlayerInventory = inventory },
                AllScenesSaveModel = allScenes
            };

            // The text is the only link between the written model and the read one, so nothing can
            // pass through shared objects.
            var text = save.GetSerializedJson().ToString();
            var loaded = new SaveModel(text);

            var player = loaded.PlayerSaveModel;
            Assert.Equal(2, player.SaveVersion);
            Assert.Equal(130, player.CurrentGameDay);
            // Tuples compare all their fields at once.
            Assert.Equal((3600, 125), (player.TotalSecondsPlayed, player.LastAirDropDay));
            Assert.Equal(2, player.PlayerInventory.ItemsInSlots.Count);
            var wood = player.PlayerInventory.ItemsInSlots[0];
            Assert.Equal(("wood", 12, 2, 75.5f, 0.25f), (wood.ItemName, wood.Amount, wood.AmmoAmount, wood.Condition, wood.FluidAmount));
            Assert.Null(player.PlayerInventory.ItemsInSlots[1]);
            Assert.Equal("hook", player.PlayerInventory.ItemsInQuickSlots[0].ItemName);
            // Confirms that the single null equip slot is still there after reading.
            Assert.Equal(new List<ItemHolderSaveModel> { null }, player.PlayerInventory.ItemsInEquipSlots);

            var loadedScene = loaded.AllScenesSaveModel.ScenesData["MainIsland"];
            Assert.Equal("MainIsland", loadedScene.SceneName);

            var c = Assert.Single(loadedScene.ConstructionObjects);
            Assert.Equal(("c1", "wood_foundation", new Vector3(1, 2, 3), new Vector3(0, 90, 0), 150f), (c.Id, c.BaseItemName, c.Position, c.Rotation, c.Hp));
            var window = Assert.Single(c.CustomObjects);
            Assert.Equal(("w1", "wood_window", "c1", 3, 40f), (window.Id, window.BaseItemName, window.ParentId, window.ParentPlacerId, window.Hp));

            var g = Assert.Single(loadedScene.GroundItems);
            Assert.Equal(("wood_box", new Vector3(4, 5, 6), new Vector3(0, 45, 0), 80f, 0.5f), (g.BaseItemName, g.Position, g.Rotation, g.Hp, g.ProgressAmount));
            var box = Assert.Single(g.InventoryList.InventoryList);
            Assert.Equal(2, box.SlotAmount);
            Assert.Null(box.Items[0]);
            Assert.Equal(("stone", 5), (box.Items[1].ItemName, box.Items[1].Amount));

            var bed = Assert.Single(loadedScene.GardenBeds);
            Assert.Equal(("garden_bed", "carrot", plantTime, new Vector3(7, 8, 9), new Vector3(0, 180, 0)), (bed.BaseItemName, bed.CurrentPlant, bed.StartTime, bed.Position, bed.Rotation));
            Assert.Empty(bed.InventoryList.InventoryList);
            // The car writes back exactly the JSON it was built from.
            Assert.Equal("{\"Fuel\":0.5}", Assert.Single(loadedScene.Cars).GetSerializedJson().ToString());
        }
    }
}
