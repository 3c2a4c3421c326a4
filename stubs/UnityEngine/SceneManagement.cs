// Stand-in for the Unity engine, not the engine: a scene is a build index; loading one drops the old
// scene's objects at the end of the frame and raises sceneLoaded, so that the host builds the new one.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static int _active = -1;
        private static int _pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = _active };
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            _pending = sceneBuildIndex;
        }

        internal static void EndOfFrame()
        {
            if (_pending < 0) return;
            Engine.Unload();
            _active = _pending;
            _pending = -1;
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
