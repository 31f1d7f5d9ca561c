/*
 * Opens the remaining screens of a level from a new game and checks them through the named lines
 * of GameHost.Show and the fields of their components. As in the level tests, xUnit makes a new
 * class per test, so each test has its own GameStart, which Dispose ends. Screens are reached by
 * Click on object names or on paths when a name is repeated, and a few steps call a view or a
 * controller directly.
 */
using System;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Multiplayer;
using Assets.Scripts.Models;
using Assets.Scripts.Models.PlayerItems.ItemControllers;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.UI.Menu;
using Host;
using UnityEngine;
using Xunit;

using static Tests.GameStart;

namespace Tests
{
    /// <summary>
    /// The remaining screens of a level, from a new game: help, tutorial, error log, the multiplayer menu and the
    /// construction type panel.
    /// </summary>
    public class ScreensTests : IDisposable
    {
        private readonly GameStart _start = new GameStart();

        public void Dispose()
        {
            _start.Dispose();
        }

        [Fact]
        public void TheHelpScreenLoadsTheHelpViewOfAnItemByNameAndBackAndCloseWork()
        {
            _start.NewGame();
            Click("OptionsButton");
            Click("HelpButton");
            // The help screen locks player movement until the options are closed as well, as the
            // end of the test shows.
            Assert.True(Player.MoveController.Locked);
            Assert.Contains("Label: Resource mining", GameHost.Show());

            // Paths rather than bare names, since several objects share the name HelpButton.
            Click("CategoryButtonsGrid/HelpButton 1");
            Click("CategoryItemsGrid/HelpButton 5");
            Assert.Contains("HelpText: Resource mining: ore", GameHost.Show());
            // The help content placed for the item is named after that item's help key.
            Assert.Equal("help_resource_mining-ore", UnityEngine.Object.FindObjectOfType<UiHelperScreenView>().ContentPlacer.transform.GetChild(0).name);

            // The first Back leaves the item text for its category list, and the second returns to
            // the top categories.
            Click("BackButton");
            Assert.DoesNotContain("HelpText:", GameHost.Show());
            Assert.Contains("Label: Water", GameHost.Show());
            Click("BackButton");
            Assert.Contains("Label: Weapons", GameHost.Show());
            Assert.DoesNotContain("Label: Water", GameHost.Show());

            // The first close removes the help view, and the second closes the options, which
            // unlocks movement.
            Click("CloseWindowButton");
            Assert.Null(UnityEngine.Object.FindObjectOfType<UiHelperScreenView>());
            Click("CloseWindowButton");
            Assert.False(Player.MoveController.Locked);
        }

        [Fact]
        public void TheTutorialStepsForwardAndBackAndItsLastStepHidesIt()
        {
            // keepTutorial asks the start to leave the tutorial in place so it shows.
            _start.NewGame(keepTutorial: true);
            var tutorial = UnityEngine.Object.FindObjectOfType<TutorialHUDPanel>();
            // Joins the names of the active step objects. When no step is active it returns "",
            // which is checked after the last step.
            Func<string> step = () => string.Join(",", tutorial.States.Where(s => s.activeInHierarchy).Select(s => s.name));
            Assert.Equal("Step1", step());

            Click("TutorialHUDPanel/Root/NextButton");
            Assert.Equal("Step2", step());
            Click("TutorialHUDPanel/Root/BackButton");
            Assert.Equal("Step1", step());
            Click("TutorialHUDPanel/Root/NextButton");
            // Two Next clicks from Step1 lead to Step3.
            Click("TutorialHUDPanel/Root/NextButton");
            Assert.Equal("Step3", step());
            Assert.Contains("Step3: Press E to use what is ahead of you", GameHost.Show());

            // Next on the last step hides the whole tutorial and leaves no step active.
            Click("TutorialHUDPanel/Root/NextButton");
            Assert.False(tutorial.IsShowing);
            Assert.Equal("", step());
        }

        [Fact]
        public void TheErrorLogPagesThroughTheLoggedErrors()
        {
            _start.NewGame();
            Debug.LogError("first error");
            Debug.LogError("second error");
            var errors = Game.DataManager.GameErrors;
            Click("OptionsButton");
            Click("ErrorLogButton");
            // The count is read from GameErrors rather than fixed at 2, since errors logged
            // earlier in the start count too.
            Assert.Contains("ErrorsCount: Errors: " + errors.Count, GameHost.Show());
            // The log opens on entry 1, which is errors[0].
            Assert.Contains("CurrentError: Error: 1\nCurrentErrorType: " + errors[0].Condition + "\n", GameHost.Show());

            // Prev from the first error wraps around to the last one, the "second error" logged
            // above. Next from there wraps back to 1.
            Click("PrevErrorButton");
            Assert.Contains("CurrentError: Error: " + errors.Count + "\nCurrentErrorType: second error\n", GameHost.Show());
            Click("NextErrorButton");
            Assert.Contains("CurrentError: Error: 1\n", GameHost.Show());
        }

        [Fact]
        public void TheMultiplayerMenuTakesAnIpOnTheKeypadAndHostsALocalServer()
        {
            _start.NewGame();
            Click("OptionsButton");
            Click("MultiplayerButton");
            var view = UnityEngine.Object.FindObjectOfType<UiIngameMultiplayerView>();

            Click("IngameMultiplayerPanel/Root/ButtonsGrid/ConnectToServerButton");
            // Types the address character by character on the keypad, using DigitDot for each dot.
            foreach (var c in "127.0.0.12") Click("Digit" + (c == '.' ? "Dot" : c.ToString()));
            Click("ClearButton");
            Assert.Contains("IpAdressLabel: 127.0.0.1\n", GameHost.Show());
            // Connecting closes the IP panel.
            Click("EnterServerIpPanel/Root/ConnectToServerButton");
            Assert.False(UnityEngine.Object.FindObjectOfType<UiEnterServerIpPanel>().IsShowing);

            // The view is shown again before each step, because the keypad's connect closed it.
            view.Show();
            Click("StartLocalServerButton");
            // Starting a local server puts the multiplayer controller in the Host state. The view
            // then swaps Start for Disconnect.
            Assert.Equal(MultiplayerControllerState.Host, Game.MultiplayerManager.MainMultiplayerController.MpState);
            view.Show();
            Assert.Contains("MyIpAdressLabel: My IP Adress is: server wasnt created", GameHost.Show());
            Assert.True(view.DisconnectButton.activeInHierarchy);
            Assert.False(view.StartLocalServerButton.activeInHierarchy);
        }

        [Fact]
        public void TheMapFromTheOptionsMarksWhereThePlayerStandsAndFacesAndCloseHidesIt()
        {
            _start.NewGame();
            // Opens the map, checks the player's marker and closes the map. It is run at two
            // different spots and headings.
            Action openAndCheck = () =>
            {
                Click("OptionsButton");
                Click("MapButton");
                var point = UnityEngine.Object.FindObjectOfType<UIMapPanel>().PlayersPoint.transform;
                var at = Player.CachedTransform.position;
                // 334 units of half size: (1080 / 2 - 100) * 0.76, the UI height DisplayManager sets for the stand-in's 16:9 screen.
                Assert.Equal(at.x / 3826 * 334, point.localPosition.x, 4);
                Assert.Equal(at.z / 3826 * 334, point.localPosition.y, 4);
                // The marker turns the other way from the player. For example, a heading of 90
                // gives 270, and 0 stays 0 through the % 360.
                Assert.Equal((360 - Player.CachedTransform.eulerAngles.y) % 360, point.localEulerAngles.z, 2);
                Click("UIMapPanel/Root/CloseButton");
                Assert.Null(UnityEngine.Object.FindObjectOfType<UIMapPanel>());
            };
            for (var i = 0; i < 10; i++) GameHost.Execute("press W");
            openAndCheck();
            // A drag turns the player, so the second walk moves along x. The check that x is above
            // 1 confirms the second check runs at a new spot.
            GameHost.Execute("touch 900 360 1035 360");
            for (var i = 0; i < 10; i++) GameHost.Execute("press W");
            Assert.True(Player.CachedTransform.position.x > 1f);
            openAndCheck();
        }

        [Fact]
        public void TheBuildingHammerOpensTheConstructionTypePanelWhichSetsWhatIsBuilt()
        {
            _start.NewGame();
            // The hammer is put in the player's hands directly, which brings up the construction
            // type button.
            Player.PlayerEquipmentController.SelectItem(FactoryManager.ItemHolderFactory.GetItem("building_hammer", 1));

            Click("ConstructionTypeButton");
            Click("ConstructionTypeSelectPanel/Root/WallModeButton");

            var hammer = (ConstructionItemController)Player.PlayerEquipmentController.GetCurrentItemController();
            // The panel's Wall choice reaches the hammer's controller. The panel then marks Wall
            // green and shows the wall's localized name and recipe.
            Assert.Equal(CurrentConstructionType.Wall, hammer.GetCurrentConstructionType());
            var panel = UnityEngine.Object.FindObjectOfType<UiConstructionTypeSelectPanel>();
            Assert.Equal(Color.green, panel.WallModeButton.IconSprite.color);
            Assert.Equal(Localization.Get("item_wood_wall"), panel.SelectedInfo.NameLabel.text);
            Assert.Equal("0/3", panel.SelectedInfo.RecipeItems[0].CountLabel.text);
        }
    }
}
