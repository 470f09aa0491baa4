// Stand-in for the Unity engine, not Unity itself: the player loop. The host registers scenes and
// prefabs, presses buttons and holds keys, and steps frames; nothing is drawn and no sound is made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public double due;
            public float repeat;
            public int frame;

            /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
            public bool Resume()
            {
                if (!routine.MoveNext()) return false;
                due = time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
                frame = frameCount;
                return true;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<GameObject, double> destroyAt = new Dictionary<GameObject, double>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Vector3 gravity = new Vector3(0f, -9.81f);
        internal static double time;
        internal static int frameCount;
        internal static string scene = "", pendingScene;

        /// <summary>Set by Application.Quit: the host ends its run.</summary>
        public static bool quit;
        /// <summary>The objects of the active scene.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        public static void AddScene(string name, Action setUp) => scenes[name] = setUp;

        /// <summary>Takes the object and its children out of the scene and lets Resources.Load find it.</summary>
        public static GameObject AddPrefab(GameObject prefab)
        {
            void Remove(Transform t)
            {
                objects.Remove(t.gameObject);
                t.children.ForEach(Remove);
            }
            Remove(prefab.transform);
            return prefabs[prefab.name] = prefab;
        }

        /// <summary>GetButtonDown(name) is true in the next frame only.</summary>
        public static void Press(string button) => Input.pressed.Add(button);
        public static void Hold(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key); else Input.held.Remove(key);
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy);
        private static MonoBehaviour[] Behaviours() => Live().SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();

        /// <summary>One frame, in Unity's order; a scene load asked for in the last frame completes first.</summary>
        public static void Step(float deltaTime)
        {
            if (pendingScene != null) Load();
            frameCount++;
            time += deltaTime;
            Time.time = (float)time;
            Time.deltaTime = deltaTime;
            Input.down = Input.pressed;
            Input.pressed = new HashSet<string>();

            // Only Start, Update and LateUpdate are sent each frame, with OnCollisionEnter2D and
            // OnDestroy elsewhere. Unity also sends Awake, OnEnable and FixedUpdate, which no
            // script gets here.
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Physics runs once per frame with the frame's own delta, where Unity steps it at a
            // fixed interval that can run zero or several times in a frame.
            Physics(deltaTime);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "Update");
            foreach (Timer t in timers.ToArray())
            {
                if (t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.due > time || t.frame == frameCount) continue;
                if (t.routine != null) { if (!t.Resume()) timers.Remove(t); continue; }
                if (t.repeat > 0f) t.due += t.repeat; else timers.Remove(t);
                Send(t.owner, t.method);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "LateUpdate");

            List<GameObject> due;
            while ((due = destroyAt.Where(d => d.Value <= time).Select(d => d.Key).ToList()).Count > 0) due.ForEach(DestroyNow);
        }

        internal static void DestroyLater(GameObject obj, float t)
        {
            if (obj == null) return;
            double due = time + t;
            if (!destroyAt.TryGetValue(obj, out double earlier) || due < earlier) destroyAt[obj] = due;
        }

        private static void DestroyNow(GameObject obj)
        {
            destroyAt.Remove(obj);
            if (obj.destroyed) return;
            obj.destroyed = true;
            objects.Remove(obj);
            obj.components.ForEach(c => c.destroyed = true);
            obj.components.ForEach(c => Send(c, "OnDestroy"));
            obj.transform.children.ToList().ForEach(c => DestroyNow(c.gameObject));
        }

        /// <summary>Every object of the old scene is destroyed, then the new scene is set up. While it closes, its objects' scene is not loaded.</summary>
        private static void Load()
        {
            scene = null;
            objects.ToList().ForEach(DestroyNow);
            if (objects.Count > 0) Console.Error.WriteLine("Error: objects made while the scene closed were not cleaned up: " + string.Join(", ", objects.Select(o => o.name)));
            while (objects.Count > 0) objects.ToList().ForEach(DestroyNow);
            timers.Clear();
            destroyAt.Clear();
            touching.Clear();
            scene = pendingScene;
            pendingScene = null;
            scenes[scene]();
        }

        /// <summary>Calls a message by name, private or public; an error in it is logged and play goes on.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            if (!(target is MonoBehaviour)) return;
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(target, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        /// <summary>Copies the object with its children and components; references to its own parts point at the copy's.</summary>
        internal static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject o, Transform parent)
            {
                var copy = new GameObject(o.name) { tag = o.tag };
                copy.SetActive(o.activeSelf);
                map[o] = copy;
                map[o.transform] = copy.transform;
                copy.transform.parent = parent;
                copy.transform.localPosition = o.transform.localPosition;
                copy.transform.localRotation = o.transform.localRotation;
                copy.transform.localScale = o.transform.localScale;
                foreach (Component c in o.components.Where(c => !(c is Transform)))
                {
                    // MemberwiseClone copies every field as it stands and lets the copy share any
                    // list or array with the original. Unity's Instantiate goes through
                    // serialization, which gives serialized collections their own copies.
                    var part = (Component)c.Copy();
                    part.gameObject = copy;
                    if (part is MonoBehaviour b) b.started = false;
                    copy.components.Add(part);
                    map[c] = part;
                }
                o.transform.children.ForEach(child => Copy(child.gameObject, copy.transform));
                return copy;
            }
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            Copy(root, null).name = root.name + "(Clone)";
            foreach (Component part in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (Type type = part.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(part) is Object value && map.TryGetValue(value, out Object mine))
                            field.SetValue(part, mine);
            return (T)map[original];
        }

        /// <summary>Bodies move with their velocity and gravity; colliders that start to overlap get OnCollisionEnter2D.</summary>
        private static void Physics(float deltaTime)
        {
            foreach (Rigidbody2D body in Live().Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.velocity = (Vector3)body.velocity + gravity * (body.gravityScale * deltaTime);
                // Bodies only move; nothing stops them at a collider, unlike Unity, whose physics
                // keeps solid colliders apart.
                body.transform.position += (Vector3)body.velocity * deltaTime;
            }
            // Only the first Collider2D of each object takes part, where Unity tests every
            // collider on it.
            Collider2D[] colliders = Live().Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && c.enabled).ToArray();
            bool[] hasBody = colliders.Select(c => c.GetComponent<Rigidbody2D>() != null).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // Only the start of contact is sent; Unity also sends OnCollisionStay2D,
                    // OnCollisionExit2D and the trigger messages.
                    if ((hasBody[i] || hasBody[j]) && pair.Item1.Overlaps(pair.Item2) && now.Add(pair) && !touching.Contains(pair))
                        entered.Add(pair);
                }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                a.gameObject.components.ToList().ForEach(c => Send(c, "OnCollisionEnter2D", new Collision2D { collider = b }));
                b.gameObject.components.ToList().ForEach(c => Send(c, "OnCollisionEnter2D", new Collision2D { collider = a }));
            }
        }
    }
}
