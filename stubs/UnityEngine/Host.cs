// Stand-in for the Unity engine's player loop, and the host's handle on it: scenes and prefabs
// registered by builders, frames of 1/30 s (Start, Update, coroutines, OnGUI, end-of-frame
// destroys and scene loads), injected input and a text dump of the active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>A component's part of the host's dump line, or null.</summary>
    internal interface IDumpable
    {
        string DumpInfo();
    }

    public static class Host
    {
        public const float FrameTime = 1f / 30;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        internal static AsyncOperation pendingAsync;

        /// <summary>Debug.Log lines and recorded calls (OpenURL, Vibrate, Quit), and exceptions the loop caught.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static string CurrentScene { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static int VibrateCount { get; internal set; }

        /// <summary>Heard before a scene's objects are destroyed for the next scene.</summary>
        public static event Action SceneUnloading;

        /// <summary>Heard each frame once the input is read, before Start and Update.</summary>
        public static event Action EarlyUpdate;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            var template = new GameObject(path.Split('/').Last());
            roots.Remove(template);
            template.factory = build;
            prefabs[path] = template;
        }

        internal static Object LoadPrefab(string path) => prefabs.TryGetValue(path, out var p) ? p : null;

        /// <summary>Starts over: no objects, input, log or time, persistent data in the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (var go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            Log.Clear();
            Errors.Clear();
            pendingScene = null;
            pendingAsync = null;
            CurrentScene = null;
            QuitRequested = false;
            VibrateCount = 0;
            Time.time = 0;
            Time.frameCount = 0;
            Input.Reset();
            Screen.Reset();
            WebCamTexture.Reset();
            Application.persistentDataPath = persistentDataPath;
            Application.SetSystemLanguage(SystemLanguage.English);
            PlayerPrefs.Load();
        }

        internal static void CheckScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered by the host");
        }

        internal static void RequestScene(string name)
        {
            CheckScene(name);
            pendingScene = name;
        }

        /// <summary>Loads a scene now: the current scene's objects are destroyed and the builder makes the new ones.</summary>
        public static void LoadScene(string name)
        {
            CheckScene(name);
            SceneUnloading?.Invoke();
            foreach (var go in roots.ToList()) DestroyNow(go);
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            CurrentScene = name;
            scenes[name]();
        }

        public static void Frame()
        {
            Time.time += FrameTime;
            Time.frameCount++;
            Input.BeginFrame();
            Screen.Follow();
            EarlyUpdate?.Invoke();
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).phase == TouchPhase.Began) PointerDown(Input.GetTouch(i).position);
            // Only Start, Update, OnGUI and OnDestroy are ever called here; Awake, OnEnable,
            // OnDisable, LateUpdate and FixedUpdate never run, as they would in Unity.
            foreach (var mb in Behaviours())
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            StepCoroutines(false);
            // OnGUI runs once a frame here, whereas Unity may call it several times a frame, once
            // per GUI event.
            foreach (var mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled) Call(mb, "OnGUI");
            StepCoroutines(true);
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            if (QuitRequested) return;
            if (pendingScene != null) LoadScene(pendingScene);
            else if (pendingAsync != null)
            {
                AsyncOperation op = pendingAsync;
                // Progress jumps to 0.9 one frame after the request, and the scene loads on a
                // later frame once activation is allowed; in Unity, progress climbs as loading
                // goes on.
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation)
                {
                    pendingAsync = null;
                    LoadScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            Input.EndFrame();
        }

        /// <summary>The event system's part: a touch that begins goes to the topmost pointer-down handler under it.</summary>
        private static void PointerDown(Vector2 position)
        {
            // The handler must sit on the object whose own screen rect holds the touch, and the
            // last one in the walk wins; Unity's event system raycasts graphics instead and passes
            // the event up to the nearest ancestor with a handler.
            var target = Behaviours().OfType<EventSystems.IPointerDownHandler>()
                .LastOrDefault(h => ((MonoBehaviour)h).isActiveAndEnabled && ((MonoBehaviour)h).transform is RectTransform rt && rt.GetScreenRect().Contains(position));
            target?.OnPointerDown(new EventSystems.PointerEventData { position = position });
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in roots.ToList()) Collect(go.transform, list);
            return list;
        }

        private static void Collect(Transform t, List<MonoBehaviour> list)
        {
            if (!t.gameObject.activeSelf) return;
            list.AddRange(t.gameObject.components.OfType<MonoBehaviour>());
            foreach (var child in t.children.ToList()) Collect(child, list);
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            if (mb.destroyed) return;
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, null) is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>As in Unity, an exception in a script is logged and the loop goes on.</summary>
        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Log.Add("Exception: " + e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // A coroutine starts here even on an inactive object, whereas Unity refuses to start
            // one there and logs an error.
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.wait = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
            else if (c.wait is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested);
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.waitUntil - 1e-4f;
                case Coroutine child: return child.done;
                case AsyncOperation op: return op.isDone;
                default: return !endOfFrame && c.yieldFrame < Time.frameCount;
            }
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c, endOfFrame)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            // Destroying a Transform here takes down its whole GameObject, whereas Unity refuses
            // to destroy a Transform and logs an error.
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                // OnDestroy runs here even for objects that were never active, while Unity calls
                // it only on objects that were once active.
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnDestroy");
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component comp)
            {
                if (comp is MonoBehaviour mb) Call(mb, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        /// <summary>An object by its names from the scene's root, joined by '/'; null if none.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (var root in roots.Where(r => r.name == parts[0]).OrderByDescending(r => r.activeSelf))
            {
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>One line per active object: its path, then what its components show.</summary>
        public static List<string> Dump(string path = null)
        {
            var lines = new List<string>();
            if (path == null)
                foreach (var root in roots.ToList()) Walk(root.transform, null, lines);
            else
            {
                GameObject go = Find(path) ?? throw new ArgumentException("No object at " + path);
                int cut = path.LastIndexOf('/');
                Walk(go.transform, cut < 0 ? null : path.Substring(0, cut), lines);
            }
            return lines;
        }

        private static void Walk(Transform t, string parentPath, List<string> lines)
        {
            if (!t.gameObject.activeSelf) return;
            string path = parentPath == null ? t.name : parentPath + "/" + t.name;
            var parts = t.gameObject.components.OfType<IDumpable>().Select(d => d.DumpInfo()).Where(s => s != null);
            lines.Add(string.Join("  ", new[] { path }.Concat(parts)));
            foreach (var child in t.children.ToList()) Walk(child, path, lines);
        }

        internal static string Quote(string s) => s == null ? "null" : "\"" + s.Replace("\r", "").Replace("\n", "\\n") + "\"";
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float waitUntil;
        internal int yieldFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at one frame's step here, whereas Unity measures the real time
        /// between frames.
        /// </summary>
        public static float deltaTime => Host.FrameTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
