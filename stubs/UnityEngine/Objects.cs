// Stand-in for the Unity engine (not the engine itself): its object model, with the members the
// game's scripts call. The life cycle and the frame loop that drive these objects are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string object_name = "";
        internal bool destroyed;

        public virtual string name { get { return object_name; } set { object_name = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = ReferenceEquals(a, null) || a.destroyed;
            bool b_null = ReferenceEquals(b, null) || b.destroyed;
            return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        /// <summary>
        /// A destroyed object is not Equal to null here, while Unity's Equals compares the way the
        /// == operator does and so finds it equal.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        /// <summary>
        /// Gives only the name, where Unity adds the type in parentheses after it.
        /// </summary>
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, position, rotation);
        }

        public static void Destroy(Object target) { Host.Destroy(target); }

        public static void DontDestroyOnLoad(Object target) { Host.Keep(target); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        bool active_self = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return active_self; } internal set { active_self = value; } }
        public bool activeInHierarchy
        {
            get { return active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// With no name given the object is called GameObject here, where Unity names it New Game
        /// Object.
        /// </summary>
        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.Register(this);
            foreach (Type type in types.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public void SetActive(bool value) { Host.SetActive(this, value); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // Components named by a RequireComponent attribute on the type are not added here,
            // where Unity adds them along with the component.
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Host.Added(component);
            return component;
        }

        public void BroadcastMessage(string method_name) { Host.Broadcast(this, method_name); }

        public static GameObject Find(string name) { return Host.Find(name, false); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public void BroadcastMessage(string method_name) { gameObject.BroadcastMessage(method_name); }
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;

        public bool enabled
        {
            get { return is_enabled; }
            set
            {
                if (is_enabled == value) return;
                is_enabled = value;
                Host.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string method_name)
        {
            return Host.StartCoroutine(this, (IEnumerator)Host.Call(this, method_name));
        }

        public void StopCoroutine(Coroutine routine) { Host.StopCoroutine(routine); }

        public void StopAllCoroutines() { Host.StopCoroutines(this); }

        public void Invoke(string method_name, float time) { Host.Invoke(this, method_name, time); }
    }

    public class Transform : Component
    {
        Transform parent_transform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        /// <summary>
        /// Re-parenting keeps the world position and rotation, as in Unity.
        /// </summary>
        public Transform parent
        {
            get { return parent_transform; }
            set
            {
                Vector3 world_position = position;
                Quaternion world_rotation = rotation;
                if (parent_transform != null) parent_transform.children.Remove(this);
                parent_transform = value;
                if (value != null) value.children.Add(this);
                position = world_position;
                rotation = world_rotation;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, where Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// A child by name, or a path of names below this transform; inactive children count.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform child in children.ToArray())
            {
                foreach (Transform t in child.Subtree()) yield return t;
            }
        }

        /// <summary>
        /// Depth first, on active objects only, as Unity's GetComponentInChildren.
        /// </summary>
        internal T GetComponentInChildren<T>()
        {
            return Subtree().Where(t => t.gameObject.activeInHierarchy)
                .Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, pivot, anchoredPosition;
    }
}
