/*
 * Runs ParseRestApi's sign-up, log-in, save sync and reference download against a local
 * AccountServer, whose address goes to the game through the GAME_SERVER_URL environment variable.
 * NewStart builds a fresh GameManager and ParseRestApi for a named machine, and StartAccount makes
 * the same account calls the game's start makes. StepUntil advances engine frames while the server
 * answers on its own threads. Checks read the server's request log and its accounts.json file.
 * Each "machine" is a PlayerPrefs folder, so a second start with the same name finds the first
 * start's stored user. Dispose undoes the shared process state so the next test starts clean.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using AccountService;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.GameReferences;
using Assets.Scripts.Network;
using Assets.Scripts.Network.Models;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The online account: ParseRestApi against the account server stand-in, started here.
    /// Each "start" is a new GameManager object with its ParseRestApi on a machine (a PlayerPrefs folder);
    /// the GameManager stays disabled (its Start needs the whole game) and the test makes its account calls.
    /// </summary>
    public class AccountTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance; holds accounts.json, any refs folder and one PlayerPrefs
        /// subfolder per machine name, and Dispose deletes all of it.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "account-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The server writes one line per request here, such as "signup name" or "login name";
        /// StartServer wraps it in TextWriter.Synchronized because those writes come from server
        /// threads.
        /// </summary>
        private readonly StringWriter _serverLog = new StringWriter();
        /// <summary>
        /// Stays null in the unreachable-server test, which never starts one; hence the null check
        /// in Dispose.
        /// </summary>
        private AccountServer _server;

        /// <summary>
        /// The environment variables and PlayerPrefs are process-wide, so they are cleared and
        /// PlayerPrefs reloaded before the folder is deleted; otherwise the next test would read
        /// this test's URL or user data.
        /// </summary>
        public void Dispose()
        {
            if (_server != null)
                _server.Stop();
            Engine.Reset();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
            PlayerPrefs.Reload();
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        [Fact]
        public void TheFirstStartSignsUpAndTheNextLogsInAsTheStoredUser()
        {
            StartServer();
            var api = NewStart("phone", out _);
            StartAccount(api);
            // The first start has no stored user, so it signs up; Synced waits until the login is
            // done and nothing is left to send.
            Assert.True(StepUntil(() => Synced(api)));
            var name = api.User.UserName;

            // The same machine name gives the same PlayerPrefs folder, so LocalUserData now holds
            // the user stored by the first start.
            api = NewStart("phone", out _);
            Assert.Contains(name, api.LocalUserData);
            StartAccount(api);
            Assert.True(StepUntil(() => api.ReadyToPlay));
            Assert.True(api.User.IsLoggedIn);
            Assert.Equal(name, api.User.UserName);
            var log = ServerLog();
            // Exactly one signup overall: the second start must log in, not sign up again.
            Assert.Single(log, l => l.StartsWith("signup "));
            // If the login line were missing, IndexOf would give -1 and the check would fail,
            // because the signup's index is at least 0.
            Assert.True(Array.IndexOf(log, "signup " + name) < Array.IndexOf(log, "login " + name));
        }

        [Fact]
        public void TheSaveInTheUserIsOnTheServerAndComesBackAtTheNextLogIn()
        {
            StartServer();
            var api = NewStart("phone", out _);
            StartAccount(api);
            Assert.True(StepUntil(() => Synced(api)));
            const string save = "{\"PlayerSaveModel\":{\"CurrentScene\":\"MainIsland\"}}";
            // As SaveLoadManager.SaveLocalProgress writes it.
            api.User.SaveData = StringCompression.Compress(AES.Encrypt(save, "<SAVE_ENCRYPTION_KEY>"));
            // Marks the user for sending; Synced then waits until IsDirty and HasUnsentChanges are
            // both cleared.
            api.User.IsDirty = true;
            Assert.True(StepUntil(() => Synced(api)));
            // Compares the user's save string with the "saveData" field of that user's record in
            // the server's accounts.json.
            Assert.Equal(api.User.SaveData, (string)ServerUser(api.User.UserName)["saveData"]);

            // Another machine that knows only the name and the password.
            var other = NewStart("tablet", out _);
            // Only the name and the password are stored, so StartAccount takes the login branch
            // and the save can only come from the server.
            var stored = new JSONObject();
            stored.AddField("username", api.User.UserName);
            stored.AddField("password", api.User.Password);
            other.LocalUserData = stored.ToString();
            StartAccount(other);
            Assert.True(StepUntil(() => other.ReadyToPlay));
            Assert.True(other.User.IsLoggedIn);
            // As SaveLoadManager.Init reads it.
            Assert.Equal(save, AES.Decrypt(StringCompression.Decompress(other.User.SaveData), "<SAVE_ENCRYPTION_KEY>"));
        }

        [Fact]
        public void ANewerReferenceVersionOnTheServerIsDownloadedAndLoaded()
        {
            var refs = Path.Combine(_folder, "refs");
            Directory.CreateDirectory(refs);
            const string presets = "{\"ios_default\":{\"fromServer\":true}}";
            File.WriteAllText(Path.Combine(refs, "GameSettingsPresets.json"), presets);
            // The server offers the refs folder as version 2, one above the local set's version.
            StartServer(refs, 2);
            var api = NewStart("phone", out var gameManager);
            StartAccount(api);
            Assert.True(StepUntil(() => Synced(api)));

            // As GameManager.LoadReferencesCoroutine: the local set has version 1.
            api.LoadReferences(1, gameManager);
            Assert.True(StepUntil(() => RefsDone(gameManager)));
            Assert.Equal(RefLoadStatus.RefsFileWritten, gameManager.RefLoadStatus);
            // The manager records the version it got from the server.
            Assert.Equal(2, gameManager.ReferencesManager.RemoteRefVersion);
            gameManager.ReferencesManager.LoadLocalReferences();
            // Reading the written references back gives the server's presets, so the downloaded
            // file replaced the local one.
            Assert.Equal(presets, gameManager.ReferencesManager.GetReference(ReferencesNames.GameSettingsPresets));

            // Already at the server's version: nothing more is downloaded.
            api.LoadReferences(2, gameManager);
            Assert.True(StepUntil(() => RefsDone(gameManager)));
            Assert.Equal(RefLoadStatus.RefsFileWritten, gameManager.RefLoadStatus);
            // One "refs download" line for both calls: the call at version 2 downloaded nothing.
            Assert.Single(ServerLog(), l => l.StartsWith("refs download"));
        }

        [Fact]
        public void AWrongPasswordLeavesTheUserNotLoggedIn()
        {
            StartServer();
            var api = NewStart("phone", out _);
            StartAccount(api);
            Assert.True(StepUntil(() => Synced(api)));

            var other = NewStart("tablet", out _);
            var stored = new JSONObject();
            stored.AddField("username", api.User.UserName);
            stored.AddField("password", "wrong");
            other.LocalUserData = stored.ToString();
            StartAccount(other);
            // ReadyToPlay still turns true after a failed login, so the game can go on offline.
            Assert.True(StepUntil(() => other.ReadyToPlay));
            Assert.False(other.User.IsLoggedIn);
            // The server logs the rejected login under the user's name.
            Assert.Contains("login " + api.User.UserName + ": wrong password", ServerLog());
        }

        [Fact]
        public void AServerThatCannotBeReachedLeavesTheUserNotLoggedIn()
        {
            // FreePort's listener has stopped, so nothing answers on that port and every request
            // fails.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort() + "/");
            var api = NewStart("phone", out _);
            StartAccount(api);
            // Waits until the login request leaves Started, that is, until it has failed.
            Assert.True(StepUntil(() => api.LoginStatus != LoginRequestStatus.Started));
            Assert.False(api.User.IsLoggedIn);

            // Stores the never-registered user as if it had been kept on this machine, so the next
            // start takes the login branch.
            api.LocalUserData = api.User.GetSerializedJson().ToString();
            api = NewStart("phone", out _);
            StartAccount(api);
            // Even with no server, the login path ends with ReadyToPlay true and the user not
            // logged in.
            Assert.True(StepUntil(() => api.ReadyToPlay));
            Assert.False(api.User.IsLoggedIn);
        }

        private void StartServer(string refsFolder = null, int refsVersion = 1)
        {
            // With no refsFolder the server serves no references; refsVersion defaults to 1.
            _server = new AccountServer(FreePort(), Path.Combine(_folder, "accounts.json"), refsFolder, refsVersion,
                TextWriter.Synchronized(_serverLog));
            _server.Start();
            // Set after Start, so the URL carries the port the server actually bound.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", _server.Url);
        }

        /// <summary>
        /// A new start of the game on a machine: its PlayerPrefs folder, a GameManager object and its ParseRestApi.
        /// </summary>
        private ParseRestApi NewStart(string machine, out GameManager gameManager)
        {
            // Reset first drops the previous start's objects; the variable is then set before
            // Reload so PlayerPrefs reads this machine's folder.
            Engine.Reset();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(_folder, machine));
            PlayerPrefs.Reload();
            var go = new GameObject("GameManager");
            gameManager = go.AddComponent<GameManager>();
            // Disabled so its Start, which needs the whole game, never runs.
            gameManager.enabled = false;
            var references = new ReferencesManager();
            // Set by reflection, because the test builds the ReferencesManager itself instead of
            // going through GameManager's own setup; Initialize comes after, once the manager
            // holds it.
            typeof(GameManager).GetProperty("ReferencesManager").SetValue(gameManager, references);
            references.Initialize(gameManager);
            var api = go.AddComponent<ParseRestApi>();
            api.Initialize(gameManager);
            return api;
        }

        /// <summary>
        /// The account calls of GameManager.Start.
        /// </summary>
        private static void StartAccount(ParseRestApi api)
        {
            var s = api.LocalUserData;
            // No stored user: a default user is made, signed up and logged in, and ReadyToPlay is
            // set at once without waiting for the answer.
            if (string.IsNullOrEmpty(s))
            {
                api.CreateDefaultUserModel(0);
                api.SignUpAndLogin(api.User.UserName, api.User.Password);
                api.ReadyToPlay = true;
            }
            else
            {
                // A stored user is parsed from its JSON and logged in with an empty third
                // argument.
                api.User = new ParseUser(s);
                api.LogIn(api.User.UserName, api.User.Password, string.Empty);
            }
        }

        /// <summary>
        /// Logged in, and every change of the user is on the server.
        /// </summary>
        private static bool Synced(ParseRestApi api)
        {
            return api.User.IsLoggedIn && !api.User.IsDirty && !api.User.HasUnsentChanges;
        }

        private static bool RefsDone(GameManager gameManager)
        {
            // Either outcome ends the wait; the test then checks which one it was.
            return gameManager.RefLoadStatus == RefLoadStatus.RefsFileWritten || gameManager.RefLoadStatus == RefLoadStatus.RefsLoadFailed;
        }

        /// <summary>
        /// Runs frames in real time (the server answers on other threads) until done, for at most 10 seconds.
        /// </summary>
        private static bool StepUntil(Func<bool> done)
        {
            var clock = Stopwatch.StartNew();
            // Each pass advances game time by 0.02 s and sleeps 10 ms so server threads can
            // answer; at 10 s of wall time it gives up.
            while (!done() && clock.Elapsed.TotalSeconds < 10)
            {
                Engine.Step(0.02f);
                Thread.Sleep(10);
            }
            // Checked once more so a timeout returns false and the caller's Assert.True fails.
            return done();
        }

        private string[] ServerLog()
        {
            // Trim removes the carriage return a Windows WriteLine leaves; empty lines are
            // dropped.
            return _serverLog.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        private JsonObject ServerUser(string userName)
        {
            var users = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(_folder, "accounts.json")))["users"];
            // Single throws unless exactly one record has that username.
            return users.Select(u => (JsonObject)u.Value).Single(u => (string)u["username"] == userName);
        }

        private static int FreePort()
        {
            // Port 0 lets the operating system pick a free port; the listener is stopped before
            // returning so the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
