// Stand-in for the Unity engine (UnityEngine): the frame loop, life cycle, coroutines, Invoke, Instantiate/Destroy, Time, Input, Debug, Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<AudioSource> audioSources = new List<AudioSource>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<GameObject> pendingActivation = new List<GameObject>();
        internal static int building; // > 0 while a scene builder runs: Awake/OnEnable wait until it returns
        static int quiet;              // > 0 while Instantiate copies: no callbacks at all

        public static bool CreatingAssets { get; set; }

        /// <summary>
        /// FixedUpdate is not among the messages sent, so a behaviour's FixedUpdate never runs.
        /// Unity calls it on a fixed timestep.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.Advance(deltaTime);
            SceneManager.LoadPending();
            Input.BeginFrame();
            foreach (var mb in behaviours.ToArray())
                if (!mb.engDestroyed && mb.engEnabled && !mb.engStarted) { mb.engStarted = true; Send(mb, Msg.Start); }
            foreach (var mb in behaviours.ToArray())
                if (!mb.engDestroyed && mb.engEnabled && mb.engStarted) Send(mb, Msg.Update);
            RunInvokes();
            RunCoroutines();
            foreach (var mb in behaviours.ToArray())
                if (!mb.engDestroyed && mb.engEnabled && mb.engStarted) Send(mb, Msg.LateUpdate);
            foreach (var a in audioSources.ToArray()) if (!a.engDestroyed) a.Tick(Time.unscaledDeltaTime);
            Physics.Step();
            EndOfFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Frame();
        }

        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.engDestroyed && go.transform.parent == null) Destroy(go, true);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); audioSources.Clear(); cameras.Clear();
            invokes.Clear(); coroutines.Clear(); pendingDestroy.Clear(); pendingActivation.Clear();
            building = quiet = 0;
            CreatingAssets = false;
            Time.Reset(); Input.Reset(); SceneManager.Reset(); PlayerPrefs.ClearCache(); Physics.Reset();
            FyberPlugin.FyberCallback.Reset();
        }

        /// <summary>Called by the host when the application quits.</summary>
        public static void Quit() { foreach (var mb in behaviours.Where(b => !b.engDestroyed && b.engAwake).ToArray()) Send(mb, Msg.OnApplicationQuit); }

        // ---- messages (found by reflection, private ones included) ----
        internal enum Msg { Awake, Start, Update, LateUpdate, OnEnable, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerExit, OnApplicationQuit, OnBecameVisible, OnBecameInvisible }
        static readonly Dictionary<Type, MethodInfo[]> msgCache = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type t, string name)
        {
            if (methodCache.TryGetValue((t, name), out var m)) return m;
            for (var b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methodCache[(t, name)] = m;
        }

        internal static void Send(MonoBehaviour mb, Msg msg, object arg = null)
        {
            if (!msgCache.TryGetValue(mb.GetType(), out var ms))
                msgCache[mb.GetType()] = ms = Enum.GetNames(typeof(Msg)).Select(n => FindMethod(mb.GetType(), n)).ToArray();
            if (ms[(int)msg] != null) Call(mb, ms[(int)msg], arg);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object arg = null)
        {
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                // Any message whose method returns an IEnumerator is run as a coroutine, Awake and
                // Update included. Unity does this only for Start and a few other messages.
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        // ---- life cycle ----
        internal static void Attach(GameObject go, Component c, bool callbacks)
        {
            c.engGo = go;
            go.components.Add(c);
            if (go.isAsset) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
            if (c is AudioSource a) audioSources.Add(a);
            if (c is Camera cam) cameras.Add(cam);
            if (callbacks && c is MonoBehaviour && go.activeInHierarchy) Activate(go);
        }

        static void Activate(GameObject go)
        {
            if (go.isAsset || go.engDestroyed || quiet > 0) return;
            if (building > 0) { pendingActivation.Add(go); return; }
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.engDestroyed) continue;
                if (!go.activeInHierarchy) return;
                if (!mb.engAwake) { mb.engAwake = true; Send(mb, Msg.Awake); }
                if (mb.enabled && !mb.engEnabled && !mb.engDestroyed && go.activeInHierarchy) { mb.engEnabled = true; Send(mb, Msg.OnEnable); }
            }
            Seen(go, true);
            foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject.activeSelf) Activate(ch.gameObject);
        }

        // A renderer counts as seen while its object is active and a camera renders: OnBecameVisible
        // when that starts, OnBecameInvisible when the object stops being active.
        static void Seen(GameObject go, bool seen)
        {
            var r = go.GetComponent<Renderer>();
            // Neither position nor camera view is checked: an active renderer counts as visible as
            // soon as Camera.main exists. Unity sends OnBecameVisible and OnBecameInvisible as the
            // renderer enters and leaves a camera's view.
            if (r == null || r.engSeen == seen || seen && (Camera.main == null || !go.activeInHierarchy)) return;
            r.engSeen = seen;
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.engDestroyed) Send(mb, seen ? Msg.OnBecameVisible : Msg.OnBecameInvisible);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(r => r.owner == mb);
                if (mb.engEnabled) { mb.engEnabled = false; Send(mb, Msg.OnDisable); }
            }
            Seen(go, false);
            foreach (var ch in go.transform.children.ToArray()) if (ch.gameObject.activeSelf) Deactivate(ch.gameObject);
        }

        internal static void ActivateScene()
        {
            var list = pendingActivation.ToArray();
            pendingActivation.Clear();
            foreach (var go in list) if (!go.engDestroyed && go.activeInHierarchy) Activate(go);
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (go.isAsset || go.activeInHierarchy == before) return;
            if (before) Deactivate(go); else Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.engGo == null || mb.engGo.isAsset || !mb.engAwake || !mb.engGo.activeInHierarchy || quiet > 0) return;
            if (mb.enabled && !mb.engEnabled) { mb.engEnabled = true; Send(mb, Msg.OnEnable); }
            else if (!mb.enabled && mb.engEnabled) { mb.engEnabled = false; Send(mb, Msg.OnDisable); }
        }

        // ---- Destroy ----
        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj == null) return;
            if (!immediate) { if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj); return; }
            if (obj is GameObject go)
            {
                if (!go.isAsset && go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform.Detach();
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(r => r.owner == mb);
                    if (mb.engEnabled) { mb.engEnabled = false; Send(mb, Msg.OnDisable); }
                    if (mb.engAwake) Send(mb, Msg.OnDestroy);
                    invokes.RemoveAll(i => i.target == mb);
                }
                c.engDestroyed = true;
                c.engGo.components.Remove(c);
            }
            else obj.engDestroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.engAwake && !mb.engDestroyed) Send(mb, Msg.OnDestroy);
            foreach (var ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
            foreach (var c in go.components)
            {
                c.engDestroyed = true;
                if (c is MonoBehaviour mb) { invokes.RemoveAll(i => i.target == mb); StopCoroutines(r => r.owner == mb); }
            }
            go.engDestroyed = true;
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Destroy(o, true);
            }
            objects.RemoveAll(o => o.engDestroyed);
            behaviours.RemoveAll(o => o.engDestroyed);
            colliders.RemoveAll(o => o.engDestroyed);
            audioSources.RemoveAll(o => o.engDestroyed);
            cameras.RemoveAll(o => o.engDestroyed);
        }

        // ---- Invoke ----
        internal class InvokeEntry { public MonoBehaviour target; public string method; public float at, repeat; public int frame; }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
            invokes.Add(new InvokeEntry { target = mb, method = method, at = Time.time + time, repeat = repeat, frame = Time.frameCount });

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (!invokes.Contains(e) || e.frame >= Time.frameCount || Time.time < e.at) continue;
                if (e.repeat > 0) { e.at += e.repeat; e.frame = Time.frameCount; } else invokes.Remove(e);
                Call(e.target, FindMethod(e.target.GetType(), e.method));
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, root = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!more) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = y is WaitForSeconds w ? Time.time + w.seconds : y;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.engDestroyed || c.frame >= Time.frameCount) continue;
                bool ready = c.wait is float t ? Time.time >= t : c.wait is Coroutine other ? other.done : true;
                if (ready) Step(c);
            }
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var c in coroutines) if (which(c)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate: a copy of the object with its children and components ----
        internal static T Clone<T>(T original, Transform parent, bool stays, Vector3? pos, Quaternion? rot) where T : Object
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var src = original as GameObject ?? ((Component)(Object)original).gameObject;
            quiet++;
            GameObject root;
            try
            {
                root = CopyTree(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);
                root.name = src.name + "(Clone)";
                root.transform.position = pos ?? src.transform.position;
                root.transform.rotation = rot ?? src.transform.rotation;
                if (parent != null) root.transform.SetParent(parent, stays);
                if (pos != null && parent != null) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            }
            finally { quiet--; }
            if (root.activeInHierarchy) Activate(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map)
        {
            var d = new GameObject(s.name) { tag = s.tag, layer = s.layer, hideFlags = s.hideFlags };
            d.active = s.active;
            map[s] = d;
            map[s.transform] = d.transform;
            d.transform.localPosition = s.transform.localPosition;
            d.transform.localRotation = s.transform.localRotation;
            d.transform.localScale = s.transform.localScale;
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var n = (Component)New(c.GetType());
                Attach(d, n, false);
                map[c] = n;
            }
            foreach (var ch in s.transform.children) CopyTree(ch.gameObject, map).transform.SetParent(d.transform, false);
            return d;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType(), true)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var na = (Array)a.Clone();
                    var et = a.GetType().GetElementType();
                    if (a.Rank == 1 && !et.IsValueType && et != typeof(string))
                        for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is Delegate) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) l.Add(CopyValue(e, map));
                return l;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(object).Assembly) return v;
            var n = New(t);
            CopyFields(v, n, map);
            return n;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static readonly Dictionary<(Type, bool), List<FieldInfo>> fieldCache = new Dictionary<(Type, bool), List<FieldInfo>>();

        /// <summary>The fields Unity would serialize (public or [SerializeField], of a serializable type), in
        /// declaration order, base class first. For copies, a stand-in's own classes keep all their state.</summary>
        internal static List<FieldInfo> Fields(Type t, bool copy)
        {
            if (fieldCache.TryGetValue((t, copy), out var list)) return list;
            list = new List<FieldInfo>();
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(Object) && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
            foreach (var b in chain)
            {
                bool stub = b.Assembly == typeof(Object).Assembly;
                if (stub && !copy && b.Namespace == "UnityEngine" && typeof(Object).IsAssignableFrom(b)) continue;
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (stub && copy) { list.Add(f); continue; }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && Serializable(f.FieldType)) list.Add(f);
                }
            }
            return fieldCache[(t, copy)] = list;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // A list or array whose elements are themselves lists or arrays passes here. Unity
            // does not serialize nested collections.
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            // Any struct counts as serializable here, with or without [Serializable]. Unity
            // serializes a custom struct only when it carries that attribute.
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        static double t; // summed in double so that 60 frames make one second without drift
        public static float time => (float)t;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // A large dt passes through unchanged. Unity caps deltaTime at Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            t += (double)dt * timeScale;
        }
        internal static void Reset() { t = deltaTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode
    {
        Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276
    }

    public static class Input
    {
        static HashSet<KeyCode> next = new HashSet<KeyCode>(), now = new HashSet<KeyCode>();
        /// <summary>Stand-in only: the key is down (GetKeyDown and GetKey true) during the next Frame.</summary>
        public static void Press(KeyCode key) => next.Add(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key);
        /// <summary>
        /// A pressed key is never held across frames, so GetKey is true for one frame only. Unity
        /// keeps GetKey true for as long as the key stays down.
        /// </summary>
        public static bool GetKey(KeyCode key) => now.Contains(key);
        internal static void BeginFrame() { now = next; next = new HashSet<KeyCode>(); }
        internal static void Reset() { now.Clear(); next.Clear(); }
    }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(Str(message), "", LogType.Log);
        public static void LogWarning(object message) => Application.Log(Str(message), "", LogType.Warning);
        public static void LogError(object message) => Application.Log(Str(message), "", LogType.Error);
        public static void LogException(Exception exception) => Application.Log($"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? "", LogType.Exception);
        static string Str(object m) => m == null ? "Null" : m.ToString();
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        /// <summary>Set by the host.</summary>
        public static string persistentDataPath { get; set; }
        /// <summary>
        /// Only prints the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url) => Console.Out.WriteLine("[Application.OpenURL] " + url);

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.Out.WriteLine(prefix + condition);
            if (type == LogType.Exception && stackTrace != "") Console.Out.WriteLine(stackTrace);
            try { logMessageReceived?.Invoke(condition, stackTrace, type); }
            catch (Exception e) { Console.Out.WriteLine("[Exception] in logMessageReceived: " + e.Message); }
        }
    }
}
