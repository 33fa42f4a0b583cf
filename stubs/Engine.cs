// Stand-in for the Unity player loop: MonoBehaviour messages by reflection, coroutines and their yield
// instructions, Time, Debug, and the host calls that drive it (Step, Run, Reset, Prefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps every live object, component, asset and coroutine in static lists that Step walks once
    /// per frame, in this order: queued destroys, scene loads, Start for unstarted behaviours,
    /// fixed steps, Update, engine hooks, coroutine resumes, then delayed destroys. Instantiate
    /// clones a hierarchy with MemberwiseClone and then rewrites references so they point into the
    /// copy. Reset empties all of this shared state between host runs.
    /// </summary>
    public static class Engine
    {
        internal class SceneData
        {
            public string name;
            public bool loaded = true;
        }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData activeScene;
        internal static SceneData buildingScene;
        internal static int deferring;
        internal static int buildingPrefab;
        private static float fixedAccumulator;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Exceptions thrown by scripts; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab++;
            try { return build(); }
            finally { buildingPrefab--; }
        }

        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += frame) Step(frame);
        }

        public static void Step(float frame = 1f / 60f)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = frame;
            Time.unscaledTime += frame;
            Time.deltaTime = frame * Time.timeScale;
            Time.time += Time.deltaTime;
            FlushDestroys();
            SceneManagement.SceneManager.ProcessLoads();
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started).ToList())
            {
                if (!b.isActiveAndEnabled || b.started) continue;
                b.started = true;
                Send(b, "Start");
            }
            fixedAccumulator += Time.deltaTime;
            // The number of fixed steps in one frame has no limit here, so Step(1f) runs 50 fixed
            // steps at the default 0.02. Unity limits this catch-up through Time.maximumDeltaTime.
            while (Time.fixedDeltaTime > 0 && fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Resume(c => c.wait is WaitForFixedUpdate);
                Physics.FixedStep(Time.fixedDeltaTime);
            }
            foreach (var b in Live<MonoBehaviour>().Where(b => b.started).ToList())
                if (b.isActiveAndEnabled) Send(b, "Update");
            foreach (var c in Live<Component>().OfType<IEngineUpdate>().ToList()) c.EngineUpdate();
            Resume(c => !(c.wait is WaitForFixedUpdate) && !(c.wait is WaitForEndOfFrame) && Ready(c));
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var d in delayedDestroys.Where(d => Time.time >= d.at).ToList())
            {
                delayedDestroys.Remove(d);
                destroyQueue.Add(d.obj);
            }
            FlushDestroys();
            Input.EndFrame();
        }

        public static void Reset()
        {
            foreach (var go in gameObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            foreach (var so in assets.ToList()) Send(so, "OnDisable");
            gameObjects.Clear();
            components.Clear();
            assets.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            scenes.Clear();
            activeScene = null;
            buildingScene = null;
            deferring = 0;
            fixedAccumulator = 0;
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            AudioListener.pause = false;
            SceneManagement.SceneManager.Reset();
            Debug.Messages.Clear();
            Application.Reset();
        }

        internal interface IEngineUpdate
        {
            void EngineUpdate();
        }

        internal static IEnumerable<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => !c.destroyed);

        internal static IEnumerable<GameObject> ActiveObjects() => gameObjects.Where(g => g.activeInHierarchy);
        internal static IEnumerable<Component> ActiveComponents() => components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy);

        internal static SceneData SceneForNewObject()
        {
            if (buildingScene != null) return buildingScene;
            if (activeScene == null)
            {
                activeScene = new SceneData { name = "Untitled" };
                scenes.Add(activeScene);
            }
            return activeScene;
        }

        internal static void Register(Component c)
        {
            if (!c.isPrefab) components.Add(c);
        }

        internal static void Activate(Component c)
        {
            if (c is Behaviour b)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    if (b is MonoBehaviour) Send(b, "Awake");
                }
                if (b.isActiveAndEnabled) b.OnEngineEnable();
            }
            else c.OnEngineEnable();
        }

        internal static void Propagate(GameObject go, bool active)
        {
            foreach (var c in go.components.ToList())
            {
                if (c.destroyed) continue;
                if (active) Activate(c);
                else
                {
                    if (c is Behaviour b && b.awoken && b.enabled) b.OnEngineDisable();
                    if (c is MonoBehaviour m) StopCoroutines(m);
                }
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Propagate(child.gameObject, active);
        }

        internal static void ActivateTree(GameObject root)
        {
            if (root.activeInHierarchy) Propagate(root, true);
        }

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Send(Object c, string message, params object[] args)
        {
            var m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, args);
                if (result is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (b.isActiveAndEnabled) Send(b, message, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            // On an inactive object the coroutine is returned but never scheduled, and nothing is
            // logged. Unity reports an error instead of starting it.
            if (!owner.gameObject.activeInHierarchy) return c;
            coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == owner)) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            if (c.yieldFrame >= Time.frameCount) return false;
            switch (c.wait)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= c.resumeAt - 1e-5f;
                case WaitForSecondsRealtime w: return Time.unscaledTime >= c.resumeAt - 1e-5f;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !ready(c)) continue;
                c.Advance();
            }
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
        }

        internal static T Instantiate<T>(T original, Transform parent, (Vector3, Quaternion)? at) where T : Object
        {
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Only GameObjects and Components can be instantiated");
            var map = new Dictionary<object, object>();
            deferring++;
            GameObject copy;
            try
            {
                copy = Clone(source, map);
                foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
                foreach (var c in map.Values.OfType<Component>()) c.OnCloned();
                copy.transform.SetParent(parent, false);
                if (at.HasValue)
                {
                    copy.transform.position = at.Value.Item1;
                    copy.transform.rotation = at.Value.Item2;
                }
            }
            finally { deferring--; }
            copy.name = source.name + "(Clone)";
            if (!copy.isPrefab && deferring == 0) ActivateTree(copy);
            return original is Component ? (T)map[original] : copy as T;
        }

        static GameObject Clone(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag;
            go.SetActive(src.activeSelf);
            go.transform.CopyLocal(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and the copy is shallow apart from the arrays, generic lists and dictionaries
                // that Remap later copies. Unity's Instantiate copies only serialized fields.
                var cc = (Component)clone.Invoke(c, null);
                cc.isPrefab = go.isPrefab;
                cc.gameObject = go;
                go.components.Add(cc);
                Register(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children.ToList())
                Clone(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive) continue;
                    var v = f.GetValue(c);
                    var n = RemapValue(v, map);
                    if (!ReferenceEquals(v, n)) f.SetValue(c, n);
                }
        }

        static object RemapValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string) return v;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(RemapValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (v is IDictionary dict && v.GetType().IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = RemapValue(e.Value, map);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && !(v is Object))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(RemapValue(item, map));
                return copy;
            }
            return v;
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Propagate(go, false);
                Kill(go);
                go.transform.Detach();
            }
            else if (o is Component c)
            {
                if (c is Transform) DestroyNow(c.gameObject);
                else DestroyComponent(c, true);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) Kill(child.gameObject);
            foreach (var c in go.components.ToList()) DestroyComponent(c, false);
            go.destroyed = true;
            gameObjects.Remove(go);
        }

        static void DestroyComponent(Component c, bool disable)
        {
            if (c.destroyed) return;
            if (disable && c is Behaviour b && b.awoken && b.isActiveAndEnabled) b.OnEngineDisable();
            if (c is MonoBehaviour m)
            {
                StopCoroutines(m);
                if (m.awoken) Send(m, "OnDestroy");
            }
            c.destroyed = true;
            components.Remove(c);
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float unscaledDeltaTime;
        public static float unscaledTime;
        public static int frameCount;

        internal static void Reset()
        {
            deltaTime = time = unscaledDeltaTime = unscaledTime = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;

        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds s) resumeAt = Time.time + s.seconds;
                if (y is WaitForSecondsRealtime r) resumeAt = Time.unscaledTime + r.seconds;
                return;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public static class Debug
    {
        /// <summary>Where log lines go besides Messages; the host may point it at the console.</summary>
        public static System.IO.TextWriter Output;
        public static readonly List<string> Messages = new List<string>();

        public static void Log(object message)
        {
            Messages.Add(message?.ToString());
            Output?.WriteLine(message);
        }

        /// <summary>
        /// Warnings and errors are stored exactly like plain log lines, with no severity attached.
        /// Unity tags each entry with its log type.
        /// </summary>
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);

        public static void LogException(Exception ex)
        {
            Engine.Errors.Add(ex);
            Log(ex.ToString());
        }

        /// <summary>
        /// The body is empty, so nothing is drawn. Unity draws a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
