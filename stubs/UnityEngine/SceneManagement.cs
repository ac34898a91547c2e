// Stand-in for Unity's scene manager (part of the Unity host, not rebuilt here). The host builds
// each scene's objects when sceneLoaded is raised, as the scene files would hold them.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene activeScene;
        static string pendingScene;

        public static event Action<Scene> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Takes effect at the start of the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) => pendingScene = sceneName;

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, then raises sceneLoaded.
        /// </summary>
        internal static void LoadPending()
        {
            if (pendingScene == null) return;
            foreach (GameObject gameObject in Engine.objects.ToArray())
            {
                if (!gameObject.keptOnLoad && gameObject.transform.parent == null) Object.Destroy(gameObject);
            }
            activeScene = new Scene { name = pendingScene };
            pendingScene = null;
            sceneLoaded?.Invoke(activeScene);
        }
    }
}
