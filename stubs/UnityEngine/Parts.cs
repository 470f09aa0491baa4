// Stand-in for the Unity engine, not Unity itself: time, input, resources, and plain parts that keep
// their state but draw, sound and emit nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Input
    {
        internal static HashSet<string> pressed = new HashSet<string>(), down = new HashSet<string>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        /// <summary>A prefab the host registered, its name matched ignoring case.</summary>
        public static Object Load(string path, Type systemTypeInstance) =>
            Engine.prefabs.TryGetValue(path, out GameObject prefab) && systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
    }

    /// <summary>Empty: a script imports it and uses none of it.</summary>
    public class GraphicsBuffer { }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
        internal virtual bool Overlaps(Collider2D other) => false;
    }

    /// <summary>An upright box around the object's position, its size scaled by the object's scale.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D box)) return false;
            Vector3 a = transform.position, b = box.transform.position, sa = transform.lossyScale, sb = box.transform.lossyScale;
            return Math.Abs(a.x - b.x) * 2f < Math.Abs(size.x * sa.x) + Math.Abs(box.size.x * sb.x)
                && Math.Abs(a.y - b.y) * 2f < Math.Abs(size.y * sa.y) + Math.Abs(box.size.y * sb.y);
        }
    }

    public class Collision2D
    {
        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; internal set; }
    }

    public class ParticleSystem : Component
    {
        public bool loop { get; set; } = true;
        public float duration { get; set; } = 5f;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }
}
