// The stand-in for the Unity engine, continued: its events, UI and scene loading.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color { r = 1f, g = 1f, b = 1f, a = 1f };
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Builds the scene at once, unlike Unity, which finishes loading it in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.objects.Clear();
            Engine.scenes[sceneName]();
        }
    }
}
