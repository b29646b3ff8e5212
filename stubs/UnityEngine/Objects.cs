// Stand-in for the Unity engine: objects, game objects, components and transforms. Only what the
// game's scripts call; a destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned in this stub; Unity also takes a component and returns
        /// the clone's copy of it.
        /// </summary>
        public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null);
        /// <summary>
        /// The rotation is ignored in this stub, whereas Unity applies it to the clone.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone((GameObject)original, position);
        public static void Destroy(Object obj, float t = 0.0f) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class SerializeField : Attribute { }

    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored, so AddComponent adds no required component in this stub, unlike
        /// Unity, which adds it.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        [NonSerialized] internal bool active = true, kept;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = (Transform)Add(typeof(Transform));
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            MonoBehaviour[] live = Engine.behaviours.Where(b => b.awoken && b.enabled && b.gameObject.activeInHierarchy).ToArray();
            active = value;
            if (value)
                Engine.AwakePending();
            foreach (MonoBehaviour b in live.Where(b => !b.gameObject.activeInHierarchy))
                Engine.Call(b, "OnDisable");
            Engine.StopRoutines();
        }

        internal Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
                Engine.behaviours.Add(b);
            Engine.AwakePending();
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            IEnumerable<GameObject> tree = new[] { this };
            tree = tree.Concat(transform.children.Where(t => t.gameObject.active).SelectMany(t => t.GetComponentsInChildren<Transform>().Select(x => x.gameObject)));
            return tree.SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// Calls the named method, private ones too, on every MonoBehaviour of an active object.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy)
                return;
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(b, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Console.Error.WriteLine("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, whereas Unity throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public T GetComponent<T>() where T : Component => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : Component => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            // Enabling again calls no OnEnable in this stub, unlike Unity.
            set
            {
                bool wasLive = isEnabled && this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy;
                isEnabled = value;
                if (wasLive && !value)
                    Engine.Call((MonoBehaviour)this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// The world position: the parent's world position plus the local one (no parent rotation
        /// or scale).
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        /// <summary>
        /// Keeps the world position.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => localPosition += translation;
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }
}
