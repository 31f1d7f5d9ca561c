// The start: does Unity's part and no more. It names the scenes in build order, creates each scene's root objects
// from Scenes/NAME.json (the prefab form of stubs/UnityEngine/Resources.cs), loads scene 0 and runs the frames.
// Commands, one a line: click NAME, drag FROM TO, press KEY, touch X Y [X2 Y2], wait SECONDS, show.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class GameHost
    {
        public const float FrameTime = 1f / 30f;

        public static readonly string[] Scenes = { "CoreScene", "MainMenuSceneNew", "IntroScene", "MainIsland", "HarborIsland", "LootIsland" };

        /// <summary>Real time between frames; tests set it to zero to run as fast as they can.</summary>
        public static bool RealTime = true;

        public static void Start()
        {
            System.Reflection.Assembly.Load("Game");
            Engine.Reset();
            PlayerPrefs.Reload();
            SceneManager.scenesInBuild.Clear();
            SceneManager.scenesInBuild.AddRange(Scenes);
            SceneManager.sceneBuilder = BuildScene;
            SceneManager.LoadScene(0);
            Frame();
        }

        private static void BuildScene(Scene scene)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Scenes", scene.name + ".json");
            if (!File.Exists(file)) return;
            using (var doc = JsonDocument.Parse(File.ReadAllText(file)))
                foreach (var root in doc.RootElement.EnumerateArray())
                    Engine.GoLive(Prefabs.Build(root.GetRawText()));
        }

        public static void Frame()
        {
            Engine.Step(FrameTime);
            if (RealTime) Thread.Sleep((int)(FrameTime * 1000));
        }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds && !Application.quitRequested; t += FrameTime) Frame();
        }

        /// <summary>Runs one command; what it prints goes to the returned text.</summary>
        public static string Execute(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 2);
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "click":
                    // "click NAME N" takes the Nth of several objects of that name, oldest first.
                    int n;
                    var name = arg.Split(' ')[0];
                    var go = int.TryParse(arg.Substring(name.Length).Trim(), out n) ? Find(name).ElementAtOrDefault(n - 1) : Find(name).LastOrDefault();
                    if (go == null) return "no active object " + arg + "\n";
                    UICamera.Click(go);
                    Frame();
                    return "";
                case "drag":
                    // "drag FROM TO": FROM is dragged and dropped on TO, as NGUI tells them: OnDragStart and
                    // OnDragEnd to FROM, OnDrop(FROM) to TO.
                    var ends = arg.Split(' ');
                    var from = Find(ends[0]).LastOrDefault();
                    var to = ends.Length > 1 ? Find(ends[1]).LastOrDefault() : null;
                    if (from == null || to == null) return "no active object " + (from == null ? ends[0] : arg.Substring(ends[0].Length).Trim()) + "\n";
                    Notify(from, "OnDragStart");
                    Notify(to, "OnDrop", from);
                    Notify(from, "OnDragEnd");
                    Frame();
                    return "";
                case "press":
                    KeyCode key;
                    if (!Enum.TryParse(arg, true, out key)) return "unknown key: " + arg + "\n";
                    Input.SetKey(key, true);
                    Frame();
                    Input.SetKey(key, false);
                    Frame();
                    return "";
                case "touch":
                    // "touch X Y [X2 Y2]": a finger (the mouse button) goes down at screen point X Y, moves to X2 Y2, and lifts.
                    var p = arg.Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                    Input.SetMouse(true, new Vector3(p[0], p[1], 0));
                    Frame();
                    if (p.Length > 3)
                    {
                        Input.SetMouse(true, new Vector3(p[2], p[3], 0));
                        Frame();
                    }
                    Input.SetMouse(false, Input.mousePosition);
                    Frame();
                    return "";
                case "wait":
                    Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                    return "";
                case "show":
                    return Show();
                case "":
                    return "";
                default:
                    return "unknown command: " + parts[0] + "\n";
            }
        }

        // The active objects of a name, or of the end of a path (Panel/Button), oldest first.
        private static System.Collections.Generic.List<GameObject> Find(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => ("/" + PathOf(t)).EndsWith("/" + name)).Select(t => t.gameObject).ToList();
        }

        private static void Notify(GameObject go, string message, params object[] args)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, args);
        }

        // An object is named by its name, or by the end of its path (Panel/Button); the newest match wins.
        private static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>The text of every active label: the screen.</summary>
        public static string Show()
        {
            var text = new StringBuilder("---- screen ----\n");
            foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
                text.Append(label.name).Append(": ").Append(label.text).Append('\n');
            return text.Append("----------------\n").ToString();
        }
    }
}
