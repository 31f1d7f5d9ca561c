/*
 * Drives a new game through the program's own start and checks the inventory's features as a
 * player would reach them: merging and swapping stacks, crafting, equipment slots, the shop and
 * its caps, a campfire, an item box and a garden bed. Most steps go through GameHost commands
 * (clicks, key presses, touches and drags) and are checked against inventory state or the text
 * GameHost.Show reports. Several tests save, start the program again and Continue, to show that
 * the state survives a reload. Give puts packs straight into the player's inventory, so items that
 * would otherwise need gathering are at hand.
 */
using System;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Host;
using UnityEngine;
using Xunit;

using static Tests.GameStart;

namespace Tests
{
    /// <summary>
    /// The inventory's jobs in a new game, through the program's own start: stacks dragged between slots, crafting,
    /// the shop, the campfire, an item box over a save and a garden bed. Drags are the NGUI messages the slots
    /// handle (the start's drag command); Use is the E key on what is in front of the player.
    /// </summary>
    public class InventoryTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own GameStart, with its own machine folder and no account server;
        /// Dispose deletes it.
        /// </summary>
        private readonly GameStart _start = new GameStart();

        public void Dispose()
        {
            _start.Dispose();
        }

        private static void Run(string command)
        {
            // An empty answer means the command ran; any text it returns is an error and fails the
            // test.
            Assert.Equal("", GameHost.Execute(command));
        }

        private static void Give(string item, int amount)
        {
            // Added through the inventory's own pack logic; in a new game slot 0 already holds a
            // hook, so the first given item lands in slot 1.
            Player.Inventory.AddItemsPack(FactoryManager.ItemBasePool.GetItem(item), amount);
        }

        private static string Stack(ItemHolder holder)
        {
            // "-" for an empty slot, else the item's first name and the amount, such as "rope 20".
            return holder == null ? "-" : holder.Item.Names[0] + " " + holder.Amount;
        }

        private static string Slot(InventoryBase inventory, int i)
        {
            return Stack(inventory.Slots[i]);
        }

        private static int Money { get { return Game.GameMoney.GetMoneyAmount(); } }

        // What issue 10's placing ends with: a box stands in front of the player, kept with the ground items.
        private static void PlaceBoxAhead()
        {
            // Placed 1.5 units along z from the origin, then registered with the ground items
            // controller so a save keeps it.
            var placed = GameResourcesManager.InstantiateFromReference("item_box");
            placed.transform.position = new Vector3(0f, 0f, 1.5f);
            Game.LevelManager.GroundPlacedItemsController.ItemPlaced(FactoryManager.ItemBasePool.GetItem("item_box"), placed);
        }

        [Fact]
        public void AStackDraggedOnAnotherSlotMergesMovesOrSwaps()
        {
            _start.NewGame();
            Give("rope", 15);
            Player.Inventory.Slots[5] = FactoryManager.ItemHolderFactory.GetItem("rope", 10);
            Run("press I");

            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_5 PlayerInventoryPanel/SlotsGrid/Slot_1");
            // The 15 ropes from Give sit in slot 1; adding the 10 from slot 5 fills it to 20 and
            // leaves 5 behind.
            Assert.Equal("rope 20", Slot(Player.Inventory, 1));
            Assert.Equal("rope 5", Slot(Player.Inventory, 5));

            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_5 PlayerInventoryPanel/SlotsGrid/Slot_7");
            // An empty target slot takes the whole stack.
            Assert.Equal("-", Slot(Player.Inventory, 5));
            Assert.Equal("rope 5", Slot(Player.Inventory, 7));

            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_0 PlayerInventoryPanel/SlotsGrid/Slot_1");
            // A different item in the target slot makes the two stacks swap places.
            Assert.Equal("rope 20", Slot(Player.Inventory, 0));
            Assert.Equal("hook 1", Slot(Player.Inventory, 1));
            Assert.Contains("AmountLabel: 20\n", GameHost.Show());
        }

        [Fact]
        public void ClothingCraftedFromResourcesIsWornOnItsOwnEquipmentSlotOnlyAndStillAfterASave()
        {
            _start.NewGame();
            Give("seaweed", 4);
            Give("rope", 1);
            Run("press I");
            Run("click ClothingCategory");
            // The clothing category lists its four recipes in this order.
            Assert.Contains("NameLabel: Hat\nNameLabel: Vest\nNameLabel: Pants\nNameLabel: Boots\n", GameHost.Show());
            Run("click CraftSlot 1");
            Run("click StartCraftButton");
            // Waits past the craft time, so the hat is already in the inventory.
            GameHost.Wait(5.5f);

            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_1 Equipment/BodySlot");
            // The body slot refuses a hat, and the hat stays where it was.
            Assert.Equal("hat 1", Slot(Player.Inventory, 1));
            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_1 Equipment/HeadSlot");
            Assert.Equal("-", Slot(Player.Inventory, 1));
            Assert.Equal("hat 1", Stack(Player.Inventory.HatSlot));
            _start.SaveRestartContinue();
            // The worn hat is still on the head slot after the save and reload.
            Assert.Equal("hat 1", Stack(Player.Inventory.HatSlot));
        }

        [Fact]
        public void ACraftTakesItsResourcesAndGivesItsResultAndShortResourcesRefuseIt()
        {
            _start.NewGame();
            Give("seaweed", 4);
            Run("press I");
            Run("click PlusButton");
            // Pressing the plus button before any recipe is chosen must log no game error.
            Assert.Empty(Game.DataManager.GameErrors);
            Run("click ResourceCategory");
            Run("click CraftSlot 1");
            Run("click PlusButton");
            // The recipe needs 4 seaweed, and the player holds 4.
            Assert.Contains("RecipeLabel_0: Seaweed 4 (4)", GameHost.Show());

            Run("click StartCraftButton");
            // The resources are taken as soon as the craft starts, not when it ends.
            Assert.Equal(0, Player.Inventory.GetAmountResourceByName("seaweed"));
            Assert.Equal("rope", Player.CraftController.CurrentCraft.ItemName);
            GameHost.Wait(4.5f);
            Assert.Null(Player.CraftController.CurrentCraft);
            Assert.Contains("StartCraftLabel: Craft\n", GameHost.Show());
            // Four seaweed give two rope.
            Assert.Equal(2, Player.Inventory.GetAmountResourceByName("rope"));

            Run("click StartCraftButton");
            // With no seaweed left the button starts nothing, and the rope count stays unchanged.
            Assert.Null(Player.CraftController.CurrentCraft);
            Assert.Equal(2, Player.Inventory.GetAmountResourceByName("rope"));

            // A second craft adds to the stack of rope, and the HUD tells what it added.
            Give("seaweed", 4);
            Run("click StartCraftButton");
            GameHost.Wait(4.5f);
            // The new 2 rope join the 2 already in slot 1, which makes 4.
            Assert.Equal("rope 4", Slot(Player.Inventory, 1));
            Assert.Contains("AmountLabel: +2\n", GameHost.Show());
        }

        [Fact]
        public void ALearnedBlueprintIsLearnedAgainAfterASave()
        {
            _start.NewGame();
            // Returns true when the blueprint is newly added.
            Assert.True(Player.Interface.InventoryPanel.CraftPanel.AddLearnedItem(FactoryManager.ItemBasePool.GetItem("wood_window")));
            _start.SaveRestartContinue();
            // After the reload, the learned list holds just the window.
            Assert.Equal(new[] { "wood_window" }, Player.Interface.InventoryPanel.CraftPanel.LearnedItemsOnly.Select(i => i.Names[0]));
            // The window is also a default blueprint: it keeps its one slot.
            Assert.Equal(Player.PlayerParams.DefaultBlueprints.Count, Player.Interface.InventoryPanel.CraftPanel.Grid.transform.childCount);
        }

        [Fact]
        public void TheInteractiveHudOfABoxListsRealItemsAndCraftsOne()
        {
            _start.NewGame();
            PlaceBoxAhead();
            Give("metal_scrap", 1);
            // E opens the box's interactive HUD; the three clicks go down through its categories
            // to the craft list.
            Run("press E");
            Run("click DevicesButton");
            Run("click EnviromentButton");
            Run("click CraftResourcesButton");

            Run("click InteractiveHudSlot 3");
            Run("click BottomPartClickable");
            GameHost.Wait(2.5f);
            // The craft used the one metal scrap and gave one tin can.
            Assert.Equal(0, Player.Inventory.GetAmountResourceByName("metal_scrap"));
            Assert.Equal(1, Player.Inventory.GetAmountResourceByName("tincan"));
        }

        [Fact]
        public void APackBoughtForCapsLandsInTheInventoryAndShortCapsAFullInventoryOrTheStoreRefuse()
        {
            _start.NewGame();
            Run("click OpenShopButton");
            Run("click WatchAdButton");
            Run("click WatchAdButton");
            // Two ads bring the caps to 60; each ad adds 30 caps, as the later ads confirm.
            Assert.Equal(60, Money);
            Assert.Contains("GoldAmountLabel: 60", GameHost.Show());

            Run("click ItemsModeButton");
            Run("click PacksGrid/slot_0/BuyButton");
            // The first pack costs 50: 60 minus 50 leaves 10 caps and gives 20 wood, 10 rope and
            // 10 nails.
            Assert.Equal(10, Money);
            Assert.Equal(new[] { 20, 10, 10 }, new[] { "wood", "rope", "nail" }.Select(Player.Inventory.GetAmountResourceByName));
            Assert.Contains("GoldAmountLabel: 10", GameHost.Show());

            Run("click PacksGrid/slot_0/BuyButton");
            // With 10 caps, a second pack of the same cost is refused, and caps and wood stay as
            // they were.
            Assert.Equal(10, Money);
            Assert.Equal(20, Player.Inventory.GetAmountResourceByName("wood"));

            // The single-item shop: a palm seed for 4 caps, then a small garden bed for 20 is refused.
            Run("click CloseWindowButton");
            // Closing the shop must leave only one handler on OnMoneyChanged.
            Assert.Single(Game.GameMoney.OnMoneyChanged.GetInvocationList());
            Run("click ItemSingleShopButton");
            Run("click DevicesButton");
            Run("click InteractiveHudSlot 6");
            Run("click BottomPartClickable");
            Run("click InteractiveHudSlot 3");
            Run("click BottomPartClickable");
            // The palm seed costs 4 caps (10 to 6); the 20-cap garden bed is refused at 6.
            Assert.Equal(6, Money);
            Assert.Equal(new[] { 1, 0 }, new[] { "seed_palm", "garden_bed_small" }.Select(Player.Inventory.GetAmountResourceByName));
            Run("click InteractiveHUDPanel/Background");
            Run("click OpenShopButton");
            Run("click ItemsModeButton");

            Run("click WatchAdButton");
            // 400 stones make 20 stacks of 20, which fill the 15 slots and 5 quick slots, so the
            // next pack has no room.
            Give("stone", 20 * 20);
            Run("click PacksGrid/slot_1/BuyButton");
            // The refused pack costs nothing: the ad brought the caps from 6 to 36, and they stay
            // at 36.
            Assert.Equal(36, Money);
            Assert.Equal(0, Player.Inventory.GetAmountResourceByName("cooked_fish"));

            Run("click MoneyModeButton");
            Run("click ContentGrid/slot_0/BuyButton");
            Assert.Equal(36, Money);
            // The money-mode purchase goes through the store, which fails here, and the panel
            // shows a warning.
            Assert.Contains("WarningText: The purchase failed.", GameHost.Show());

            // Full but for one slot and two quick slots, the inventory takes a pack of three stacks.
            Run("click ItemsModeButton");
            Run("click WatchAdButton");
            // Fourteen full slots and three full quick slots leave exactly three places: slot 14
            // and quick slots 3 and 4.
            for (int i = 0; i < 15; i++) Player.Inventory.Slots[i] = i == 14 ? null : FactoryManager.ItemHolderFactory.GetItem("stone", 20);
            for (int i = 0; i < 5; i++) Player.Inventory.QuickSlots[i] = i < 3 ? FactoryManager.ItemHolderFactory.GetItem("stone", 20) : null;
            Run("click PacksGrid/slot_0/BuyButton");
            // The ad makes 66 caps, and the 50-cap pack leaves 16.
            Assert.Equal(16, Money);
            Assert.Equal(new[] { "wood 20", "rope 10", "nail 10" }, new[] { Slot(Player.Inventory, 14), Stack(Player.Inventory.QuickSlots[3]), Stack(Player.Inventory.QuickSlots[4]) });
        }

        [Fact]
        public void ACampfireBurnsWoodAndCooksRawFish()
        {
            _start.NewGame();
            Give("wood", 3);
            Give("raw_fish", 2);
            // Fifteen A presses bring the campfire in front of the player, so E opens its panel.
            for (int i = 0; i < 15; i++) Run("press A");
            Run("press E");

            // Wood from slot 1 goes to source slot 0 and raw fish from slot 2 to source slot 1.
            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_1 CampfirePanel/SourcePanel/SlotsGrid/Slot_0");
            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_2 CampfirePanel/SourcePanel/SlotsGrid/Slot_1");
            Run("click CampfirePanel/StartButton");
            // After 32 s the wood has burned out having cooked one fish, so one raw fish is left.
            GameHost.Wait(32f);

            var campfire = UnityEngine.Object.FindObjectOfType<CampFireInteractive>();
            Assert.Equal("cooked_fish 1", Slot(campfire.DestinationInventory, 0));
            Assert.Equal("raw_fish 1", Slot(campfire.SourceInventory, 1));
            Assert.Equal("-", Slot(campfire.SourceInventory, 0));
        }

        [Fact]
        public void ABoxKeepsItsItemsOverASave()
        {
            _start.NewGame();
            PlaceBoxAhead();
            Give("rope", 10);
            Run("press E");
            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_1 InventoryBoxPanel/SlotsGrid/Slot_0");
            // The whole rope stack moved into the box.
            Assert.Equal("-", Slot(Player.Inventory, 1));
            Run("click InteractiveHUDPanel/Background");
            _start.SaveRestartContinue();
            Run("press E");
            // Only the exact InventoryBox type counts; subclasses are left out.
            var box = UnityEngine.Object.FindObjectsOfType<InventoryBox>().Single(b => b.GetType() == typeof(InventoryBox));
            Assert.Equal("rope 10", Slot(box.GetInventory(), 0));

            Run("drag InventoryBoxPanel/SlotsGrid/Slot_0 PlayerInventoryPanel/SlotsGrid/Slot_1");
            // Dragging back empties the box slot and fills the player's slot 1 again.
            Assert.Equal("rope 10", Slot(Player.Inventory, 1));
            Assert.Equal("-", Slot(box.GetInventory(), 0));
        }

        [Fact]
        public void AGardenBedGrowsAPlantedSeedIntoItsCrop()
        {
            _start.NewGame();
            // Seeds land in slot 1, the bed in slot 2 and the table in slot 3.
            Give("potato_seeds", 2);
            Give("garden_bed_small", 1);
            Give("wood_table", 1);
            Run("press I");
            // The bed and the table go to quick slots 2 and 3, so clicking those slots selects
            // them for placing.
            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_2 QuickSlot_2");
            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_3 QuickSlot_3");
            Run("press I");
            // The view turned down at the ground ahead: the small bed placed there, then the table turned to the right.
            Run("touch 900 400 900 300");
            Run("click QuickSlot_2");
            GameHost.Wait(0.5f);
            // Q places the selected item at the spot in view.
            Run("press Q");
            // A sideways swipe of 101.65 turns the view right before the table is placed.
            Run("touch 900 300 1001.65 300");
            Run("click QuickSlot_3");
            GameHost.Wait(0.5f);
            Run("press Q");

            _start.SaveRestartContinue();
            // Only the table is listed among the placed items; the bed comes back as its own
            // GardenBedController.
            Assert.Equal(new[] { "wood_table" }, Game.LevelManager.GroundPlacedItemsController.PlacedItems.Values);
            var bed = UnityEngine.Object.FindObjectsOfType<GardenBedController>().Single();
            Assert.Equal("garden_bed_small", bed.BaseItemName);
            // Turns back left by the same 101.65 and looks down again, so E reaches the bed.
            Run("touch 900 300 798.35 300");
            Run("touch 900 400 900 300");
            Run("press E");
            Run("drag PlayerInventoryPanel/SlotsGrid/Slot_1 GardenBedPanel/SlotsGrid/Slot_0");
            Run("click PlantButton");
            // Planting takes one seed and shows the potato model under the central plant place.
            Assert.Equal("potato", bed.CurrentPlant.PlantName);
            Assert.Equal("potato(Clone)", bed.PlantPlaceCentral.transform.GetChild(0).name);
            Assert.Equal("potato_seeds 1", Slot(bed.MainInventory, 0));

            // Two hours of real time, which the bed reads from the clock; the crop waits for the seed left in the slot to be taken.
            bed.PlantTime = DateTime.Now.AddHours(-2.1);
            GameHost.Wait(2.1f);
            // The seed left in the slot holds the crop back even though the growing time has
            // passed.
            Assert.Equal("potato_seeds 1", Slot(bed.MainInventory, 0));
            Run("drag GardenBedPanel/SlotsGrid/Slot_0 PlayerInventoryPanel/SlotsGrid/Slot_1");
            Assert.Equal("potato_seeds 1", Slot(Player.Inventory, 1));
            GameHost.Wait(2.1f);

            // With the slot empty, the plant finishes and leaves 3 potatoes in the bed's slot 0.
            Assert.Null(bed.CurrentPlant);
            Assert.Equal("potato 3", Slot(bed.MainInventory, 0));
            Assert.Contains("AmountLabel: 3\n", GameHost.Show());
        }
    }
}
