// Stand-in for the Unity engine, not Unity itself: objects, components, the transform hierarchy and
// behaviours, with only the members the game's scripts and the example host use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Base of every engine object. A destroyed one compares equal to null, as in Unity.</summary>
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) =>
            a is null || b is null ? (a is null || a.destroyed) && (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Destroys the object at the end of the frame, or t seconds from now.</summary>
        public static void Destroy(GameObject obj, float t = 0f) => Engine.DestroyLater(obj, t);
        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Engine.Instantiate(original);
            Transform root = (copy as GameObject ?? (copy as Component).gameObject).transform;
            root.position = position;
            root.rotation = rotation;
            return copy;
        }
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Live().SelectMany(o => o.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetActiveScene();

        /// <summary>A new object joins the active scene.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            foreach (Type type in components) AddComponent(type);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes; Unity also sends OnDisable or OnEnable to the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Matches the whole name only; Unity's Find also takes a path such as parent/child.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
        /// <summary>
        /// An undefined tag gives null here; Unity throws for a tag not defined in its tag manager.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public enum Space { World, Self }

    /// <summary>Position, turn and scale, each relative to the parent; a child follows its parent.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        internal Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        /// <summary>Setting the parent keeps the world position, as Unity's does.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition
                : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                if (parentTransform is null) { localPosition = value; return; }
                Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position), s = parentTransform.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        /// <summary>
        /// Looks only at direct children by whole name; Unity's Transform.Find also follows a path
        /// such as a/b.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
    }

    /// <summary>A script. The engine calls its Start, Update, LateUpdate and other messages by name.</summary>
    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.timers.Add(new Engine.Timer { owner = this, method = methodName, due = Engine.time + time, repeat = repeatRate, frame = -1 });
        /// <summary>Runs the routine up to its first yield now, the rest from the frames to come.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var timer = new Engine.Timer { owner = this, routine = routine };
            // The routine keeps running while its object is inactive; Unity stops a script's
            // coroutines when its object is deactivated.
            if (timer.Resume()) Engine.timers.Add(timer);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
