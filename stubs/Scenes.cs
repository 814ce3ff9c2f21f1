// Stand-in for the Unity engine: the UI text, the scene loader, and a namespace two scripts name.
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

// Named in a using by two scripts; they use nothing from it.
namespace UnityEngine.Rendering { }
