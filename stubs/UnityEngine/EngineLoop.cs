// Stand-in for the Unity player loop: frames, script messages, coroutines, destroys, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MonoBehaviour> pendingAwake;
        static int pendingScene = -1, sceneHandles;
        internal static Scene activeScene;
        internal static readonly Scene dontDestroyScene = new Scene(-1, -1, "DontDestroyOnLoad");
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrameAt = -1;

        /// <summary>Folder behind Application.persistentDataPath (kept across Reset).</summary>
        public static string DataPath = "save";
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);
        internal static int SceneIndex(string name) { foreach (var kv in scenes) if (kv.Value.name == name) return kv.Key; return -1; }
        internal static void RequestScene(int index)
        {
            if (!scenes.ContainsKey(index)) { Debug.LogError($"Scene with build index {index} couldn't be loaded"); return; }
            pendingScene = index;
        }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            objects.Clear(); prefabs.Clear(); behaviours.Clear(); coroutines.Clear(); pendingDestroy.Clear(); scenes.Clear();
            pendingScene = -1; activeScene = default; pendingAwake = null; lastFrameAt = -1;
            QuitRequested = false;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); SceneManager.Reset(); Debug.Reset(); Application.targetFrameRate = -1;
        }

        public static void RunFrame()
        {
            // A targetFrameRate of 60 or more, or none set, gives 60 frames per second here, so
            // the loop never runs faster than 60.
            int fps = Application.targetFrameRate > 0 && Application.targetFrameRate < 60 ? Application.targetFrameRate : 60;
            double now = clock.Elapsed.TotalSeconds;
            if (lastFrameAt >= 0 && now - lastFrameAt < 1.0 / fps) { Thread.Sleep(TimeSpan.FromSeconds(1.0 / fps - (now - lastFrameAt))); now = clock.Elapsed.TotalSeconds; }
            Time.Advance(lastFrameAt < 0 ? 0f : (float)(now - lastFrameAt));
            lastFrameAt = now;
            Input.BeginFrame();

            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                    if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = any = true;
                        if (Send(mb, "Start") is IEnumerator e) StartCoroutine(mb, e, null);
                    }
            }
            foreach (var mb in behaviours.ToArray()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.stopped || c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.stopped = true; coroutines.Remove(c); continue; }
                if (c.lastFrame != Time.frameCount && c.Ready()) c.Step();
                if (c.done) coroutines.Remove(c);
            }
            foreach (var mb in behaviours.ToArray()) if (mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");

            foreach (var d in pendingDestroy.ToArray())
                if (d.at <= Time.time) { pendingDestroy.Remove(d); DestroyNow(d.obj); }
            if (pendingScene >= 0) SwapScene();
            Input.EndFrame();
        }

        /// <summary>Delivers OnApplicationPause(paused) to every live script that declares it.</summary>
        public static void SetPause(bool paused) { Broadcast("OnApplicationPause", paused); if (paused) lastFrameAt = -1; }
        /// <summary>Delivers OnApplicationFocus(focused) to every live script that declares it.</summary>
        public static void SetFocus(bool focused) => Broadcast("OnApplicationFocus", focused);
        /// <summary>The back key: Input.GetKeyDown(KeyCode.Escape) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key);

        static void Broadcast(string message, bool value)
        {
            foreach (var mb in behaviours.ToArray()) if (mb.awoken && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, message, value);
        }

        static void SwapScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            var old = activeScene;
            foreach (var go in objects.ToArray()) if (go.scene.handle == old.handle && go.scene.handle != 0) DestroyNow(go);
            if (old.IsValid()) Guard(() => SceneManager.RaiseUnloaded(old));
            activeScene = new Scene(++sceneHandles, index, scenes[index].name);
            pendingAwake = new List<MonoBehaviour>();
            Guard(scenes[index].build);
            var awake = pendingAwake;
            pendingAwake = null;
            foreach (var mb in awake) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Awaken(mb);
            var loaded = activeScene;
            Guard(() => SceneManager.RaiseLoaded(old, loaded));
        }

        static void Guard(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (pendingAwake != null) pendingAwake.Add(mb);
            else if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && !mb.destroyed) { mb.onEnableCalled = true; Send(mb, "OnEnable"); }
        }

        internal static void ActiveChanged(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && (pendingAwake == null || !pendingAwake.Contains(mb)))
                {
                    if (go.activeInHierarchy && !mb.awoken) Awaken(mb);
                    else EnabledChanged(mb);
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken) return;
            bool on = mb.isActiveAndEnabled;
            if (on == mb.onEnableCalled) return;
            mb.onEnableCalled = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroy.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Transform t) obj = t.gameObject;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                for (int i = go.components.Count - 1; i > 0; i--) DestroyComponent(go.components[i]);
                go.transform.SetParent(null);
                go.transform.destroyed = go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.onEnableCalled) { mb.onEnableCalled = false; Send(mb, "OnDisable"); }
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
                foreach (var co in coroutines) if (co.owner == mb) co.stopped = true;
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static GameObject Prefab(string file, string name)
        {
            if (prefabs.TryGetValue(file, out var go)) return go;
            go = prefabs[file] = new GameObject(name, false) { scene = default };
            foreach (var line in System.IO.File.ReadAllLines(file))
            {
                Type type = null;
                foreach (var asm in System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(typeof(EngineLoop).Assembly).Assemblies) type ??= asm.GetType(line.Trim());
                if (type == null) { if (line.Trim().Length > 0) Debug.LogError($"Prefab {name}: no class {line.Trim()}"); continue; }
                var c = (Component)Activator.CreateInstance(type, true);
                c.gameObject = go;
                go.components.Add(c);
            }
            return go;
        }

        internal static Object Clone(Object original)
        {
            if (original is Component c) return CloneObject(c.gameObject, null).components[c.gameObject.components.IndexOf(c)];
            if (original is GameObject g) return CloneObject(g, null);
            var o = original.CloneRaw();
            o.name = original.name + "(Clone)";
            return o;
        }

        static GameObject CloneObject(GameObject g, Transform parent)
        {
            var n = new GameObject(parent == null ? g.name + "(Clone)" : g.name);
            n.activeSelf = g.activeSelf;
            n.tag = g.tag;
            n.transform.position = g.transform.position;
            n.transform.localScale = g.transform.localScale;
            n.transform.SetParent(parent);
            bool outer = pendingAwake == null;
            if (outer) pendingAwake = new List<MonoBehaviour>();
            foreach (var src in g.components.GetRange(1, g.components.Count - 1))
            {
                var k = (Component)src.CloneRaw();
                k.gameObject = n;
                n.components.Add(k);
                if (k is MonoBehaviour mb) { mb.awoken = mb.started = mb.onEnableCalled = false; Added(mb); }
            }
            foreach (var child in g.transform.children) CloneObject(child.gameObject, n.transform);
            if (outer)
            {
                var awake = pendingAwake;
                pendingAwake = null;
                foreach (var mb in awake) if (!mb.destroyed && mb.gameObject.activeInHierarchy) Awaken(mb);
            }
            return n;
        }

        internal static MethodInfo FindMessage(Type type, string name, Type[] args)
        {
            var key = (type, name, args.Length);
            if (messages.TryGetValue(key, out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
            return messages[key] = m;
        }

        static object Send(MonoBehaviour mb, string message, params object[] args)
        {
            var m = FindMessage(mb.GetType(), message, args.Length == 0 ? Type.EmptyTypes : new[] { typeof(bool) });
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, methodName = methodName };
            c.stack.Add(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Starts true, so an operation here counts as finished at once, with progress 1.
        /// </summary>
        public bool isDone { get; internal set; } = true;
        public float progress => isDone ? 1f : 0f;
        /// <summary>
        /// Nothing here reads this flag, whereas in Unity false holds a scene load back with
        /// progress stopping at 0.9.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly List<IEnumerator> stack = new List<IEnumerator>();
        internal bool stopped, done;
        internal int lastFrame = -1;
        object wait;
        float resumeAt;

        internal bool Ready() => wait switch
        {
            WaitForSeconds _ => Time.time >= resumeAt,
            Coroutine c => c.done || c.stopped,
            AsyncOperation op => op.isDone,
            CustomYieldInstruction y => !y.keepWaiting,
            _ => true
        };

        internal void Step()
        {
            lastFrame = Time.frameCount;
            wait = null;
            while (!stopped)
            {
                var top = stack[^1];
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!moved)
                {
                    stack.RemoveAt(stack.Count - 1);
                    if (stack.Count == 0) break;
                    continue;
                }
                if (top.Current is IEnumerator inner && !(top.Current is CustomYieldInstruction)) { stack.Add(inner); continue; }
                wait = top.Current;
                if (wait is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)EngineLoop.clock.Elapsed.TotalSeconds;

        internal static void Advance(float real)
        {
            unscaledDeltaTime = Math.Min(real, 1f / 3f);
            deltaTime = unscaledDeltaTime * timeScale;
            unscaledTime += unscaledDeltaTime;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
    }
}
