// Stand-in for the game's account server (a Parse server): starts AccountServer on 127.0.0.1 until Ctrl+C.
// Settings, each an argument or else an environment variable:
//   --port N             ACCOUNT_SERVER_PORT           default 8765 (the game's default GAME_SERVER_URL)
//   --data FILE          ACCOUNT_SERVER_DATA           default accounts.json in the current folder
//   --refs FOLDER        ACCOUNT_SERVER_REFS           default src/Assets/Resources/References of this repository
//   --refs-version N     ACCOUNT_SERVER_REFS_VERSION   default 1
using System;
using System.IO;
using System.Threading;

namespace AccountService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var port = int.Parse(Setting(args, "--port", "ACCOUNT_SERVER_PORT") ?? "8765");
            var data = Setting(args, "--data", "ACCOUNT_SERVER_DATA") ?? "accounts.json";
            var refs = Setting(args, "--refs", "ACCOUNT_SERVER_REFS") ?? FindReferences();
            var refsVersion = int.Parse(Setting(args, "--refs-version", "ACCOUNT_SERVER_REFS_VERSION") ?? "1");

            var server = new AccountServer(port, data, refs, refsVersion);
            server.Start();
            Console.WriteLine("Account server on " + server.Url + " (users: " + Path.GetFullPath(data) +
                              "; references: " + refs + ", version " + refsVersion + ")");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
            server.Stop();
        }

        private static string Setting(string[] args, string name, string variable)
        {
            var index = Array.IndexOf(args, name);
            if (index >= 0 && index + 1 < args.Length)
                return args[index + 1];
            var value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? null : value;
        }

        /// <summary>
        /// The game's own reference data: src/Assets/Resources/References above the current folder or this program.
        /// </summary>
        private static string FindReferences()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var path = Path.Combine(dir.FullName, "src", "Assets", "Resources", "References");
                    if (Directory.Exists(path))
                        return path;
                }
            }
            return null;
        }
    }
}
