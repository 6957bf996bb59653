// Stand-in for the Unity engine: the frame loop, the MonoBehaviour life cycle (messages found by
// name), coroutines, Invoke, Destroy, Instantiate (clone with references remapped) and scene loads
// through registered scene builders. Written from the game's calls; not Unity's code.
// Engine.Step/RunFor is the one entry that Player and the tests use to advance frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances time by this fixed 1/30 s, unlike Unity, where a frame's delta is
        /// the real time it took.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static string s_pendingLevel;
        static bool s_pendingAdditive;
        static AsyncOperation s_pendingOperation;
        internal static bool BuildingAsset;

        /// <summary>Errors and exceptions logged since the last Reset, for tests to check.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static event Action<string> SceneLoaded;

        /// <summary>Registers the code that builds a scene's objects, as the scene file would hold them.</summary>
        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

        /// <summary>Creates an object that stands as an asset (a prefab): it takes no part in the frame loop.</summary>
        public static GameObject NewPrefab(string resourcePath, string name = null)
        {
            BuildingAsset = true;
            try
            {
                GameObject go = new GameObject(name ?? resourcePath.Split('/').Last());
                Resources.Register(resourcePath, go);
                return go;
            }
            finally { BuildingAsset = false; }
        }

        /// <summary>Destroys every object and forgets registrations, time and input.</summary>
        public static void Reset()
        {
            foreach (GameObject g in s_roots.ToList()) DestroyNow(g);
            s_roots.Clear(); s_destroyQueue.Clear(); s_scenes.Clear(); Errors.Clear(); s_invokers.Clear();
            s_pendingLevel = null; s_pendingOperation = null;
            Resources.s_registered.Clear();
            Time.Reset(); Input.Reset(); Physics.Reset(); GUI.EndFrame();
            Application.loadedLevelName = "";
            Application.OpenedURLs.Clear();
            SceneLoaded = null;
        }

        public static void RunFor(float seconds) { Step(Mathf.CeilToInt(seconds / FrameTime - 0.001f)); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.Advance(FrameTime);
            List<MonoBehaviour> all = Behaviours().ToList();
            foreach (MonoBehaviour b in all) if (Live(b) && !b.m_started && b.enabled) { b.m_started = true; Call(b, "Start"); }
            all = Behaviours().ToList();
            // FixedUpdate runs exactly once per frame and physics steps once, unlike Unity, which
            // runs the fixed step zero or more times per frame at its own fixed interval.
            foreach (MonoBehaviour b in all) if (Live(b) && b.enabled) Call(b, "FixedUpdate");
            Physics.Step();
            ResumeCoroutines(all, y => y is WaitForFixedUpdate, true);
            foreach (MonoBehaviour b in all) if (Live(b) && b.enabled && b.m_started) Call(b, "Update");
            ResumeCoroutines(all, y => !(y is WaitForFixedUpdate || y is WaitForEndOfFrame), false);
            RunInvokes();
            foreach (MonoBehaviour b in all) if (Live(b) && b.enabled && b.m_started) Call(b, "LateUpdate");
            // The scripts beside an enabled camera hear its render messages.
            List<MonoBehaviour> cameraScripts = all.Where(b => b.GetComponent<Camera>() is Camera c && c.enabled).ToList();
            foreach (string message in new[] { "OnPreCull", "OnPreRender", "OnPostRender" })
                foreach (MonoBehaviour b in cameraScripts) if (Live(b) && b.enabled) Call(b, message);
            // OnGUI runs once per frame here, unlike Unity, which calls it once for each GUI event
            // and so usually several times in a frame.
            foreach (MonoBehaviour b in all) if (Live(b) && b.enabled && b.m_started) Call(b, "OnGUI");
            GUI.EndFrame();
            ResumeCoroutines(all, y => y is WaitForEndOfFrame, true);
            ProcessDestroys();
            ProcessLevelLoad();
            Input.EndFrame();
        }

        static bool Live(MonoBehaviour b) { return !b.m_destroyed && b.gameObject != null && b.gameObject.activeInHierarchy; }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return s_roots.ToList().SelectMany(r => r.transform.SelfAndDescendants()).Select(t => t.gameObject).Where(g => g.activeInHierarchy);
        }
        static IEnumerable<Component> AllComponents() { return ActiveObjects().SelectMany(g => g.m_components.ToList()); }
        static IEnumerable<MonoBehaviour> Behaviours() { return AllComponents().OfType<MonoBehaviour>(); }

        // ---- life cycle ----
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            List<GameObject> all = root.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
            HashSet<GameObject> before = new HashSet<GameObject>(all.Where(g => g.activeInHierarchy));
            change();
            foreach (GameObject g in all)
            {
                bool now = g.activeInHierarchy;
                if (now && !before.Contains(g)) Activated(g);
                else if (!now && before.Contains(g)) Deactivated(g);
            }
        }

        internal static void Activated(GameObject g)
        {
            foreach (Component c in g.m_components.ToList())
            {
                if (!g.activeInHierarchy) return;
                if (c is MonoBehaviour b) Added(b);
            }
        }

        internal static void Added(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || b.m_destroyed) return;
            if (!b.m_awoken) { b.m_awoken = true; Call(b, "Awake"); }
            if (b.enabled && !b.m_onEnableCalled && b.gameObject.activeInHierarchy && !b.m_destroyed) { b.m_onEnableCalled = true; Call(b, "OnEnable"); }
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (MonoBehaviour b in g.m_components.OfType<MonoBehaviour>().ToList())
            {
                foreach (Coroutine co in b.m_coroutines) co.m_done = true;
                b.m_coroutines.Clear();
                if (b.m_onEnableCalled) { b.m_onEnableCalled = false; Call(b, "OnDisable"); }
            }
        }

        internal static void EnabledChanged(Behaviour c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Added(b);
            else if (b.m_onEnableCalled) { b.m_onEnableCalled = false; Call(b, "OnDisable"); }
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethod);
            s_methods[key] = m;
            return m;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Calls a message on a behaviour by name, as the engine does; exceptions are logged.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = arg != null ? FindMethod(b.GetType(), name, 1) ?? FindMethod(b.GetType(), name, 0) : FindMethod(b.GetType(), name, 0) ?? FindMethod(b.GetType(), name, 1);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg ?? DefaultOf(m.GetParameters()[0].ParameterType) };
            try
            {
                object result = Invoke(m, b, args);
                if (result is IEnumerator e && (name == "Start" || name.StartsWith("On"))) StartCoroutine(b, e, name);
            }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }
        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine(routine, methodName);
            if (!owner.gameObject.activeInHierarchy) { co.m_done = true; Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); return co; }
            owner.m_coroutines.Add(co);
            co.MoveNext(owner);
            return co;
        }

        static void ResumeCoroutines(List<MonoBehaviour> all, Func<object, bool> kind, bool sameFrame)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.m_coroutines.Count == 0) continue;
                foreach (Coroutine co in b.m_coroutines.ToList())
                    if (!co.m_done && (sameFrame || co.m_lastFrame != Time.frameCount) && kind(co.Current) && co.Ready() && Live(b)) co.MoveNext(b);
                b.m_coroutines.RemoveAll(c => c.m_done);
            }
        }

        internal class Invocation
        {
            internal string m_method; internal float m_time, m_repeat;
            internal Invocation(string method, float time, float repeat) { m_method = method; m_time = time; m_repeat = repeat; }
        }

        /// <summary>Behaviours with pending Invoke calls; these run even while the object is inactive, as the engine does.</summary>
        internal static readonly HashSet<MonoBehaviour> s_invokers = new HashSet<MonoBehaviour>();

        static void RunInvokes()
        {
            s_invokers.RemoveWhere(b => b.m_destroyed || b.m_invokes.Count == 0);
            foreach (MonoBehaviour b in s_invokers.ToList())
            {
                foreach (Invocation i in b.m_invokes.ToList())
                {
                    if (i.m_time > Time.time || b.m_destroyed || !b.m_invokes.Contains(i)) continue;
                    if (i.m_repeat > 0f) i.m_time += i.m_repeat; else b.m_invokes.Remove(i);
                    if (!Call(b, i.m_method)) Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + i.m_method + " couldn't be called.");
                }
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay) { s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        static void ProcessDestroys()
        {
            List<KeyValuePair<Object, float>> due = s_destroyQueue.Where(p => p.Value <= Time.time + 1e-4f).ToList();
            s_destroyQueue.RemoveAll(p => due.Contains(p));
            foreach (var p in due) if (p.Key) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) ChangeHierarchy(g, () => g.m_activeSelf = false);
                foreach (Transform t in g.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.m_components.ToList()) DestroyComponent(c);
                    t.gameObject.m_destroyed = true;
                }
                if (g.transform.m_parent != null) g.transform.m_parent.m_children.Remove(g.transform);
                s_roots.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                if (c is MonoBehaviour b && b.m_onEnableCalled) { b.m_onEnableCalled = false; Call(b, "OnDisable"); }
                DestroyComponent(c);
                c.gameObject.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.m_coroutines.Clear(); b.m_invokes.Clear();
                if (b.m_awoken) Call(b, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLevel(string name, bool additive)
        {
            s_pendingLevel = name; s_pendingAdditive = additive;
            s_pendingOperation = new AsyncOperation();
            return s_pendingOperation;
        }

        static void ProcessLevelLoad()
        {
            if (s_pendingLevel == null || (s_pendingOperation != null && !s_pendingOperation.allowSceneActivation)) return;
            string name = s_pendingLevel; bool additive = s_pendingAdditive;
            AsyncOperation op = s_pendingOperation;
            s_pendingLevel = null;
            LoadLevelNow(name, additive);
            if (op != null) op.m_done = true;
        }

        /// <summary>Loads a scene at once: destroys what is not kept (unless additive) and runs its builder.</summary>
        public static void LoadLevelNow(string name, bool additive = false)
        {
            if (!additive) foreach (GameObject g in s_roots.ToList()) if (!g.m_keep) DestroyNow(g);
            Application.loadedLevelName = name;
            Action build;
            if (s_scenes.TryGetValue(name, out build)) build();
            // OnLevelWasLoaded always receives 0 here, unlike Unity, which passes the build index
            // of the scene just loaded.
            foreach (MonoBehaviour b in Behaviours().ToList()) if (Live(b)) Call(b, "OnLevelWasLoaded", 0);
            SceneLoaded?.Invoke(name);
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneHierarchy(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList()) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            Transform t = clone.transform;
            t.localPosition = position ?? source.transform.position;
            t.localRotation = rotation ?? source.transform.rotation;
            t.localScale = source.transform.localScale;
            s_roots.Add(clone);
            if (clone.activeInHierarchy) foreach (Transform x in clone.transform.SelfAndDescendants().ToList()) if (x.gameObject.activeInHierarchy) Activated(x.gameObject);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            BuildingAsset = true;
            GameObject g;
            try { g = new GameObject(source.name); }
            finally { BuildingAsset = false; }
            g.m_asset = false;
            g.tag = source.tag; g.layer = source.layer; g.m_activeSelf = source.m_activeSelf;
            map[source] = g; map[source.transform] = g.transform;
            foreach (Component c in source.m_components.Skip(1))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = g;
                if (c is Behaviour cb) ((Behaviour)copy).m_enabled = cb.m_enabled;
                g.m_components.Add(copy);
                map[c] = copy;
            }
            if (parent != null)
            {
                g.transform.m_parent = parent; parent.m_children.Add(g.transform);
                g.transform.localPosition = source.transform.localPosition;
                g.transform.localRotation = source.transform.localRotation;
                g.transform.localScale = source.transform.localScale;
            }
            foreach (Transform child in source.transform.m_children) CloneHierarchy(child.gameObject, g.transform, map);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (s_fields.TryGetValue(type, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Engine).Assembly && t != type && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(ScriptableObject))) break;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || t.Assembly == typeof(Engine).Assembly) && Serializable(f.FieldType))
                        list.Add(f);
            }
            return s_fields[type] = list.ToArray();
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType())) f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) { object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            if (value is string || type.IsPrimitive || type.IsEnum) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), a.GetType().GetElementType(), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return copy;
            }
            if (value.GetType().IsValueType && value.GetType().Assembly == typeof(Engine).Assembly) return value;
            object obj = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, obj, map);
            return obj;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal readonly string m_methodName;
        internal bool m_done;
        internal int m_lastFrame = -1;
        float m_waitUntil;
        internal Coroutine(IEnumerator routine, string methodName) { m_stack.Push(routine); m_methodName = methodName; }
        internal object Current { get { return m_stack.Count == 0 ? null : m_stack.Peek().Current; } }
        internal bool Holds(IEnumerator e) { return m_stack.Contains(e); }

        internal bool Ready()
        {
            object y = m_stack.Peek().Current;
            if (y is WaitForSeconds) return Time.time >= m_waitUntil - 1e-4f;
            if (y is Coroutine c) return c.m_done;
            if (y is WWW w) return w.isDone;
            if (y is AsyncOperation op) return op.isDone;
            return true;
        }

        internal void MoveNext(MonoBehaviour owner)
        {
            m_lastFrame = Time.frameCount;
            while (m_stack.Count > 0 && !m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_done = true; return; }
                if (!more) { m_stack.Pop(); if (m_stack.Count == 0) break; continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) m_waitUntil = Time.time + ws.m_seconds;
                if ((y is WWW || y is AsyncOperation) && Ready()) continue;
                return;
            }
            m_done = true;
        }
    }
}
