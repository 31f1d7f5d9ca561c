/*
 * Checks that a start to the main menu fills the ModelsData catalogues (items, shop packs,
 * producers, plants, animals, settings presets and world months) with the shipped data by sampling
 * one known value from each. It then checks that ItemHolderFactory makes a stack around the
 * catalogue's own item object with full condition. A second test parses construction items from
 * JSON alone, with no game start.
 */
using Assets.Scripts.Controllers.ModelsManager;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using System.Linq;
using Xunit;

namespace Tests
{
    public class GameDataTests
    {
        [Fact]
        public void TheCataloguesLoadFromTheShippedDataAndAStackIsMadeById()
        {
            // The using block disposes the GameStart, which deletes its machine folder and resets
            // the engine.
            using (var start = new GameStart())
            {
                start.ToMenu();
                Assert.Equal("hatchet", ModelsData.AllItems["hatchet"].Names[0]);
                Assert.Equal("cooked_fish", ((Assets.Scripts.Models.Items.ItemFood)ModelsData.AllItems["raw_fish"]).Conversion.ConvertResult.Keys.Single());
                Assert.Equal(20, ModelsData.ShopItems["pack_builder"].ItemsInPackage["wood"]);
                Assert.True(ModelsData.ProducerTemplates["tree"].SelfDestroyWhenEmpty);
                Assert.Equal("potato", ModelsData.PlantTemplates["potato"].FinalItemName);
                Assert.Equal(4, ModelsData.AnimalTemplates.Count);
                Assert.Equal(0.8f, ModelsData.GameSettingsPresets["ios_default"].SoundVolume);
                Assert.Equal(12, ModelsData.GameWorldData.MonthsData.Count);

                var stack = FactoryManager.ItemHolderFactory.GetItem("hatchet", 1);
                // Same checks reference identity: the stack shares the catalogue item instead of a
                // copy.
                Assert.Same(ModelsData.AllItems["hatchet"], stack.Item);
                Assert.Equal(stack.Item.MaxConditionPoints, stack.Condition);
            }
        }

        [Fact]
        public void AConstructionItemKeepsItsFencePillarOrDoorType()
        {
            // The three strings are mapped in order to the three enum values, so any mix-up
            // changes the sequence and fails the comparison.
            Assert.Equal(new[] { ConstructionObjectType.FoundationFence, ConstructionObjectType.Pillar, ConstructionObjectType.Door },
                new[] { "foundation_fence", "pillar", "door" }.Select(t => ItemConstruction.GetModel(new JSONObject("{\"construction_type\":\"" + t + "\"}")).ConstructionType));
        }
    }
}
