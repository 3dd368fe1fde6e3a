// Stand-in for the Unity engine: scenes are numbered, and the host registers how each is built (Engine.Register).
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene { }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        internal static void Loaded() => sceneLoaded?.Invoke(new Scene(), LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
    }
}
