// Stand-in for UnityEngine.Caching and UnityEngine.Cache (Unity engine): the asset bundle cache as a folder on disk.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.AddressableAssets;

namespace UnityEngine
{
    /// <summary>
    /// One cache folder. A cached bundle version lives in "&lt;path&gt;/&lt;bundle name&gt;/&lt;hash&gt;/", as Unity lays it out.
    /// </summary>
    public struct Cache : IEquatable<Cache>
    {
        private readonly string m_Path;

        internal Cache(string path) { m_Path = path; }

        public bool valid => !string.IsNullOrEmpty(m_Path);
        public string path => m_Path;

        /// <summary>Bytes of every file in the cache folder.</summary>
        public long spaceOccupied
        {
            get
            {
                if (!valid || !Directory.Exists(m_Path)) return 0;
                long total = 0;
                foreach (var f in Directory.EnumerateFiles(m_Path, "*", SearchOption.AllDirectories))
                {
                    try { total += new FileInfo(f).Length; } catch (IOException) { }
                }
                return total;
            }
        }

        public bool ClearCache()
        {
            if (!valid || !Directory.Exists(m_Path)) return true;
            bool ok = true;
            foreach (var d in Directory.GetDirectories(m_Path))
            {
                try { Directory.Delete(d, true); } catch (Exception) { ok = false; }
            }
            foreach (var f in Directory.GetFiles(m_Path))
            {
                try { File.Delete(f); } catch (Exception) { ok = false; }
            }
            return ok;
        }

        public bool Equals(Cache other) => string.Equals(m_Path, other.m_Path, StringComparison.Ordinal);
        public override bool Equals(object obj) => obj is Cache c && Equals(c);
        public override int GetHashCode() => m_Path == null ? 0 : m_Path.GetHashCode();
    }

    public static class Caching
    {
        /// <summary>The cache is a plain folder, so it is ready at once.</summary>
        public static bool ready => true;

        /// <summary>"UnityCache" under Application.persistentDataPath (or the temp folder), made on first use.</summary>
        public static Cache currentCacheForWriting
        {
            get
            {
                string root = null;
                try { root = Application.persistentDataPath; } catch (Exception) { }
                if (string.IsNullOrEmpty(root)) root = Path.GetTempPath();
                string dir = Path.Combine(root, "UnityCache");
                Directory.CreateDirectory(dir);
                return new Cache(dir);
            }
        }

        public static bool ClearCache()
        {
            return currentCacheForWriting.ClearCache();
        }

        /// <summary>
        /// Adds the versions of the named bundle that are present: the version folders in the cache, and the version of a
        /// bundle that ships with the program in the assets folder (an Addressables built-in bundle whose file is there).
        /// </summary>
        public static void GetCachedVersions(string assetBundleName, List<Hash128> outCachedVersions)
        {
            if (outCachedVersions == null) throw new ArgumentNullException(nameof(outCachedVersions));
            outCachedVersions.Clear();
            if (string.IsNullOrEmpty(assetBundleName)) return;

            Hash128 builtIn;
            if (Addressables.TryGetBuiltInBundleVersion(assetBundleName, out builtIn))
                outCachedVersions.Add(builtIn);

            string dir = Path.Combine(currentCacheForWriting.path, assetBundleName);
            if (!Directory.Exists(dir)) return;
            foreach (var d in Directory.GetDirectories(dir))
            {
                var h = Hash128.Parse(Path.GetFileName(d));
                if (h.isValid && h.ToString() == Path.GetFileName(d).ToLowerInvariant() && !outCachedVersions.Contains(h))
                    outCachedVersions.Add(h);
            }
        }
    }
}
