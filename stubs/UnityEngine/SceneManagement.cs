// Stand-in for Unity's UnityEngine.SceneManagement (scenes registered by name with UnityEngine.StandIn.Engine).
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene
    {
        private readonly int _handle;

        internal Scene(int handle)
        {
            _handle = handle;
        }

        /// <summary>
        /// This is internal here, while Unity exposes Scene.handle publicly.
        /// </summary>
        internal int handle => _handle;

        public string name => Engine.SceneName(_handle);

        public bool isLoaded => Engine.SceneIsLoaded(_handle);

        public bool IsValid() => Engine.SceneIsValid(_handle);

        public GameObject[] GetRootGameObjects() => Engine.SceneRoots(_handle);

        public static bool operator ==(Scene lhs, Scene rhs) => lhs._handle == rhs._handle;

        public static bool operator !=(Scene lhs, Scene rhs) => lhs._handle != rhs._handle;

        public override bool Equals(object other) => other is Scene s && s._handle == _handle;

        public override int GetHashCode() => _handle;
    }

    public class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.ActiveSceneHandle);

        public static bool SetActiveScene(Scene scene) => Engine.SetActiveScene(scene.handle);

        public static Scene GetSceneByName(string name) => new Scene(Engine.FindLoadedScene(name));

        /// <summary>
        /// Here mode has no default, unlike Unity, where it defaults to LoadSceneMode.Single.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Engine.LoadSceneAsync(sceneName, mode);

        public static AsyncOperation UnloadSceneAsync(string sceneName) => Engine.UnloadSceneAsync(sceneName);
    }
}
