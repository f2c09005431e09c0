// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform). Only what the game's scripts and the start call; the player loop that drives
// these objects is Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int count;
        internal readonly int id = ++count;
        internal bool destroyed;
        public string name;

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => id;

        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Engine.Clone(original, position, rotation);
        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        /// <summary>A new object joins the scene being built; typeof(RectTransform) gives it a UI transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Only RectTransform is looked for in the listed types; Unity also adds every other
            // listed component, which this stub ignores.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.roots.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Searches inactive children too, whereas Unity's GetComponentInChildren() skips objects
        /// that are not active.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
            => GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Engine.Activation(this, value);
        }

        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag nobody defined just matches nothing and gives null here, where Unity throws for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Returns nothing, where Unity hands back a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, r => r.body == routine);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, r => r.name == methodName);
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this);
    }

    /// <summary>A child's world position is its parent's plus its own local one; rotation and scale don't compose.</summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal List<GameObject> children = new List<GameObject>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        List<GameObject> Siblings => parent != null ? parent.children : gameObject.prefab ? new List<GameObject>() : Engine.roots;

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Siblings.Remove(gameObject);
            parent = newParent;
            Siblings.Add(gameObject);
            position = world;
        }

        public Transform GetChild(int index) => children[index].transform;

        public void Rotate(Vector3 eulers) => rotation.eulerAngles = rotation.eulerAngles + eulers;
    }

    public class RectTransform : Transform
    {
    }
}
