/*
 * Drives a started game through GameHost commands and the GameStart helpers, then checks live
 * Unity objects: the current scene, the player's inventory and stats, the game clock, the
 * constructions in the scene and the HUD text that GameHost.Show returns. xUnit builds a new
 * LevelTests for each test and calls Dispose after it, so the GameStart in the field covers
 * exactly one test. Almost every test begins with _start.NewGame() and moves between islands
 * through TravelTo, which opens the world map, clicks an island and waits for its level. Player,
 * Game, Click and FramesUntilLevel come from GameStart through the using static.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Boats;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.InventoryControllers;
using Assets.Scripts.UI.Menu;
using Host;
using UnityEngine;
using Xunit;

using static Tests.GameStart;

namespace Tests
{
    /// <summary>
    /// Into a level, through the program's own start: the menu's new game and continue, save, travel, the clock,
    /// the survival stats, death and the keyboard. Each test is a fresh machine (a PlayerPrefs folder) with no
    /// account server to reach.
    /// </summary>
    public class LevelTests : IDisposable
    {
        /// <summary>
        /// Created again for each test, because xUnit makes a new class instance per test method.
        /// </summary>
        private readonly GameStart _start = new GameStart();

        /// <summary>
        /// xUnit calls this after each test because the class implements IDisposable, so every game
        /// started in a test ends with it.
        /// </summary>
        public void Dispose()
        {
            _start.Dispose();
        }

        /// <summary>
        /// The order matters: E opens the world map (see the keyboard test), the island's button
        /// exists only while the map is showing, and the wait stops only once that island's level
        /// is current, so the next assertions see the new scene.
        /// </summary>
        private static void TravelTo(string island)
        {
            GameHost.Execute("press E");
            Click(island);
            FramesUntilLevel(island);
        }

        /// <summary>
        /// Looks in both the regular slots and the quick slots and skips empty (null) slots. Any
        /// item that lists "hook" among its names counts, not only its first name.
        /// </summary>
        private static bool HasHook(PlayerViewController player)
        {
            return player.Inventory.Slots.Concat(player.Inventory.QuickSlots).Any(h => h != null && h.Item.Names.Contains("hook"));
        }

        /// <summary>
        /// Sorted by x so that arrays taken at different times compare equal whatever order
        /// FindObjectsOfType returns, for example (-6, …) before (-3, …).
        /// </summary>
        private static Vector3[] Constructions()
        {
            return UnityEngine.Object.FindObjectsOfType<ConstructionObject>().Select(c => c.transform.position).OrderBy(p => p.x).ToArray();
        }

        [Fact]
        public void ANewGameStartsOnTheMainIslandWithAHookTheStartTimeAndThePrePlacedFoundations()
        {
            _start.NewGame();

            Assert.Equal("MainIsland", Game.LevelManager.CurrentScene);
            Assert.True(HasHook(Player));
            var clock = Game.LevelManager.WorldController.GameTimeController;
            // The day and the cycle-time range are the values a new game is expected to start
            // with, and the HUD label at the end must agree with them.
            Assert.Equal(122, clock.GetCurrentGameDay());
            Assert.InRange(clock.GetCurrentCycleTime(), 130f, 131f);
            Assert.Equal(new[] { new Vector3(-6, 0.25f, 10), new Vector3(-3, 0.25f, 10) }, Constructions());
            // After the foundations are placed, no PrePlacedConstructions component may remain in
            // the scene.
            Assert.Null(UnityEngine.Object.FindObjectOfType<Assets.Scripts.Controllers.PrePlacedConstructions>());
            Assert.Contains("TimeLabel: 2 : 36", GameHost.Show());
        }

        [Fact]
        public void ASaveLivesThroughARestartAndContinueBringsBackThePlayerOnItsIsland()
        {
            _start.NewGame();
            TravelTo("HarborIsland");
            GameHost.Execute("press W");
            var position = Player.CachedTransform.position;
            // The thirst is set to a known value so the reload can be checked against it. The
            // range at the end allows for the drain between this line and the save, since stats
            // fall over time.
            Player.PlayerStatsManager.Thirst.SetValue(42f);
            // The day is read before the restart. Continue must bring back the same day, not the
            // new-game start day.
            var day = Game.LevelManager.WorldController.GameTimeController.GetCurrentGameDay();
            _start.SaveRestartContinue();

            Assert.Equal(position, Player.CachedTransform.position);
            Assert.True(HasHook(Player));
            Assert.InRange(Player.PlayerStatsManager.Thirst.CurrentValue, 41f, 42f);
            Assert.Equal(day, Game.LevelManager.WorldController.GameTimeController.GetCurrentGameDay());
            // HarborIsland has no constructions, so an empty result shows that Continue loaded
            // HarborIsland and not the main island's foundations.
            Assert.Empty(Constructions());
        }

        [Fact]
        public void TravelKeepsEachIslandsOwnObjects()
        {
            _start.NewGame();
            // Taken before leaving, so the return trip can show that the main island's foundations
            // were kept and not rebuilt in other places.
            var mainIslandFoundations = Constructions();

            TravelTo("HarborIsland");
            Assert.Empty(Constructions());
            // A second HUD here would mean the HUD of the level left behind was not removed.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerMainHUD>());
            Assert.Equal(new Vector3(10, 0, -10), Player.CachedTransform.position);
            // Exactly one subscriber: a travel must not add another money handler on each level
            // load.
            Assert.Single(Game.GameMoney.OnMoneyChanged.GetInvocationList());

            TravelTo("MainIsland");
            // The same sorted positions after the return trip show that each island keeps its own
            // constructions.
            Assert.Equal(mainIslandFoundations, Constructions());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerMainHUD>());
        }

        [Fact]
        public void LootCratesSpawnOnTheFarLootZonesOfAnIslandOnLoadNotInANewGame()
        {
            _start.NewGame();
            // A new game places no crates. The one found on the main island after the return trip
            // therefore comes from the level load.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<LootInventoryBox>());
            TravelTo("LootIsland");

            var crates = UnityEngine.Object.FindObjectsOfType<LootInventoryBox>();
            // Six crates on LootIsland, and each of them must already have an inventory when it is
            // found.
            Assert.Equal(6, crates.Length);
            Assert.All(crates, c => Assert.NotNull(c.GetInventory()));

            TravelTo("MainIsland");
            var crate = Assert.Single(UnityEngine.Object.FindObjectsOfType<LootInventoryBox>());
            // The crate's grandparent in the hierarchy is the FarLootZone, which shows it spawned
            // on a far zone.
            Assert.Equal("FarLootZone", crate.transform.parent.parent.name);
        }

        [Fact]
        public void TheFuelCrateGivesAPartFilledGasCanThatKeepsItsFluidThroughASave()
        {
            _start.NewGame();
            TravelTo("LootIsland");
            // Just south of the fuel crate of the south zone, looking down at it.
            Player.CachedTransform.position = new Vector3(-10f, 0f, -151.5f);
            // A vertical drag tilts the view toward the crate, so the E press that follows opens
            // it.
            GameHost.Execute("touch 900 400 900 300");
            GameHost.Execute("press E");
            // Moves the crate's first slot into the player's slot 1, which is the slot read back
            // below.
            GameHost.Execute("drag InventoryBoxPanel/SlotsGrid/Slot_0 PlayerInventoryPanel/SlotsGrid/Slot_1");

            var can = Player.Inventory.Slots[1];
            Assert.Equal("gas_can_medium", can.Item.Names[0]);
            // The fill is a fraction of the can's volume. For example, 4 units in a can of 10
            // gives 0.4, which lies inside the allowed 0.1 to 0.7.
            Assert.InRange(can.FluidAmount / ((ItemFluidCan) can.Item).CanVolume, 0.1f, 0.7f);
            _start.SaveRestartContinue();
            // The can variable still holds the object from before the restart, so its amount is
            // compared with the reloaded slot to 4 decimal places.
            Assert.Equal(can.FluidAmount, Player.Inventory.Slots[1].FluidAmount, 4);
        }

        [Fact]
        public void TheLootCratesOfTheFirstDayHoldOnlyItemsOfTheGame()
        {
            _start.NewGame();
            TravelTo("LootIsland");

            // A crate that rolls an item name missing from the game's data logs an error starting
            // with "Item not found". The first day's crates must log none.
            Assert.DoesNotContain(Game.DataManager.GameErrors, e => e.Condition.StartsWith("Item not found"));
        }

        [Fact]
        public void ADayPassesOnTheClockAndTheHudShowsTheNewTime()
        {
            _start.NewGame();
            var clock = Game.LevelManager.WorldController.GameTimeController;
            // One second before the end of the cycle, so the two-second wait below crosses into
            // the next day.
            clock.SetCurrentCycleTime(clock.GetFullCycleTime() - 1f);

            GameHost.Wait(2f);

            // The rollover moves the day from 122 to 123 and the hours to 0. The HUD label and the
            // sky's hour must follow the new day.
            Assert.Equal(123, clock.GetCurrentGameDay());
            Assert.Equal(0, clock.Hours);
            Assert.Contains("TimeLabel: 0 : 01", GameHost.Show());
            Assert.InRange(UnityEngine.Object.FindObjectOfType<TOD_Sky>().Cycle.Hour, 0f, 0.1f);
        }

        [Fact]
        public void HungerThirstAndOxygenFallOverTimeAndTheHudBarsFollow()
        {
            _start.NewGame();

            // Ten seconds of waiting with no input. Hunger and thirst fall at different rates,
            // while health must stay full.
            GameHost.Wait(10f);

            var stats = Player.PlayerStatsManager;
            Assert.InRange(stats.Hunger.CurrentValue, 99.4f, 99.6f);
            Assert.InRange(stats.Thirst.CurrentValue, 99.1f, 99.3f);
            Assert.Equal(100f, stats.Health.CurrentValue);
            var bars = UnityEngine.Object.FindObjectOfType<UiPlayerLifeStatsView>();
            // Each bar's fill is the stat divided by 100. For example, hunger at 99.5 gives a fill
            // of 0.995, compared to 3 decimals.
            Assert.Equal(stats.Hunger.CurrentValue / 100f, bars.HungerView.FillSprite.fillAmount, 3);
            Assert.Equal(stats.Thirst.CurrentValue / 100f, bars.ThirstView.FillSprite.fillAmount, 3);

            // Walked into the sea, the head goes under: the oxygen runs out and its bar shows; back on land it comes back.
            for (int i = 0; i < 50; i++) GameHost.Execute("press W");
            Assert.True(Player.IsUnderWater);
            GameHost.Wait(2f);
            // After two seconds under water the oxygen has dropped, but only into the 80 to 95
            // range, and its HUD bar has become visible.
            Assert.InRange(stats.O2Level.CurrentValue, 80f, 95f);
            Assert.True(UnityEngine.Object.FindObjectOfType<UiOxygenLevelView>().RootObj.activeSelf);
            // A horizontal drag turns the player, so the next 50 presses of W lead out of the
            // water.
            GameHost.Execute("touch 900 360 1103.3 360");
            GameHost.Wait(0.5f);
            for (int i = 0; i < 50; i++) GameHost.Execute("press W");
            Assert.False(Player.IsUnderWater);
            GameHost.Wait(1f);
            // Within one second back on land the oxygen has returned to exactly 100.
            Assert.Equal(100f, stats.O2Level.CurrentValue);
        }

        [Fact]
        public void DeathShowsTheDeadViewWhichLoadsTheLastSave()
        {
            _start.NewGame();
            SaveFromOptions();
            var saved = Player.CachedTransform.position;
            // Moving away from the saved spot matters: without it, the position check after the
            // load would pass even if nothing had been loaded.
            GameHost.Execute("press W");
            Assert.NotEqual(saved, Player.CachedTransform.position);

            Player.PlayerStatsManager.Health.SetValue(0f);
            // One frame is enough for zero health to mark the player dead and bring up the dead
            // view.
            GameHost.Frame();
            Assert.True(Player.IsDead);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<UiDeadView>());

            Click("LoadLastSaveButton");
            FramesUntilLevel("MainIsland");

            // The loaded save restores life, full health and the saved position, and it removes
            // the dead view.
            Assert.False(Player.IsDead);
            Assert.Equal(100f, Player.PlayerStatsManager.Health.CurrentValue);
            Assert.Equal(saved, Player.CachedTransform.position);
            Assert.Null(UnityEngine.Object.FindObjectOfType<UiDeadView>());

            // The options' load view loads it too, and the level it leaves keeps no HUD of its own behind.
            GameHost.Execute("press W");
            Click("OptionsButton");
            Click("LoadButton");
            Click("LoadGameButton");
            FramesUntilLevel("MainIsland");
            Assert.Equal(saved, Player.CachedTransform.position);
            // A single HUD and a single options view show that the level left by this load kept
            // none of its own.
            Assert.Single(UnityEngine.Object.FindObjectsOfType<PlayerMainHUD>());
            Assert.Single(UnityEngine.Object.FindObjectsOfType<UiIngameOptionsView>());
        }

        [Fact]
        public void TheStatsPanelFromTheOptionsListsTheUpgradableSkills()
        {
            _start.NewGame();
            // 0.05 points is below one full level, so Strength still reads Level 1 like the other
            // skills.
            Player.PlayerStatsManager.UpgradableStats["Strength"].AddPoints(0.05f);
            Click("OptionsButton");
            Click("StatsButton");

            var screen = GameHost.Show();
            foreach (var skill in new[] { "Strength", "Agility", "Luck", "Craft" })
                Assert.Contains("StatTitle: " + skill + "\nStatLevelInfo: Level 1\n", screen);
            // The 0.05 points fill a twentieth of the first level's bar.
            var strength = UnityEngine.Object.FindObjectsOfType<Assets.Scripts.UI.PlayerStats.UpgradableStatView>().Single(v => v.StatTitle.text == "Strength");
            Assert.Equal(0.05f, strength.StatProgressSprite.fillAmount, 3);
        }

        [Fact]
        public void KeysMoveThePlayerOpenTheInventoryAndUseWhatIsAhead()
        {
            _start.NewGame();
            var start = Player.CachedTransform.position;

            GameHost.Execute("press W");
            // One press of W moves the player forward along z by more than 0.1 and does not change
            // the height.
            Assert.True(Player.CachedTransform.position.z > start.z + 0.1f);
            Assert.Equal(start.y, Player.CachedTransform.position.y);
            // An unknown key is not pressed. GameHost answers with this exact text instead.
            Assert.Equal("unknown key: Foo\n", GameHost.Execute("press Foo"));

            GameHost.Execute("press I");
            Assert.True(Player.Interface.InventoryPanel.IsShowing);
            GameHost.Execute("press I");
            Assert.False(Player.Interface.InventoryPanel.IsShowing);

            // With nothing usable ahead on the main island, E opens the world map, which TravelTo
            // relies on.
            GameHost.Execute("press E");
            Assert.True(UnityEngine.Object.FindObjectOfType<WorldMapPanel>().IsShowing);
        }

        [Fact]
        public void OnAPhoneAFirstFingerOnTheLeftHalfWalksAheadWithoutTurningAndStandingStillWalksNothing()
        {
            // Switched on for this test only. The finally block restores it and clears the touches
            // so later tests run as desktop with no finger down.
            Application.isMobilePlatform = true;
            try
            {
                _start.NewGame();
                GameHost.Wait(1f);
                // Standing still for a second must add nothing to the walked distance.
                Assert.Equal(0f, Player.PlayerWalked);
                var start = Player.CachedTransform.position;
                var heading = Player.CachedTransform.eulerAngles.y;

                foreach (var touch in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
                {
                    // Finger 0 begins at (300, 300) on the left half of the screen, then moves to
                    // (300, 400) and ends. One frame runs per phase.
                    Input.touches = new[] { new Touch { fingerId = 0, phase = touch, position = new Vector2(300, touch == TouchPhase.Began ? 300 : 400) } };
                    GameHost.Frame();
                }
                // The heading stays the same to 2 decimals. The walked distance equals the gain in
                // z, because the player walks straight ahead along z.
                Assert.Equal(heading, Player.CachedTransform.eulerAngles.y, 2);
                Assert.True(Player.CachedTransform.position.z > start.z);
                Assert.Equal(Player.CachedTransform.position.z - start.z, Player.PlayerWalked, 3);
            }
            finally
            {
                Application.isMobilePlatform = false;
                Input.touches = new Touch[0];
            }
        }
    }
}
