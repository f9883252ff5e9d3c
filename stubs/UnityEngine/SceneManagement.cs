// Stand-in for Unity's UnityEngine.SceneManagement (scenes built by host-registered builders) so the game runs under .NET.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active = new Scene { name = "" };

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void RegisterScene(string name, Action build) => builders[name] = build;
        public static Scene GetActiveScene() => active;
        /// <summary>
        /// The mode is ignored and only the name is recorded; in Unity an Additive load keeps the
        /// open scenes loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.sceneToLoad = sceneName;
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(op);
            return op;
        }

        internal static Scene SetActive(string name) => active = new Scene { name = name };
        internal static Action Builder(string name) => builders.TryGetValue(name, out var b) ? b : null;
        internal static void RaiseLoaded(Scene scene)
        {
            // Always reports Single, even for an additive load, unlike Unity.
            try { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
            catch (Exception e) { Engine.LogException(e); }
        }
        internal static void Clear() { builders.Clear(); active = new Scene { name = "" }; sceneLoaded = null; }
    }
}
