// Stand-in for UnityEngine.SceneManagement: loads the scenes the host registered (see Host.cs);
// and for the UnityEngine.Events namespace, which the scripts only name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.LoadSceneAsync(sceneName);
        public static Scene GetSceneAt(int index) => new Scene { name = Host.loadedScene };
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
