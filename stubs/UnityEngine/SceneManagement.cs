// Stand-in for the Unity engine: scenes are numbered, and the host registers how each is built (Engine.Register).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        internal static void Loaded(int index) => sceneLoaded?.Invoke(new Scene { buildIndex = index }, LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
    }
}
