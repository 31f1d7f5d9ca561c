/*
 * Integration tests that start a new game through GameStart and drive it with the same inputs a
 * player gives. Quick slots are filled directly, the player is moved by setting the transform, the
 * view is turned with touches or camera angles, and keys and taps go through GameHost.Execute.
 * Time passes only through GameHost.Frame, Wait or GameStart.Until, so every assertion follows the
 * frames its input needs. Results are read back from the inventory, achievements, pools and
 * objects found in the scene.
 */
using System;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.MapConstructions;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.HUD;
using Host;
using UnityEngine;
using Xunit;

using static Tests.GameStart;

namespace Tests
{
    /// <summary>
    /// Hands and the world, from a new game on the main island: items equipped from the quick slots, gathering,
    /// debris, fishing and building. Each test is a fresh machine with no account server to reach.
    /// </summary>
    public class WorldTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GameStart and
        /// shares no game state with the others.
        /// </summary>
        private readonly GameStart _start = new GameStart();

        /// <summary>
        /// xUnit calls this after each test because the class is IDisposable, which releases that
        /// test's GameStart.
        /// </summary>
        public void Dispose()
        {
            _start.Dispose();
        }

        // An item put in a quick slot, as the inventory panel would.
        private static void PutInQuickSlot(int slot, string item, int amount = 1)
        {
            // The slot is written straight into the inventory model. Setting the refresh flag and
            // running one frame lets the next frame pick up the change, so a following Click on
            // the slot finds it.
            Player.Inventory.QuickSlots[slot] = FactoryManager.ItemHolderFactory.GetItem(item, amount);
            Player.Inventory.NeedsRefreshQuickSlots = true;
            GameHost.Frame();
        }

        private static int Amount(string item)
        {
            // Totals the named resource over the whole inventory, so a test can compare counts
            // without knowing which slot holds them.
            return Player.Inventory.GetAmountResourceByName(item);
        }

        private static int Carried()
        {
            // Adds the stack sizes of every non-empty entry in Slots only; quick slots are not
            // counted.
            return Player.Inventory.Slots.Where(h => h != null).Sum(h => h.Amount);
        }

        private static void StandAt(float x, float z)
        {
            // The height is always set to 0. The frame that follows lets the game run once at the
            // new place before the next step.
            Player.CachedTransform.position = new Vector3(x, 0f, z);
            GameHost.Frame();
        }

        // Stands 2 m south of a point, or north when another lies south of it, turns the view onto the point, as a drag
        // on the screen does, and presses E.
        private static void UseWithEAt(Vector3 point, Vector3 other)
        {
            // Example: with the point at z 5 and the other at z 10, the player stands at z 3, to
            // the south; with the other at z 0, the player stands at z 7.
            StandAt(point.x, point.z + (other.z < point.z ? 2f : -2f));
            var toward = point - Player.PlayerCamera.transform.position;
            // Atan2(x, z) is the heading of the target measured from +z toward +x. Only the
            // difference from the current yaw is added, because RotationX is added to rather than
            // replaced. Example: a target at (+2, +2) away gives 45°, so from a yaw of 0 the view
            // turns by 45°.
            Player.MoveController.RotationX += (float) Math.Atan2(toward.x, toward.z) * Mathf.Rad2Deg - Player.CachedTransform.rotation.eulerAngles.y;
            // The pitch comes from the height difference over the flat distance. Example: 1 m
            // below at 2 m away gives atan(-0.5), about -26.6°.
            Player.MoveController.RotationY = (float) Math.Atan2(toward.y, new Vector2(toward.x, toward.z).magnitude) * Mathf.Rad2Deg;
            // A few frames run so the new view angles apply before E is pressed.
            GameHost.Wait(0.3f);
            GameHost.Execute("press E");
        }

        private static float Achievement(string name)
        {
            // Reads the achievement's CurrentValue from its serialized JSON as a number, so tests
            // can compare it with item counts.
            return Game.DataManager.SocialManager.AchievementsController.GetSerializedJson()[name]["CurrentValue"].n;
        }

        [Fact]
        public void AHatchetFromTheQuickSlotsGathersWoodFromTheZonesTreeUntilItIsGoneAndASpearGathersNothing()
        {
            _start.NewGame();
            PutInQuickSlot(1, "hatchet");
            PutInQuickSlot(2, "spear");
            // Single throws unless the scene holds exactly one tree producer, so the test relies
            // on that.
            var tree = UnityEngine.Object.FindObjectsOfType<ResourceProducer>().Single(p => p.ProducerType == ResourceProducerType.Tree);
            Assert.Contains(tree, WorldObjectsPool.ResourceSpawnersPool.Values);
            // The tree's single product amount is the total the test expects to collect once the
            // tree is gone.
            var stock = tree.Products.Single().Value;
            StandAt(tree.transform.position.x, tree.transform.position.z - 2f);
            var strength = Player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue;
            var agility = Player.PlayerStatsManager.UpgradableStats["Agility"].CurrentValue;

            // The spear is equipped first; a Q with it must leave the wood count at zero.
            Click("QuickSlot_2");
            GameHost.Execute("press Q");
            Assert.Equal(0, Amount("wood"));

            Click("QuickSlot_1");
            Assert.Contains("CentralInfoLabel: Hatchet", GameHost.Show());
            GameHost.Execute("press Q");
            var wood = Amount("wood");
            // One hatchet hit yields 2 or 3 wood.
            Assert.InRange(wood, 2, 3);
            // The Lumberjack achievement counts the same wood that went into the inventory.
            Assert.Equal(wood, Achievement("Lumberjack"));
            Assert.True(Player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue > strength);
            Assert.True(Player.PlayerStatsManager.UpgradableStats["Agility"].CurrentValue > agility);

            // Unity's == on a destroyed object returns true, so the loop stops as soon as the tree
            // is destroyed or after 30 presses.
            for (int i = 0; i < 30 && tree != null; i++)
            {
                GameHost.Execute("press Q");
                GameHost.Wait(0.1f);
            }
            // The extra wait runs frames after the last hit before the test checks that the tree
            // is destroyed and gone from the pool.
            GameHost.Wait(1.2f);
            Assert.True(tree == null);
            Assert.DoesNotContain(tree, WorldObjectsPool.ResourceSpawnersPool.Values);
            Assert.Equal(stock, Amount("wood"));
        }

        [Fact]
        public void AStoneOnTheGroundIsPickedOnceAndItsPooledObjectServesTheNextPlacerThatComesNear()
        {
            _start.NewGame();
            // The spawn zone must have at least two placers; the test reads only the first two.
            var placers = UnityEngine.Object.FindObjectOfType<Assets.Scripts.Controllers.World.Spawn.WorldItemsSpawnZone>().WorldItemsPlacers;
            var first = placers[0];
            var second = placers[1];
            // The stones lie on the ground, not in it: E while looking at each, from the side the other does not lie on,
            // picks it.
            UseWithEAt(first.Position, second.Position);
            Assert.True(first.IsCollected);
            Assert.Equal(1, Amount("stone"));

            // Ten metres south of the first: standing 55 m north of the first, the second is out of reach and
            // gives its stone back to the pool; back at the second, it takes a pooled stone, which is picked too.
            second.Position = first.Position + new Vector3(0f, 0f, -10f);
            // The waits give frames for the distance checks to run at each position.
            StandAt(first.Position.x, first.Position.z + 55f);
            GameHost.Wait(1.1f);
            StandAt(second.Position.x, second.Position.z);
            GameHost.Wait(1.1f);
            // The first placer now lies 10 m north of the second, so the player stands 2 m south
            // of the second to face it.
            UseWithEAt(second.Position, first.Position);
            Assert.True(second.IsCollected);
            Assert.Equal(2, Amount("stone"));
        }

        [Fact]
        public void FromTheShoreTapsPickTwoPiecesOfTheDebrisThatTheCurrentCarriesPast()
        {
            _start.NewGame();
            // At the water's edge, a tap below the middle of the screen reaches the water just ahead.
            for (int i = 0; i < 30; i++) GameHost.Execute("press W");
            var seen = new System.Collections.Generic.HashSet<SwimmingItemController>();
            // The set keeps references to every piece it has seen. A destroyed piece compares
            // equal to null, so the loop ends once two seen pieces are gone. t grows by 0.5 per
            // pass, so the assertion caps the loop at 60 passes.
            for (float t = 0; seen.Count(d => d == null) < 2; t += 0.5f)
            {
                Assert.True(t < 30f, "no two pieces came within reach in 30 s");
                seen.UnionWith(UnityEngine.Object.FindObjectsOfType<SwimmingItemController>());
                // One tap per pass at the point below the screen's middle that reaches the water.
                GameHost.Execute("touch 640 200");
                GameHost.Wait(0.4f);
            }

            // Hook stacks are left out, so only picked debris counts toward the two.
            Assert.True(Player.Inventory.Slots.Where(h => h != null && h.Item.Names[0] != "hook").Sum(h => h.Amount) >= 2);
        }

        [Fact]
        public void TheRodsLineHooksTheNearestFishAndTwoPullsKillItForARawFish()
        {
            _start.NewGame();
            PutInQuickSlot(1, "fishing_rod");
            Click("QuickSlot_1");
            // On the shore, the water three steps ahead.
            StandAt(10f, 3f);
            var fishSpawn = Game.LevelManager.FishSpawnController;
            // Waits until the spawn controller reports a nearby fish. The fish is captured then
            // because NearFish can change later.
            GameStart.Until(() => fishSpawn.NearFish != null);
            var fish = fishSpawn.NearFish;

            // The first Q casts; the line must be in the water. The second Q is a pull that leaves
            // the fish alive, and the third kills it.
            GameHost.Execute("press Q");
            var rod = (RaftFishingRodController) Player.PlayerEquipmentController.GetCurrentItemController();
            Assert.True(rod.LineInWater);
            GameHost.Execute("press Q");
            Assert.False(fish.IsDead);
            GameHost.Execute("press Q");

            // After the kill, the fish object is destroyed, one raw fish is added and the line is
            // out of the water.
            Assert.True(fish == null);
            Assert.Equal(1, Amount("raw_fish"));
            Assert.False(rod.LineInWater);
        }

        // Each construction of the level as its item and place.
        private static string[] Constructions()
        {
            // Sorting by x gives a fixed order to compare against. The default Vector3 ToString
            // prints one decimal place, as in "(-30.0, 0.0, 4.0)".
            return UnityEngine.Object.FindObjectsOfType<ConstructionObject>().Select(c => c.GetSerializedObject()).OrderBy(c => c.Position.x).Select(c => c.BaseItemName + " " + c.Position).ToArray();
        }

        private static void ChooseConstructionType(string modeButton)
        {
            // A construction mode is picked in two clicks: open the type chooser, then press the
            // mode's button.
            Click("ConstructionTypeButton");
            Click(modeButton);
        }

        [Fact]
        public void TheThrownHookLandsInTheWaterAndIsPulledBackWithTheDebrisItTouched()
        {
            _start.NewGame();
            PutInQuickSlot(1, "hook");
            // Upstream of the debris's spawn points nothing floats.
            StandAt(40f, 3f);
            Click("QuickSlot_1");
            var before = Carried();

            GameHost.Execute("press Q");
            var hookController = (RaftHookController) Player.PlayerEquipmentController.GetCurrentItemController();
            var hook = hookController.Hook;
            // Waits up to 3 s for the flight to end, then expects the hook at its end point, 5 to
            // 8 m out and about 1 m up.
            GameStart.Until(() => hook.HookState != HookState.FlyForward, 3f);
            Assert.Equal(HookState.EndPoint, hook.HookState);
            Assert.InRange(hook.transform.position.z, 5f, 8f);
            Assert.InRange(hook.transform.position.y, 0.8f, 1.2f);
            Assert.NotEqual(RaftHookController.HookMode.Stay, hookController.HookState);

            GameHost.Execute("press Q");
            GameStart.Until(() => hookController.HookState == RaftHookController.HookMode.Stay, 3f);
            // After the second Q the hook object is destroyed, and Carried is unchanged because it
            // touched nothing.
            Assert.True(hook == null);
            Assert.Equal(before, Carried());

            // Thrown ahead of a piece that the current brings along the shore, the hook catches it.
            StandAt(10f, 3f);
            // Waits up to 30 s for a piece between x 11 and 13, just ahead of the player at x 10,
            // so the throw lands in its path.
            GameStart.Until(() => UnityEngine.Object.FindObjectsOfType<SwimmingItemController>().Any(d => d.transform.position.x < 13f && d.transform.position.x > 11f), 30f);
            GameHost.Execute("press Q");
            // The 4 s wait lets the current carry the piece onto the hook before it is pulled
            // back.
            GameHost.Wait(4f);
            GameHost.Execute("press Q");
            GameStart.Until(() => hookController.HookState == RaftHookController.HookMode.Stay, 3f);
            Assert.True(Carried() > before);
        }

        [Fact]
        public void EachPartOfTheHammerTakesItsRecipeIsRefusedWhenShortAndIsSavedAndRebuilt()
        {
            _start.NewGame();
            // 11 wood, 1 rope and 4 nails are given; the labels read what is held over what the
            // recipe needs, as in 11/4.
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood", 11));
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("rope", 1));
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("nail", 4));
            PutInQuickSlot(1, "building_hammer");
            StandAt(-10f, 0f);

            Click("QuickSlot_1");
            Assert.Equal(MainHudMode.Construction, Player.Interface.MainHud.HudMode);
            ChooseConstructionType("FoundationModeButton");
            var screen = GameHost.Show();
            Assert.Contains("NameLabel: Wooden foundation", screen);
            Assert.Contains("CountLabel: 11/4", screen);
            Assert.Contains("CountLabel: 1/1", screen);
            Click("CloseWindowButton");
            Click("RotateButton");
            var hammer = (ConstructionItemController) Player.PlayerEquipmentController.GetCurrentItemController();
            // After RotateButton the ghost's yaw must be 90°, compared to two decimal places.
            Assert.Equal(90f, hammer.Ghost.transform.rotation.eulerAngles.y, 2);
            GameHost.Execute("press Q");
            // The second press finds no rope, because the only rope went into the first
            // foundation, so only one foundation is added.
            GameHost.Execute("press Q");
            Assert.Equal(0, Amount("rope"));

            StandAt(-20f, 0f);
            ChooseConstructionType("WallWindowModeButton");
            Assert.Contains("NameLabel: Wooden wall with window", GameHost.Show());
            Click("CloseWindowButton");
            GameHost.Execute("press Q");
            StandAt(-30f, 0f);
            ChooseConstructionType("StairsModeButton");
            Click("CloseWindowButton");
            GameHost.Execute("press Q");
            // As with the foundation, the second stairs press is checked only through the final
            // counts: 1 wood and 0 nails left.
            GameHost.Execute("press Q");

            Assert.Equal(1, Amount("wood"));
            Assert.Equal(0, Amount("nail"));
            // Listed in ascending x to match the order Constructions returns.
            var built = new[] { "wood_stairs (-30.0, 0.0, 4.0)", "wood_wall_window (-20.0, 0.0, 4.0)", "wood_foundation (-10.0, 0.0, 4.0)", "wood_foundation (-6.0, 0.2, 10.0)", "wood_foundation (-3.0, 0.2, 10.0)" };
            Assert.Equal(built, Constructions());

            // A save, a restart and a continue must rebuild the same constructions at the same
            // places and keep the inventory.
            _start.SaveRestartContinue();

            Assert.Equal(built, Constructions());
            Assert.Equal(1, Amount("wood"));
        }

        [Fact]
        public void AWindowCraftedInTheCraftPanelSnapsToTheWallsPlacerComesBackAfterASaveAndBreakingThemGivesTheirRecipesBack()
        {
            _start.NewGame();
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood", 5));
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("rope", 1));
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("nail", 2));
            PutInQuickSlot(1, "building_hammer");
            PutInQuickSlot(3, "hatchet");
            GameHost.Execute("press I");
            Click("ConstructionCategory");
            Click("CraftSlot 4");
            Click("StartCraftButton");
            GameHost.Wait(5.5f);
            // The crafted window is expected in inventory slot index 2, which the drag then moves
            // to QuickSlot_2.
            Assert.Equal("wood_window", Player.Inventory.Slots[2].Item.Names[0]);
            GameHost.Execute("drag PlayerInventoryPanel/SlotsGrid/Slot_2 QuickSlot_2");
            GameHost.Execute("press I");
            // Wood and rope are topped up after the craft for the foundation and wall that follow.
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("wood", 4));
            Player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("rope", 1));

            // Turned east: a foundation on the ground ahead, then, the view a little down, a wall on its west edge,
            // which the hammer turns 90°.
            StandAt(-14f, 4f);
            // A horizontal drag to the right turns the view east before anything is built.
            GameHost.Execute("touch 900 360 1035 360");
            Click("QuickSlot_1");
            ChooseConstructionType("FoundationModeButton");
            Click("CloseWindowButton");
            GameHost.Execute("press Q");
            ChooseConstructionType("WallModeButton");
            Click("CloseWindowButton");
            GameHost.Execute("touch 900 360 900 300");
            GameHost.Execute("press Q");
            // The foundation and wall use up all the wood given.
            Assert.Equal(0, Amount("wood"));

            // The opposite vertical drag turns the view back up, onto the wall, before the window
            // is placed.
            GameHost.Execute("touch 900 360 900 420");
            Click("QuickSlot_2");
            GameHost.Execute("press Q");
            // Placing the window empties its quick slot.
            Assert.Null(Player.Inventory.QuickSlots[2]);

            _start.SaveRestartContinue();

            var window = UnityEngine.Object.FindObjectOfType<ConstructionCustomObject>();
            // After reloading, the window must sit under the wall's WindowPlacer, and its
            // grandparent is the wall itself.
            Assert.Equal("WindowPlacer", window.transform.parent.name);
            var wall = window.transform.parent.parent.GetComponent<ConstructionObject>();
            Assert.Equal(-11.5f, wall.transform.position.x, 2);
            Assert.Equal(90f, wall.transform.eulerAngles.y, 2);
            StandAt(-12.5f, 4f);
            Click("QuickSlot_3");
            // Up to 20 hatchet hits, stopping once the wall is destroyed.
            for (int i = 0; i < 20 && wall != null; i++)
            {
                GameHost.Execute("press Q");
            }

            Assert.True(wall == null);
            // Refunds are the world items within 3 m of the player, written as "name amount" and
            // sorted. Wood arrives as two separate stacks, so both appear.
            var refund = UnityEngine.Object.FindObjectsOfType<WorldItem>().Where(w => (w.transform.position - Player.CachedTransform.position).magnitude < 3f).Select(w => w.ItemHolder.Item.Names[0] + " " + w.ItemHolder.Amount).OrderBy(t => t);
            Assert.Equal(new[] { "nail 2", "rope 1", "wood 2", "wood 3" }, refund);
        }

        [Fact]
        public void AGardenBedIsPlacedFromItsItemWhereThePlayerLooks()
        {
            _start.NewGame();
            PutInQuickSlot(1, "garden_bed");
            StandAt(-10f, 0f);
            // A finger moved down on the right half of the screen turns the view down at the ground.
            GameHost.Execute("touch 900 400 900 300");

            Click("QuickSlot_1");
            GameHost.Wait(0.5f);
            GameHost.Execute("press Q");

            var bed = UnityEngine.Object.FindObjectsOfType<Assets.Scripts.Controllers.World.Farming.GardenBedController>().Single();
            // The bed must sit on the ground, at y 0 to three decimals, 1 to 4 m ahead of the
            // player.
            Assert.Equal(0f, bed.transform.position.y, 3);
            Assert.InRange(bed.transform.position.z, 1f, 4f);
            // Placing it uses up the bed item in quick slot 1.
            Assert.Null(Player.Inventory.QuickSlots[1]);
        }

        [Fact]
        public void ACampfireIsPlacedWhereItsPreviewStandsCarriedElsewhereAndHitUntilItBreaks()
        {
            _start.NewGame();
            PutInQuickSlot(1, "campfire");
            PutInQuickSlot(2, "hatchet");
            StandAt(-10f, 0f);

            Click("QuickSlot_1");
            // The preview is taken before placing, so the test can check afterwards that it was
            // destroyed.
            var preview = ((GroundItemPlacementController) Player.PlayerEquipmentController.GetCurrentItemController()).Preview;
            Assert.Equal(new Vector3(-10f, 0f, 3f), preview.transform.position);
            GameHost.Execute("press Q");
            // Last picks the last of the campfires found in the scene.
            var campfire = UnityEngine.Object.FindObjectsOfType<CampFireInteractive>().Last();
            Assert.Equal(new Vector3(-10f, 0f, 3f), campfire.transform.position);
            Assert.Null(Player.Inventory.QuickSlots[1]);
            Assert.True(preview == null);
            // The placed campfire is registered with the ground-placed items controller, which the
            // breaking step checks is empty again.
            Assert.Contains(campfire.gameObject, Game.LevelManager.GroundPlacedItemsController.PlacedItems.Keys);

            // The player looks down at it; empty hands pick it up and put it down where they carried it.
            GameHost.Execute("touch 900 400 900 340");
            GameHost.Wait(0.2f);
            GameHost.Execute("press Q");
            // While carried, the campfire is parented to the player's carry point.
            Assert.Same(Player.CarryObjectPoint.transform, campfire.transform.parent);
            StandAt(-8f, 0f);
            GameHost.Execute("press Q");
            // Set down after the move, it stands at the new spot and is no longer parented to the
            // carry point.
            Assert.Equal(new Vector3(-8f, 0f, 1.5f), campfire.transform.position);
            Assert.NotSame(Player.CarryObjectPoint.transform, campfire.transform.parent);

            StandAt(-8f, -1.5f);
            Click("QuickSlot_2");
            // The first hatchet hit leaves the campfire standing; the second breaks it and removes
            // its entry from PlacedItems.
            GameHost.Execute("press Q");
            Assert.False(campfire == null);
            GameHost.Execute("press Q");
            Assert.True(campfire == null);
            Assert.Empty(Game.LevelManager.GroundPlacedItemsController.PlacedItems);
        }
    }
}
