using System;
using System.IO;
using System.Linq;
using AccountService;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the program as the start does, on a machine of its own (a PlayerPrefs folder), with or without the
    /// account server stand-in, and runs frames until the game reaches a state.
    /// </summary>
    public class GameStart : IDisposable
    {
        public readonly string Machine = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        public AccountServer Server;

        public GameStart(bool withServer = false)
        {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Machine);
            // One address for every start: the game asks the time of it once a run.
            const int port = 18765;
            if (withServer)
            {
                Server = new AccountServer(port, Path.Combine(Machine, "accounts.json"), Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "References"), 1, TextWriter.Null);
                Server.Start();
            }
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
            // With the server the game waits on its answers in real time, as it does on a device.
            GameHost.RealTime = withServer;
        }

        /// <summary>A new start of the program on this machine, run until the main menu is up.</summary>
        public GameManager ToMenu()
        {
            GameHost.Start();
            var gameManager = UnityEngine.Object.FindObjectOfType<GameManager>();
            // The game waits for the login's answer, or its failure, which comes in real time as on a device.
            var realTime = GameHost.RealTime;
            GameHost.RealTime = true;
            Until(() => gameManager.NetworkService != null && gameManager.NetworkService.ReadyToPlay);
            GameHost.RealTime = realTime;
            Until(() => gameManager.CurrentGameState == GameState.MainMenu && UnityEngine.Object.FindObjectsOfType<Transform>().Any(t => t.name == "MainMenuPanel"));
            GameHost.Frame();
            return gameManager;
        }

        public static void Until(Func<bool> condition, float seconds = 30f)
        {
            for (float t = 0; !condition(); t += GameHost.FrameTime)
            {
                if (t > seconds) throw new TimeoutException("the game did not get there in " + seconds + " s");
                GameHost.Frame();
            }
        }

        /// <summary>A new start, run to the menu, then New Game confirmed, until the level is up; the tutorial that
        /// a new game opens is stepped to its end unless it is kept.</summary>
        public void NewGame(bool keepTutorial = false)
        {
            ToMenu();
            Click("NewGameButton");
            Click("YesButton");
            Until(() => Game.CurrentGameState == GameState.LevelInitialized);
            GameHost.Wait(0.1f);
            while (!keepTutorial && UnityEngine.Object.FindObjectOfType<Assets.Scripts.UI.HUD.TutorialHUDPanel>().IsShowing) Click("TutorialHUDPanel/Root/NextButton");
        }

        /// <summary>A save from the in-game options.</summary>
        public static void SaveFromOptions()
        {
            Click("OptionsButton");
            Click("SaveButton");
            Click("YesButton");
        }

        /// <summary>Frames until the level of a scene is up with its saved state back: after continue, a load or travel.</summary>
        public static void FramesUntilLevel(string scene)
        {
            Until(() => Game.LevelManager.CurrentScene == scene && Game.CurrentGameState >= GameState.LevelResourcesLoaded
                              && Player != null && Player.Inventory != null);
            GameHost.Frame();
        }

        /// <summary>A save from the in-game options, a new start of the program, and Continue until the level is back.</summary>
        public void SaveRestartContinue()
        {
            var scene = Game.LevelManager.CurrentScene;
            SaveFromOptions();
            GameHost.Wait(1f);
            ToMenu();
            Click("ContinueGameButton");
            FramesUntilLevel(scene);
        }

        public static GameManager Game { get { return UnityEngine.Object.FindObjectOfType<GameManager>(); } }

        public static PlayerViewController Player { get { return Game.LevelManager.Player; } }

        public static void Click(string name) { Assert.Equal("", GameHost.Execute("click " + name)); }

        public void Dispose()
        {
            Engine.Reset();
            if (Server != null) Server.Stop();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            PlayerPrefs.Reload();
            GameHost.RealTime = true;
            try { Directory.Delete(Machine, true); } catch (IOException) { }
        }
    }
}
