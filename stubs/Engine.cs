// Stand-in for the Unity engine's core: objects, components, their lifecycle, the frame loop,
// coroutines and scene loading. Nothing is drawn; the start (example/) and the tests drive it with
// Engine.Step and fill the scenes on SceneManager.sceneLoaded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name;
        public virtual string name { get { return _name; } set { _name = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// The stub gives only the name, while Unity's ToString adds the type in parentheses after
        /// it.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy).Cast<T>().ToArray();
            return Engine.Live<Component>().OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool _active = true;
        /// <summary>
        /// The stub accepts any string as a tag; Unity throws when a tag that is not defined in the
        /// project is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { _go = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return _active; } }
        public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (_active == value)
                return;
            bool was = activeInHierarchy;
            _active = value;
            Engine.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type) == null)
                    AddComponent(r.m_Type);
            Component c = Engine.Create(type, this);
            if (activeInHierarchy)
                Engine.Awaken(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
        public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default(T);
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        public bool CompareTag(string t) { return tag == t; }

        /// <summary>
        /// In the stub, a message that no component answers is dropped without a word, while
        /// Unity's SendMessage by default logs an error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour && !c.destroyed)
                    Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name) { return FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == name); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return FindObjectsOfType<GameObject>().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _go;
        /// <summary>
        /// A destroyed component still gives its object in the stub, while Unity throws
        /// MissingReferenceException when the object of a destroyed component is reached.
        /// </summary>
        public GameObject gameObject { get { return _go; } }
        public Transform transform { get { return _go.transform; } }
        public override string name { get { return _go.name; } set { _go.name = value; } }
        public string tag { get { return _go.tag; } set { _go.tag = value; } }
        public T GetComponent<T>() { return _go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _go.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
        public bool CompareTag(string t) { return _go.CompareTag(t); }
        public void SendMessage(string methodName, object value = null) { _go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool _enabled = true;
        [NonSerialized] internal bool awoken, started;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy)
                    Engine.EnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time });
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>
    /// The engine's part: the frame loop, lifecycle messages, serialized-field set-up and cloning.
    /// Step runs one frame; Reset clears everything for a new test.
    /// </summary>
    public static class Engine
    {
        internal struct Invocation { public MonoBehaviour owner; public string method; public float at; }
        struct SceneLoad { public string name; public LoadSceneMode mode; public AsyncOperation op; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> components = new List<Component>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        static List<Behaviour> _pendingStart = new List<Behaviour>();
        static List<Object> _pendingDestroy = new List<Object>();
        static List<SceneLoad> _pendingLoads = new List<SceneLoad>();
        static Dictionary<(Type, string), MethodInfo[]> _methods = new Dictionary<(Type, string), MethodInfo[]>();
        internal static string activeScene = "";

        internal static int frameCount;

        /// <summary>Runs one frame of deltaTime unscaled seconds.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            RunStarts();
            // FixedUpdate runs exactly once per Step, using the frame's deltaTime, while Unity
            // runs it at the fixed timestep, zero or more times per frame.
            Broadcast("FixedUpdate");
            foreach (Rigidbody body in Live<Rigidbody>())
                body.Integrate(Time.deltaTime);
            Broadcast("Update");
            foreach (Invocation inv in invokes.Where(i => i.at <= Time.time).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed)
                    Call(inv.owner, inv.method, null);
            }
            foreach (Coroutine co in coroutines.ToList())
                if (!co.done && Ready(co))
                    Advance(co);
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            foreach (AudioSource source in Live<AudioSource>())
                source.Advance(Time.unscaledDeltaTime);
            // Every live Animator's object gets OnAnimatorIK each frame with layer 0, while Unity
            // calls it only for layers that have IK Pass turned on.
            foreach (Animator animator in Live<Animator>())
                animator.gameObject.SendMessage("OnAnimatorIK", 0);
            Input.EndFrame();
            EndFrame();
        }

        /// <summary>Runs frames until seconds of unscaled time have passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime)
                Step(deltaTime);
        }

        /// <summary>Destroys every object and clears the engine's static state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList())
                DestroyNow(g);
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear();
            _pendingStart.Clear(); _pendingDestroy.Clear(); _pendingLoads.Clear();
            activeScene = "";
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Screen.Reset();
            Cursor.lockState = CursorLockMode.None;
            RenderSettings.skybox = null;
            EventSystems.EventSystem.current = null;
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.started && mb.isActiveAndEnabled)
                    Call(mb, message, null);
        }

        static void RunStarts()
        {
            foreach (Behaviour b in _pendingStart.ToList())
            {
                _pendingStart.Remove(b);
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
        }

        static void EndFrame()
        {
            while (_pendingDestroy.Count > 0)
            {
                Object o = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            while (_pendingLoads.Count > 0)
            {
                SceneLoad load = _pendingLoads[0];
                _pendingLoads.RemoveAt(0);
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
                        DestroyNow(g);
                    coroutines.Clear();
                    invokes.Clear();
                    activeScene = load.name;
                }
                SceneManager.RaiseLoaded(load.name, load.mode);
                if (load.op != null)
                    load.op.isDone = true;
            }
        }

        internal static void QueueLoad(string name, LoadSceneMode mode, AsyncOperation op)
        {
            _pendingLoads.Add(new SceneLoad { name = name, mode = mode, op = op });
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !_pendingDestroy.Contains(obj))
                _pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToList())
                    DestroyNow(c);
                g.transform.SetParent(null);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.isActiveAndEnabled)
                    Call(b, "OnDisable", null);
                if (c is Behaviour b2 && b2.awoken)
                    Call(b2, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                foreach (Coroutine co in coroutines.Where(x => x.owner == c))
                    co.done = true;
            }
            else
                obj.destroyed = true;
        }

        internal static Component Create(Type type, GameObject owner)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c._go = owner;
            InitSerialized(c, 0);
            owner.components.Add(c);
            components.Add(c);
            return c;
        }

        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed)
                return;
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            if (b.isActiveAndEnabled)
            {
                Call(b, "OnEnable", null);
                if (!b.started)
                    _pendingStart.Add(b);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled)
                Awaken(b);
            else
                Call(b, "OnDisable", null);
        }

        internal static void HierarchyChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive)
                return;
            foreach (Component c in g.components.ToList())
            {
                if (now)
                    Awaken(c);
                else if (c is Behaviour b && b.awoken && b.enabled)
                    Call(b, "OnDisable", null);
                if (!now)
                    foreach (Coroutine co in coroutines.Where(x => x.owner == c))
                        co.done = true;
            }
            foreach (Transform child in g.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    HierarchyChanged(child.gameObject, wasActive);
        }

        /// <summary>Calls a message method by name, with the value when it takes one.</summary>
        internal static void Call(Component target, string method, object value)
        {
            if (!(target is MonoBehaviour))
                return;
            Type type = target.GetType();
            if (!_methods.TryGetValue((type, method), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length <= 1));
                found = list.ToArray();
                _methods[(type, method)] = found;
            }
            MethodInfo chosen = found.FirstOrDefault(m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found.FirstOrDefault();
            if (chosen == null)
                return;
            try
            {
                object result = chosen.Invoke(target, chosen.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine)
                    ((MonoBehaviour)target).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + type.Name + "." + method + ")");
                if (ThrowExceptions)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        /// <summary>When set, an exception in a script message is thrown on instead of logged.</summary>
        public static bool ThrowExceptions;

        static bool Ready(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
            {
                co.done = true;
                return false;
            }
            switch (co.waitFor)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return frameCount > co.yieldFrame;
            }
        }

        internal static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + co.owner.GetType().Name + ")");
                    co.done = true;
                    if (ThrowExceptions)
                        throw;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = top.Current;
                co.yieldFrame = frameCount;
                if (top.Current is WaitForSeconds w)
                    co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
        }

        static bool Serialized(FieldInfo f)
        {
            // Only public fields count here; Unity also serializes private fields marked
            // [SerializeField], which this stub does not fill with empty values.
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && f.IsPublic;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        static bool SerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>Gives null serialized strings, arrays, lists and [Serializable] classes an empty value.</summary>
        static void InitSerialized(object target, int depth)
        {
            if (depth > 4)
                return;
            foreach (FieldInfo f in Fields(target.GetType()).Where(Serialized))
            {
                if (f.GetValue(target) != null)
                    continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(string))
                    value = "";
                else if (t.IsArray)
                    value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    value = Activator.CreateInstance(t);
                else if (SerializableClass(t))
                {
                    value = Activator.CreateInstance(t);
                    InitSerialized(value, depth + 1);
                }
                if (value != null)
                    f.SetValue(target, value);
            }
        }

        internal static Object Clone(Object original)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Fields(from.GetType()).Where(f => Serialized(f) || f.DeclaringType.Assembly == typeof(Engine).Assembly && !f.IsDefined(typeof(NonSerializedAttribute), false)))
                        f.SetValue(pair.Value, CopyValue(f.GetValue(from), map));
            copy.name = source.name + "(Clone)";
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            AwakenTree(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf)
                g.SetActive(false);
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                Component created = (Component)Activator.CreateInstance(c.GetType(), true);
                created._go = g;
                g.components.Add(created);
                components.Add(created);
                if (c is Behaviour b)
                    ((Behaviour)created).enabled = b.enabled;
                map[c] = created;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void AwakenTree(GameObject g)
        {
            if (!g.activeInHierarchy)
                return;
            foreach (Component c in g.components.ToList())
                Awaken(c);
            foreach (Transform child in g.transform.children.ToList())
                AwakenTree(child.gameObject);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                // Every UnityEvent in a clone is a new, empty event, while Unity's Instantiate
                // keeps the persistent listeners set in the Inspector and drops only those added
                // with AddListener.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                        arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        copy.Add(CopyValue(item, map));
                    return copy;
            }
            if (!SerializableClass(value.GetType()))
                return value;
            object made = Activator.CreateInstance(value.GetType());
            foreach (FieldInfo f in Fields(value.GetType()).Where(Serialized))
                f.SetValue(made, CopyValue(f.GetValue(value), map));
            return made;
        }
    }
}
