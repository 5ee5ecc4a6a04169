// Stand-in for the Unity engine (not the engine itself): the player loop that a host program drives.
// It builds the scene registered for a build index, calls the scripts' life cycle in Unity's order
// (Awake, OnEnable, Start, Update, OnGUI, OnDisable), steps coroutines and Invoke in game time,
// sends messages by method name, clones hierarchies and destroys objects at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Where Debug.Log, opened URLs, scene loads and quitting are printed; the console if unset.
        /// </summary>
        public static TextWriter Output;
        public static int Errors;
        public static bool Quitting;
        public static int LoadedLevel;
        public static readonly List<string> Drawn = new List<string>();
        public const float FrameTime = 0.05f;

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> kept = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly HashSet<KeyCode> keys_pending = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keys_down = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static bool building;
        static int pending_scene = -1;
        static AsyncOperation pending_operation;
        static int frame;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method_name;
            public float time;
        }

        /// <summary>
        /// Forgets every object and clears the static fields of the engine and of the given
        /// assemblies, as a fresh start of the program would.
        /// </summary>
        public static void Reset(params Assembly[] assemblies)
        {
            foreach (Type type in assemblies.Append(typeof(Host).Assembly).SelectMany(a => a.GetTypes()))
            {
                if (type.ContainsGenericParameters) continue;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
                }
            }
            foreach (IList list in new IList[] { Drawn, objects, kept, doomed, routines, invocations }) list.Clear();
            scenes.Clear();
            keys_pending.Clear();
            keys_down.Clear();
            pending_scene = -1;
        }

        public static void Log(string line)
        {
            (Output ?? Console.Out).WriteLine(line);
        }

        public static void Scene(int index, Action build) { scenes[index] = build; }

        public static void Start(int index) { LoadScene(index); }

        /// <summary>
        /// Takes a prefab out of the scene: it is never awoken, found or unloaded, only cloned.
        /// </summary>
        public static void Prefab(GameObject prefab)
        {
            foreach (Transform t in prefab.transform.Subtree())
            {
                t.gameObject.asset = true;
                objects.Remove(t.gameObject);
            }
        }

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        public static Component[] Components(GameObject go) { return go.components.ToArray(); }

        public static void PressKey(KeyCode key) { keys_pending.Add(key); }

        /// <summary>
        /// One frame of game time: Start for new behaviours, Update, coroutines and Invoke, OnGUI,
        /// then the destroys and the scene load asked for during the frame.
        /// </summary>
        public static void Frame()
        {
            frame++;
            // Every frame lasts exactly FrameTime (0.05 seconds) in this stub, unlike Unity, where
            // deltaTime follows the real length of each frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            keys_down.Clear();
            keys_down.UnionWith(keys_pending);
            keys_pending.Clear();

            foreach (MonoBehaviour behaviour in Behaviours(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                if (Call(behaviour, "Start") is IEnumerator routine) StartCoroutine(behaviour, routine);
            }
            // Only Start, Update, OnGUI, coroutines and Invoke run in this loop; FixedUpdate and
            // LateUpdate are never called, unlike Unity, which calls both as part of its player
            // loop.
            foreach (MonoBehaviour behaviour in Behaviours(b => b.started)) Call(behaviour, "Update");

            foreach (Coroutine routine in routines.ToArray())
            {
                // A coroutine is dropped only if its object is still inactive at this check, so
                // one deactivated and reactivated within the same frame keeps running, unlike
                // Unity, which stops it as soon as the object is deactivated.
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy) StopCoroutine(routine);
                else if (frame >= routine.resume_frame && Time.time + 0.001f >= routine.resume_time
                    && (routine.operation == null || routine.operation.isDone)) Advance(routine);
            }
            foreach (Invocation invocation in invocations.ToArray())
            {
                if (Time.time + 0.001f < invocation.time) continue;
                invocations.Remove(invocation);
                if (!invocation.owner.destroyed) Call(invocation.owner, invocation.method_name);
            }

            Drawn.Clear();
            // OnGUI runs once per frame here, unlike Unity, which calls it once for each GUI
            // event, such as a layout pass and a repaint pass.
            foreach (MonoBehaviour behaviour in Behaviours(b => b.started)) Call(behaviour, "OnGUI");
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - 0.001f && !Quitting; t += FrameTime) Frame();
        }

        /// <summary>
        /// Destroys what was marked during the frame, then loads the scene asked for, if any.
        /// </summary>
        public static void EndOfFrame()
        {
            while (doomed.Count > 0)
            {
                Object target = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(target);
            }
            if (pending_scene >= 0)
            {
                int index = pending_scene;
                pending_scene = -1;
                LoadScene(index);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> state)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!behaviour.destroyed && behaviour.enabled && go.activeInHierarchy && state(behaviour)) yield return behaviour;
                }
            }
        }

        internal static void RequestLoad(int index, AsyncOperation operation)
        {
            pending_scene = index;
            pending_operation = operation;
        }

        static void LoadScene(int index)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !kept.Contains(o)).ToArray())
            {
                DestroyNow(root);
            }
            LoadedLevel = index;
            Log("Scene " + index + " loaded");
            if (pending_operation != null) pending_operation.isDone = true;
            pending_operation = null;

            int first = objects.Count;
            building = true;
            scenes[index]();
            building = false;
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                if (go.activeInHierarchy) Awaken(go);
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Added(Component component)
        {
            if (!building && !component.gameObject.asset && component is MonoBehaviour behaviour && component.gameObject.activeInHierarchy)
            {
                Awaken(behaviour);
            }
        }

        static void Awaken(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray()) Awaken(behaviour);
        }

        static void Awaken(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.destroyed) Call(behaviour, "OnEnable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelf == value) return;
            HashSet<GameObject> was_active = new HashSet<GameObject>(go.transform.Subtree().Select(t => t.gameObject).Where(o => o.activeInHierarchy));
            go.activeSelf = value;
            if (building || go.asset || go.destroyed) return;
            foreach (Transform t in go.transform.Subtree())
            {
                GameObject o = t.gameObject;
                if (was_active.Contains(o) == o.activeInHierarchy) continue;
                if (o.activeInHierarchy) Awaken(o);
                else Disable(o);
            }
        }

        static void Disable(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.awoken && behaviour.enabled) Call(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (behaviour is MonoBehaviour mono && mono.awoken && behaviour.gameObject.activeInHierarchy && !building)
            {
                Call(mono, behaviour.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Destroy(Object target)
        {
            if (!ReferenceEquals(target, null) && !doomed.Contains(target)) doomed.Add(target);
        }

        /// <summary>
        /// Destroying sends OnDisable but never OnDestroy, unlike Unity, which calls OnDestroy on
        /// each destroyed behaviour that was awoken.
        /// </summary>
        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && behaviour.enabled && component.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "OnDisable");
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
                return;
            }
            GameObject go = (GameObject)target;
            foreach (Transform t in go.transform.Subtree().ToArray())
            {
                if (t.gameObject.activeInHierarchy) Disable(t.gameObject);
            }
            foreach (Transform t in go.transform.Subtree().ToArray())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
                kept.Remove(t.gameObject);
                foreach (Component c in t.gameObject.components) c.destroyed = true;
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        internal static void Keep(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            if (!kept.Contains(go)) kept.Add(go);
        }

        /// <summary>
        /// By name, or by a path of names (from a root where it starts with /); inactive objects
        /// only when asked for.
        /// </summary>
        public static GameObject Find(string path, bool include_inactive)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in objects)
            {
                if (go.name != parts[0] || (path.StartsWith("/") && go.transform.parent != null)) continue;
                Transform found = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (found != null && (include_inactive || found.gameObject.activeInHierarchy)) return found.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Calls a method by name, private ones included, with these arguments (or with none, where
        /// the method takes none). An exception is printed, as Unity logs it, and counted.
        /// </summary>
        public static object Call(object target, string method_name, params object[] args)
        {
            MethodInfo method = Method(target.GetType(), method_name, args.Length) ?? (args.Length > 0 ? Method(target.GetType(), method_name, 0) : null);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        public static void Report(Exception e)
        {
            Errors++;
            Log(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        static MethodInfo Method(Type type, string name, int count)
        {
            if (!methods.TryGetValue((type, name, count), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
                }
                methods[(type, name, count)] = method;
            }
            return method;
        }

        /// <summary>
        /// A message to every behaviour on the object, as the physics sends OnTriggerEnter; an
        /// inactive object gets none.
        /// </summary>
        public static void Send(GameObject target, string method_name, params object[] args)
        {
            if (!target.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray()) Call(behaviour, method_name, args);
        }

        internal static void Broadcast(GameObject target, string method_name)
        {
            foreach (Transform t in target.transform.Subtree().Where(t => t.gameObject.activeInHierarchy).ToArray())
            {
                Send(t.gameObject, method_name);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            routines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static void Advance(Coroutine coroutine)
        {
            coroutine.operation = null;
            while (coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    break;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    coroutine.stack.Push(inner);
                    continue;
                }
                coroutine.resume_frame = frame + 1;
                coroutine.resume_time = top.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                coroutine.operation = top.Current as AsyncOperation;
                return;
            }
            StopCoroutine(coroutine);
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null) return;
            coroutine.stack.Clear();
            routines.Remove(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in routines.Where(r => r.owner == owner).ToArray()) StopCoroutine(coroutine);
        }

        internal static void Invoke(MonoBehaviour owner, string method_name, float time)
        {
            invocations.Add(new Invocation { owner = owner, method_name = method_name, time = Time.time + time });
        }

        /// <summary>
        /// Instantiate: clones the hierarchy with its components and their serialized fields (public
        /// or [SerializeField]); references into the original point into the clone.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (!building)
            {
                foreach (Transform t in copy.transform.Subtree().Where(t => t.gameObject.activeInHierarchy)) Awaken(t.gameObject);
            }
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children) CopyObject(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            if (from is Behaviour behaviour) ((Behaviour)to).enabled = behaviour.enabled;
            for (Type type = from.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A public field marked NonSerialized is copied here as well, unlike Unity's
                    // Instantiate, which leaves such a field at its initial value.
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object asset) return map.TryGetValue(asset, out object mapped) ? mapped : asset;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
