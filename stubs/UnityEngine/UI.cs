// A plain stand-in for the Unity engine: the UI types, scene loading and the social-platforms
// namespace that the scripts name.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;
        /// <summary>Kept within 0..1, as Unity does.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Button : Behaviour { }

    public class RawImage : Behaviour
    {
        public Texture texture;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>The load happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = Engine.scenes[sceneBuildIndex].name;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.SceneIndex(Engine.SceneName) };
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Only a placeholder: the scripts name this namespace and use nothing in it.</summary>
    public interface ISocialPlatform { }
}
