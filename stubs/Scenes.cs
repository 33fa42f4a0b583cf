// Stand-in for UnityEngine.SceneManagement. Scenes are not files here: the host registers, per scene
// name, what builds its objects, and a load runs that builder (as Unity reads a scene) at the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal SceneManagement.LoadSceneMode mode;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1f : 0.9f;
    }

    public static class Resources
    {
        /// <summary>
        /// Nothing is unloaded here and the operation is done at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;

        public GameObject[] GetRootGameObjects()
        {
            var d = data;
            return Engine.gameObjects.Where(g => g.transform.parent == null && g.sceneData == d).ToArray();
        }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host call: what builds the objects of a scene when it loads.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        internal static void Reset()
        {
            builders.Clear();
            pending.Clear();
            sceneLoaded = null;
        }

        public static int sceneCount => Engine.scenes.Count;
        public static Scene GetSceneAt(int index) => new Scene(Engine.scenes[index]);
        public static Scene GetActiveScene() => new Scene(Engine.activeScene);
        public static Scene GetSceneByName(string name) => new Scene(Engine.scenes.FirstOrDefault(s => s.name == name));

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || !Engine.scenes.Contains(scene.data)) return false;
            Engine.activeScene = scene.data;
            return true;
        }

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(name, mode);

        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation { sceneName = name, mode = mode };
            pending.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));

        /// <summary>The scene leaves the list at once; its objects die after this frame's scripts, as Unity unloads.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            Unload(scene, Engine.destroyQueue.Add);
            return new AsyncOperation { isDone = true };
        }

        static void Unload(Scene scene, Action<Object> destroy)
        {
            var data = scene.data;
            if (data == null || !Engine.scenes.Remove(data)) return;
            data.loaded = false;
            foreach (var root in scene.GetRootGameObjects()) destroy(root);
            if (Engine.activeScene == data) Engine.activeScene = Engine.scenes.FirstOrDefault();
        }

        /// <summary>
        /// Any object's root is moved here, unlike Unity, which accepts only root objects and
        /// reports an error otherwise.
        /// </summary>
        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.transform.root.gameObject.sceneData = scene.data;

        internal static void ProcessLoads()
        {
            while (pending.Count > 0 && pending[0].allowSceneActivation)
            {
                var op = pending[0];
                pending.RemoveAt(0);
                if (op.mode == LoadSceneMode.Single)
                    foreach (var s in Engine.scenes.ToList()) Unload(new Scene(s), Engine.DestroyNow);
                var data = new Engine.SceneData { name = op.sceneName };
                Engine.scenes.Add(data);
                if (Engine.activeScene == null) Engine.activeScene = data;
                Engine.buildingScene = data;
                Engine.deferring++;
                try
                {
                    // A scene name with no registered builder still loads here as an empty scene,
                    // unlike Unity, which reports an error and loads nothing.
                    if (builders.TryGetValue(op.sceneName, out var build)) build();
                }
                catch (Exception ex) { Debug.LogException(ex); }
                finally
                {
                    Engine.deferring--;
                    Engine.buildingScene = null;
                }
                foreach (var root in new Scene(data).GetRootGameObjects()) Engine.ActivateTree(root);
                op.isDone = true;
                sceneLoaded?.Invoke(new Scene(data), op.mode);
            }
        }
    }
}

