// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). Scenes are not files here: the start names the
// scenes in build order and creates each one's root objects through SceneManager.sceneBuilder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The scenes in build order, as the start sets them.</summary>
        public static readonly List<string> scenesInBuild = new List<string>();

        /// <summary>The start's hook: creates the root objects of the scene being loaded.</summary>
        public static Action<Scene> sceneBuilder;

        private static Scene _active;
        private static Scene? _pending;
        private static AsyncOperation _pendingOperation;

        public static Scene GetActiveScene() { return _active; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Request(scenesInBuild.IndexOf(sceneName)); }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { Request(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { Request(scenesInBuild.IndexOf(sceneName)); return _pendingOperation; }

        private static void Request(int index)
        {
            if (index < 0 || index >= scenesInBuild.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            _pending = new Scene { name = scenesInBuild[index], buildIndex = index };
            _pendingOperation = new AsyncOperation();
        }

        /// <summary>At the end of a frame: the old scene goes (all but DontDestroyOnLoad), the new one is built, then
        /// OnLevelWasLoaded (not for the first scene of the run, as in Unity).</summary>
        internal static void LoadPending()
        {
            if (_pending == null) return;
            var scene = _pending.Value;
            var operation = _pendingOperation;
            _pending = null;
            foreach (var go in Engine.LiveObjects().Where(g => g.transform.parent == null && !g.dontDestroyOnLoad))
                Engine.DestroyNow(go);
            bool first = _active.name == null;
            _active = scene;
            if (sceneBuilder != null) sceneBuilder(scene);
            operation.isDone = true;
            if (!first) Engine.Broadcast("OnLevelWasLoaded", scene.buildIndex);
        }

        internal static void Reset()
        {
            _pending = null;
            _active = default(Scene);
        }
    }
}
