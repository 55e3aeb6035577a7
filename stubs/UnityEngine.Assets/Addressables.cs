// Stand-in for UnityEngine.AddressableAssets / UnityEngine.ResourceManagement (Addressables 0.x): loads by key from the assets folder, one frame later.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.ResourceManagement;

namespace UnityEngine.ResourceManagement
{
    /// <summary>An operation that finishes later; enumerating it waits (MoveNext is true until it is done).</summary>
    public interface IAsyncOperation<T> : IEnumerator
    {
        bool IsDone { get; }
        float PercentComplete { get; }
        T Result { get; }
        /// <summary>Raised once on completion; a handler added after completion is called at once.</summary>
        event Action<IAsyncOperation<T>> Completed;
    }

    /// <summary>Where an asset bundle lives.</summary>
    public interface IResourceLocation
    {
        string InternalId { get; }
    }

    internal sealed class ResourceLocation : IResourceLocation
    {
        public ResourceLocation(string internalId) { InternalId = internalId; }
        public string InternalId { get; }
        public override string ToString() => InternalId;
    }

    /// <summary>Runs its work at the start of the next frame (StandIn.BeforeUpdate), then completes.</summary>
    internal sealed class NextFrameOperation<T> : IAsyncOperation<T>
    {
        private readonly Func<T> m_work;
        private Action<IAsyncOperation<T>> m_completed;

        public NextFrameOperation(Func<T> work)
        {
            m_work = work;
            NextFrameQueue.Add(Finish);
        }

        public bool IsDone { get; private set; }
        public float PercentComplete { get; private set; }
        public T Result { get; private set; }

        public event Action<IAsyncOperation<T>> Completed
        {
            add
            {
                if (value == null) return;
                if (IsDone) { value(this); return; }
                m_completed += value;
            }
            remove { m_completed -= value; }
        }

        private void Finish()
        {
            try { Result = m_work(); }
            catch (Exception e) { Debug.LogException(e); }
            IsDone = true;
            PercentComplete = 1f;
            var handlers = m_completed;
            m_completed = null;
            if (handlers == null) return;
            foreach (Action<IAsyncOperation<T>> h in handlers.GetInvocationList())
            {
                try { h(this); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public object Current => null;
        public bool MoveNext() => !IsDone;
        public void Reset() { }
    }

    /// <summary>Work queued in one frame and run at the start of the next; forgotten on StandIn.Reset.</summary>
    internal static class NextFrameQueue
    {
        private static List<Action> s_pending = new List<Action>();

        static NextFrameQueue()
        {
            StandIn.BeforeUpdate += Run;
            StandIn.OnReset += () => s_pending.Clear();
        }

        public static void Add(Action work) { s_pending.Add(work); }

        private static void Run()
        {
            if (s_pending.Count == 0) return;
            var now = s_pending;
            s_pending = new List<Action>();
            foreach (var work in now) work();
        }
    }
}

namespace UnityEngine.AddressableAssets
{
    /// <summary>
    /// Keys are asset paths relative to Resources.Root and load by the same rules as Resources. Every label's content ships
    /// in that folder, so each label stands for one built-in bundle named as Addressables names a packed group,
    /// "&lt;label in lower case&gt;_assets_all_&lt;hash&gt;.bundle", which counts as cached while that file is in the folder:
    /// nothing is downloaded.
    /// </summary>
    public static class Addressables
    {
        /// <summary>Nothing to fetch before use, so initialisation is done at once.</summary>
        public static bool CheckInitializeIsDone() => true;

        public static IAsyncOperation<TObject> LoadAsset<TObject>(object key) where TObject : class
        {
            string path = key?.ToString();
            return new NextFrameOperation<TObject>(() =>
            {
                if (string.IsNullOrEmpty(path)) return null;
                var asset = Resources.Load(path, typeof(TObject)) as TObject;
                if (asset == null) Debug.LogWarning("Addressables: no asset for key \"" + path + "\"");
                return asset;
            });
        }

        /// <summary>
        /// The label's bundles made ready: they are already on disk, so it completes next frame with one entry per bundle
        /// and nothing downloaded. The callback, if any, is called on completion.
        /// </summary>
        public static IAsyncOperation<IList<object>> PreloadDependencies(object key, Action<IAsyncOperation<IList<object>>> callback)
        {
            var locations = BundleLocations(key);
            var op = new NextFrameOperation<IList<object>>(() => new List<object>(locations));
            if (callback != null) op.Completed += callback;
            return op;
        }

        /// <summary>The locations of the label's bundles, at once (null for no key), so callers can check the cache for each.</summary>
        public static IList<IResourceLocation> PreloadDependenciesCount_2(object key, Action<IList<IResourceLocation>> callback)
        {
            var locations = key == null ? null : BundleLocations(key);
            callback?.Invoke(locations);
            return locations;
        }

        private static List<IResourceLocation> BundleLocations(object key)
        {
            var list = new List<IResourceLocation>();
            if (key == null) return list;
            string file = BundleName(key.ToString()) + "_" + BundleVersion(key.ToString()) + ".bundle";
            list.Add(new ResourceLocation(Path.Combine(Resources.Root, file)));
            return list;
        }

        private static string BundleName(string label) => label.ToLowerInvariant() + "_assets_all";
        private static Hash128 BundleVersion(string label) => Hash128.Compute(label.ToLowerInvariant());

        /// <summary>For Caching: the version of a built-in bundle named "&lt;label&gt;_assets_all_&lt;hash&gt;" (or without the hash) whose file is in the folder.</summary>
        internal static bool TryGetBuiltInBundleVersion(string bundleName, out Hash128 version)
        {
            version = default;
            const string marker = "_assets_all";
            int at = bundleName.LastIndexOf(marker, StringComparison.Ordinal);
            if (at <= 0) return false;
            string rest = bundleName.Substring(at + marker.Length);
            if (rest.Length != 0 && rest[0] != '_') return false;
            string label = bundleName.Substring(0, at);
            var v = BundleVersion(label);
            if (rest.Length > 1 && rest.Substring(1) != v.ToString()) return false;
            version = v;
            return File.Exists(Path.Combine(Resources.Root, label + marker + "_" + v + ".bundle"));
        }
    }
}
