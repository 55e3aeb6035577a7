// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are builders registered by the host, loaded and unloaded over frames.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    /// <summary>
    /// Registry maps a scene path, as the game passes it, to what builds that scene's root objects; the host fills it.
    /// Operations run one after another at the start of frames (StandIn.BeforeUpdate): a load reaches progress 0.9,
    /// waits while allowSceneActivation is false, then (Single: after destroying every root object that is neither
    /// DontDestroyOnLoad nor a loaded prefab) runs the builder; the root objects made meanwhile belong to that scene.
    /// Root objects made later belong to the active scene (the last one loaded Single, else the first one loaded).
    /// </summary>
    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> Registry = new Dictionary<string, Action>(StringComparer.Ordinal);

        private sealed class LoadedScene
        {
            public string Path;
            public int Id;
        }

        private sealed class Pending
        {
            public string Path;
            public bool Unload;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
        }

        private static readonly List<LoadedScene> s_scenes = new List<LoadedScene>();
        private static readonly List<string> s_paths = new List<string>();
        private static readonly Queue<Pending> s_queue = new Queue<Pending>();
        private static LoadedScene s_active;
        private static int s_lastId;

        static SceneManager()
        {
            StandIn.BeforeUpdate += Advance;
            StandIn.OnReset += Clear;
        }

        /// <summary>The paths of the loaded scenes, in load order.</summary>
        public static ReadOnlyCollection<string> LoadedScenes { get; } = new ReadOnlyCollection<string>(s_paths);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (sceneName == null || !Registry.ContainsKey(sceneName))
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in SceneManager.Registry");
            return Enqueue(new Pending { Path = sceneName, Mode = mode });
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            if (Find(sceneName) == null)
                Debug.LogError("Scene '" + sceneName + "' can't be unloaded because it is not loaded");
            return Enqueue(new Pending { Path = sceneName, Unload = true });
        }

        private static AsyncOperation Enqueue(Pending p)
        {
            p.Operation = new AsyncOperation();
            s_queue.Enqueue(p);
            return p.Operation;
        }

        private static LoadedScene Find(string path)
        {
            foreach (var s in s_scenes) if (s.Path == path) return s;
            return null;
        }

        private static void Clear()
        {
            s_scenes.Clear();
            s_paths.Clear();
            s_queue.Clear();
            s_active = null;
            s_lastId = 0;
        }

        /// <summary>One step of the first queued operation.</summary>
        private static void Advance()
        {
            if (s_queue.Count == 0) return;
            var p = s_queue.Peek();
            var op = p.Operation;
            if (p.Unload)
            {
                s_queue.Dequeue();
                Unload(p.Path);
                op.Complete();
                return;
            }
            if (op.progress < 0.9f)
            {
                op.progress = Math.Min(0.9f, op.progress + 0.45f);
                return;
            }
            if (!op.allowSceneActivation) return;
            s_queue.Dequeue();
            Action build;
            if (p.Path != null && Registry.TryGetValue(p.Path, out build)) Activate(p.Path, p.Mode, build);
            op.Complete();
        }

        /// <summary>Root objects that are in a scene (not DontDestroyOnLoad, not prefab assets).</summary>
        private static List<GameObject> SceneRoots(Predicate<int> inScene)
        {
            var roots = new List<GameObject>();
            foreach (var go in StandIn.SceneGameObjects())
                if ((object)go.transform.parent == null && go.m_sceneId != StandIn.DontDestroyOnLoadSceneId && inScene(go.m_sceneId))
                    roots.Add(go);
            return roots;
        }

        private static void Activate(string path, LoadSceneMode mode, Action build)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in SceneRoots(id => true)) Object.DestroyImmediate(go);
                Time.ResetLevelTime();
                s_scenes.Clear();
                s_paths.Clear();
                s_active = null;
            }
            var scene = new LoadedScene { Path = path, Id = ++s_lastId };
            s_scenes.Add(scene);
            s_paths.Add(path);
            if (s_active == null) s_active = scene;
            StandIn.ActiveSceneId = scene.Id;
            try { build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { StandIn.ActiveSceneId = s_active.Id; }
        }

        private static void Unload(string path)
        {
            var scene = Find(path);
            if (scene == null) return;
            foreach (var go in SceneRoots(id => id == scene.Id)) Object.DestroyImmediate(go);
            s_scenes.Remove(scene);
            s_paths.Remove(path);
            if (s_active == scene)
            {
                s_active = s_scenes.Count > 0 ? s_scenes[0] : null;
                StandIn.ActiveSceneId = s_active != null ? s_active.Id : 0;
            }
        }
    }
}
