// Stand-in for UnityEngine.SceneManagement: the build settings the host registers (index, name, builder),
// LoadScene (single), LoadSceneAsync (additive) and UnloadSceneAsync.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Scene loads and unloads here run a frame after the call, through Engine, and Scene is a
    /// class compared by reference, unlike Unity, where Scene is a struct compared by value.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        internal readonly List<GameObject> Roots = new List<GameObject>();
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int index) { this.name = name; buildIndex = index; }
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action builder)> BuildSettings = new List<(string, Action)>();

        /// <summary>The host's build settings: each scene's index is the order of registration.</summary>
        public static void Register(string name, Action builder) => BuildSettings.Add((name, builder));

        static int IndexOf(string name) => BuildSettings.FindIndex(b => b.name == name);

        public static Scene GetActiveScene() => Engine.Active;

        public static void LoadScene(int index) => Engine.AtNextFrame(() => Engine.Build(index, false));
        public static void LoadScene(string name) => LoadScene(IndexOf(name));

        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { DoneFrame = int.MaxValue };
            Engine.AtNextFrame(() =>
            {
                Engine.Build(index, mode == LoadSceneMode.Additive);
                op.DoneFrame = Time.frameCount + 1;
            });
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(IndexOf(name), mode);

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation { DoneFrame = int.MaxValue };
            Engine.AtNextFrame(() =>
            {
                Engine.Unload(scene);
                op.DoneFrame = Time.frameCount;
            });
            return op;
        }
    }
}
