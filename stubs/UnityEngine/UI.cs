// Stand-in for the Unity engine, not Unity itself: UI parts, UnityEvent and scene loading.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text { get; set; }
    }

    public class Image : Component
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>The host clicks it by invoking onClick.</summary>
    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        /// <summary>False while the scene closes.</summary>
        public bool isLoaded => name != null;
    }

    public static class SceneManager
    {
        /// <summary>Loads before the next frame. A scene the host did not register is refused with an error, as Unity refuses one missing from the build settings.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
            else Console.WriteLine($"Error: scene '{sceneName}' cannot be loaded: it is not in the build");
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}
