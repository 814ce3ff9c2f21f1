// Stand-in for the Unity engine: the UI text and the scene loader.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Host.sceneToLoad = sceneName; }
    }
}
