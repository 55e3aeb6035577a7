// Stand-in for UnityEngine.Resources (Unity engine): loads assets by path from one folder on disk (Resources.Root).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Paths use '/' and no extension. TextAsset: any file of that name. ScriptableObject: "&lt;path&gt;.asset" (JSON of fields).
    /// GameObject or a component: "&lt;path&gt;.prefab" (JSON tree), kept as a prefab asset (never awoken, updated or found;
    /// Instantiate makes live copies).
    /// Art (Sprite, Texture, AudioClip, Font, Material): the file if present, else a blank placeholder named after the path.
    /// Anything else missing: null. A loaded asset is kept and the same object returned next time.
    /// </summary>
    public static class Resources
    {
        private static string s_root;
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>(StringComparer.Ordinal);

        static Resources()
        {
            StandIn.OnReset += Forget;
        }

        /// <summary>The assets folder; default "Resources" beside the running program.</summary>
        public static string Root
        {
            get { return s_root ?? (s_root = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { s_root = value; Forget(); }
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) throw new ArgumentNullException(nameof(path));
            if (systemTypeInstance == null) throw new ArgumentNullException(nameof(systemTypeInstance));
            return LoadAsset(path.Trim('/'), systemTypeInstance, true);
        }

        /// <summary>Every asset of type T in the folder and its subfolders (no placeholders), in path order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var result = new List<T>();
            string folder = path == null ? string.Empty : path.Trim('/');
            string dir = AssetFiles.FindDirectory(folder);
            if (dir == null) return result.ToArray();
            var seen = new HashSet<string>(StringComparer.Ordinal);
            var files = new List<string>(Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (var file in files)
            {
                if (AssetFiles.IsIgnored(file)) continue;
                string rel = Path.GetRelativePath(Root, file).Replace(Path.DirectorySeparatorChar, '/');
                string assetPath = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (!seen.Add(assetPath)) continue;
                if (LoadAsset(assetPath, typeof(T), false) is T asset) result.Add(asset);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Forgets the kept assets, so the next Load reads the files again. Objects callers still hold stay usable
        /// (nothing here can tell which are unused), so nothing is destroyed.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            s_loaded.Clear();
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        private static void Forget()
        {
            s_loaded.Clear();
        }

        private static Object LoadAsset(string path, Type type, bool placeholder)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
                return Kept(path, "text", () => LoadText(path));
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var so = Kept(path, "asset", () => LoadScriptableObject(path, type));
                return type.IsInstanceOfType(so) ? so : null;
            }
            if (type == typeof(GameObject))
                return Kept(path, "prefab", () => LoadPrefab(path));
            if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                var go = Kept(path, "prefab", () => LoadPrefab(path)) as GameObject;
                return go == null ? null : go.GetComponent(type);
            }
            if (type == typeof(Sprite))
                return Kept(path, "sprite", () => ArtFile(path) != null || placeholder ? MakeSprite(path) : null);
            if (type == typeof(Texture2D) || type == typeof(Texture))
                return Kept(path, "texture", () => ArtFile(path) != null || placeholder ? MakeTexture(path) : null);
            if (type == typeof(AudioClip))
                return Kept(path, "audio", () => ArtFile(path) != null || placeholder ? MakeAudioClip(path) : null);
            if (type == typeof(Font))
                return Kept(path, "font", () => ArtFile(path) != null || placeholder ? Named(new Font(), path) : null);
            if (type == typeof(Material))
                return Kept(path, "material", () => ArtFile(path) != null || placeholder ? Named(new Material(null), path) : null);
            if (type == typeof(Object))
                return LoadAnything(path);
            return null;
        }

        /// <summary>An untyped load: what the file's extension says it is.</summary>
        private static Object LoadAnything(string path)
        {
            string file = AssetFiles.Find(path, null);
            if (file == null) return null;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": return LoadAsset(path, typeof(GameObject), false);
                case ".asset": return null; // the asset's class is not written in the file
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp":
                    return LoadAsset(path, typeof(Texture2D), false);
                case ".wav": case ".ogg": case ".mp3": case ".aif": case ".aiff":
                    return LoadAsset(path, typeof(AudioClip), false);
                case ".ttf": case ".otf":
                    return LoadAsset(path, typeof(Font), false);
                default: return LoadAsset(path, typeof(TextAsset), false);
            }
        }

        private static Object Kept(string path, string kind, Func<Object> load)
        {
            string key = kind + ":" + path;
            if (s_loaded.TryGetValue(key, out var kept))
            {
                if (kept != null) return kept;
                s_loaded.Remove(key);
            }
            var asset = load();
            if (asset != null) s_loaded[key] = asset;
            return asset;
        }

        /// <summary>Keeps an asset before its fields are filled, so assets that refer to each other load once.</summary>
        internal static void KeepEarly(string path, string kind, Object asset)
        {
            s_loaded[kind + ":" + path] = asset;
        }

        private static T Named<T>(T obj, string path) where T : Object
        {
            int slash = path.LastIndexOf('/');
            obj.name = slash < 0 ? path : path.Substring(slash + 1);
            return obj;
        }

        private static Object LoadText(string path)
        {
            string file = AssetFiles.Find(path, new[] { ".bytes", ".txt", null });
            if (file == null) return null;
            return Named(new TextAsset(File.ReadAllBytes(file)), path);
        }

        private static string ArtFile(string path)
        {
            string file = AssetFiles.Find(path, new string[] { null });
            return file == null || AssetFiles.IsTextExtension(Path.GetExtension(file)) ? null : file;
        }

        private static Texture2D MakeTexture(string path)
        {
            int w = 1, h = 1;
            string file = ArtFile(path);
            if (file != null) ReadPngSize(file, ref w, ref h);
            return Named(new Texture2D(w, h), path);
        }

        private static Sprite MakeSprite(string path)
        {
            var tex = (Texture2D)LoadAsset(path, typeof(Texture2D), true);
            var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            return Named(sprite, path);
        }

        private static AudioClip MakeAudioClip(string path)
        {
            int samples = 1, channels = 1, frequency = 44100;
            string file = ArtFile(path);
            if (file != null) ReadWavShape(file, ref samples, ref channels, ref frequency);
            return Named(AudioClip.Create(path, samples, channels, frequency, false), path);
        }

        /// <summary>Width and height from a PNG's IHDR chunk; other files keep 1x1.</summary>
        private static void ReadPngSize(string file, ref int w, ref int h)
        {
            try
            {
                using var fs = File.OpenRead(file);
                var b = new byte[24];
                if (fs.Read(b, 0, 24) < 24 || b[0] != 0x89 || b[1] != (byte)'P' || b[2] != (byte)'N' || b[3] != (byte)'G') return;
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                if (w <= 0 || h <= 0) { w = 1; h = 1; }
            }
            catch (IOException) { }
        }

        /// <summary>Length, channels and rate from a PCM WAV header, so a clip plays for its real length; others keep one sample.</summary>
        private static void ReadWavShape(string file, ref int samples, ref int channels, ref int frequency)
        {
            try
            {
                var b = File.ReadAllBytes(file);
                if (b.Length < 12 || BitConverter.ToUInt32(b, 0) != 0x46464952 || BitConverter.ToUInt32(b, 8) != 0x45564157) return; // "RIFF", "WAVE"
                int ch = 0, rate = 0, bits = 0;
                for (int at = 12; at + 8 <= b.Length;)
                {
                    uint id = BitConverter.ToUInt32(b, at);
                    int size = BitConverter.ToInt32(b, at + 4);
                    if (size < 0) return;
                    if (id == 0x20746d66 && at + 24 <= b.Length) // "fmt "
                    {
                        ch = BitConverter.ToInt16(b, at + 10);
                        rate = BitConverter.ToInt32(b, at + 12);
                        bits = BitConverter.ToInt16(b, at + 22);
                    }
                    else if (id == 0x61746164 && ch > 0 && rate > 0 && bits > 0) // "data"
                    {
                        channels = ch;
                        frequency = rate;
                        samples = Math.Max(1, size / (ch * Math.Max(1, bits / 8)));
                        return;
                    }
                    at += 8 + size + (size & 1);
                }
            }
            catch (IOException) { }
        }

        private static Object LoadScriptableObject(string path, Type type)
        {
            string file = AssetFiles.Find(path, new[] { ".asset" });
            if (file == null || type.IsAbstract || type == typeof(ScriptableObject)) return null;
            var so = Named(ScriptableObject.CreateInstance(type), path);
            KeepEarly(path, "asset", so);
            AssetReader.FillFromJson(so, File.ReadAllText(file), file);
            return so;
        }

        private static GameObject LoadPrefab(string path)
        {
            string file = AssetFiles.Find(path, new[] { ".prefab" });
            if (file == null) return null;
            return AssetReader.BuildPrefab(File.ReadAllText(file), file, root => KeepEarly(path, "prefab", root));
        }
    }

    /// <summary>Finds the file of an asset path under Resources.Root (exact case first, then any case).</summary>
    internal static class AssetFiles
    {
        public static bool IsIgnored(string file)
        {
            return file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase);
        }

        public static string FindDirectory(string folder)
        {
            string dir = Resources.Root;
            if (!Directory.Exists(dir)) return null;
            if (string.IsNullOrEmpty(folder)) return dir;
            foreach (var part in folder.Split('/'))
            {
                if (part.Length == 0) continue;
                string next = Path.Combine(dir, part);
                if (!Directory.Exists(next))
                {
                    next = null;
                    foreach (var d in Directory.GetDirectories(dir))
                        if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                    if (next == null) return null;
                }
                dir = next;
            }
            return dir;
        }

        /// <summary>
        /// The file "&lt;path&gt;&lt;ext&gt;" for the first extension in order that exists (null in the list = any other
        /// extension, or none); a null list means any extension.
        /// </summary>
        public static string Find(string path, string[] extensions)
        {
            if (string.IsNullOrEmpty(path)) return null;
            int slash = path.LastIndexOf('/');
            string dir = FindDirectory(slash < 0 ? string.Empty : path.Substring(0, slash));
            if (dir == null) return null;
            string name = slash < 0 ? path : path.Substring(slash + 1);
            var candidates = new List<string>();
            foreach (var f in Directory.GetFiles(dir))
            {
                if (IsIgnored(f)) continue;
                string file = Path.GetFileName(f);
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(file, name, StringComparison.OrdinalIgnoreCase))
                    candidates.Add(f);
            }
            if (candidates.Count == 0) return null;
            // Exact case before any case, then file name order, so the choice does not depend on the file system.
            candidates.Sort((a, b) =>
            {
                int ca = Path.GetFileName(a).StartsWith(name, StringComparison.Ordinal) ? 0 : 1;
                int cb = Path.GetFileName(b).StartsWith(name, StringComparison.Ordinal) ? 0 : 1;
                return ca != cb ? ca - cb : string.CompareOrdinal(a, b);
            });
            if (extensions == null) return candidates[0];
            foreach (var ext in extensions)
            {
                foreach (var f in candidates)
                {
                    string fe = Path.GetFileName(f).Length == name.Length ? string.Empty : Path.GetExtension(f);
                    if (ext == null ? !IsKnownExtension(fe, extensions) && !IsDataExtension(fe)
                                    : string.Equals(fe, ext, StringComparison.OrdinalIgnoreCase))
                        return f;
                }
            }
            return null;
        }

        /// <summary>Files Unity imports as text, never as art.</summary>
        public static bool IsTextExtension(string ext)
        {
            switch (ext.ToLowerInvariant())
            {
                case ".txt": case ".bytes": case ".json": case ".xml": case ".csv": case ".html": case ".htm": case ".yaml": case ".fnt":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>Prefab and asset files hold objects, never text or art.</summary>
        public static bool IsDataExtension(string ext)
        {
            return string.Equals(ext, ".prefab", StringComparison.OrdinalIgnoreCase) || string.Equals(ext, ".asset", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsKnownExtension(string ext, string[] extensions)
        {
            foreach (var e in extensions)
                if (e != null && string.Equals(e, ext, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }
    }
}
