// Stand-in for the Unity engine's assets: Resources reads src/Resources from the output folder (a missing path
// gives null, as in Unity), and AssetBundle reads the stand-in's bundle form, a zip of files in the same forms.
// Forms: .prefab = plain JSON prefab, .asset = JSON of a ScriptableObject's fields, .txt/.json/.bytes/... = TextAsset,
// image, sound, material and font files = blank placeholders of the matching engine type.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Clear() { lock (cache) cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = LoadFile(file, type);
                    if (o != null) return o;
                }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadFile(f, type)).Where(o => o != null).ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// Loads at once and hands back a request that is already done, unlike Unity, where
        /// LoadAsync loads in the background and the request finishes on a later frame.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), done = true }; }

        /// <summary>
        /// Frees nothing here, since cached assets stay in the cache until Clear, and the returned
        /// operation is already done; Unity's UnloadUnusedAssets unloads unreferenced assets over
        /// later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }

        static Object LoadFile(string file, Type type)
        {
            Object o;
            lock (cache)
                if (!cache.TryGetValue(file, out o))
                {
                    string rel = Path.GetRelativePath(Root, file);
                    o = Read(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), () => File.ReadAllBytes(file),
                        (p, t) => Load(p, t));
                    cache[file] = o;
                }
            return As(o, type);
        }

        /// <summary>Makes an asset from a file's name, extension and content.</summary>
        internal static Object Read(string name, string extension, Func<byte[]> bytes, Func<string, Type, Object> loadAsset)
        {
            Object o;
            switch (extension.ToLowerInvariant())
            {
                case ".prefab": o = Serialization.ReadPrefab(Encoding.UTF8.GetString(bytes()), loadAsset); break;
                case ".asset": o = Serialization.ReadAsset(Encoding.UTF8.GetString(bytes()), loadAsset); break;
                // Images, sounds, materials and fonts come back as blank objects of the matching
                // type without the file's content, unlike Unity, which gives the imported pixels,
                // audio, material settings and glyphs.
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": o = new Texture2D(2, 2); break;
                case ".wav": case ".mp3": case ".ogg": o = new AudioClip(); break;
                case ".mat": o = new Material((Shader)null); break;
                case ".ttf": case ".otf": case ".fontsettings": o = new Font(); break;
                case ".meta": return null;
                default: o = new TextAsset(bytes()); break;
            }
            o.name = name;
            return o;
        }

        /// <summary>The asset as the asked type: a prefab answers for its root's components, a texture for a sprite.</summary>
        internal static Object As(Object o, Type type)
        {
            if (o == null || type.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            if (o is Texture2D tex && type == typeof(Sprite)) return new Sprite { name = o.name, texture = tex };
            return null;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundle : Object
    {
        readonly List<(string name, Object asset)> assets = new List<(string, Object)>();

        /// <summary>
        /// Reads the whole bundle at once and returns an already finished request, unlike Unity,
        /// which loads the bundle asynchronously over later frames.
        /// </summary>
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary), done = true }; }
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            using var zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read);
            var entries = zip.Entries.Where(e => e.Length > 0 || !e.FullName.EndsWith("/")).ToArray();
            var byName = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
            Object LoadInBundle(string path, Type type)
            {
                string key = Path.GetFileName(path);
                if (!byName.ContainsKey(key))
                {
                    ZipArchiveEntry entry = entries.FirstOrDefault(e => string.Equals(Path.GetFileNameWithoutExtension(e.Name), key, StringComparison.OrdinalIgnoreCase));
                    if (entry == null) return Resources.Load(path, type);
                    byName[key] = null;
                    byName[key] = Resources.Read(key, Path.GetExtension(entry.Name), () => Bytes(entry), LoadInBundle);
                }
                return Resources.As(byName[key], type);
            }
            foreach (ZipArchiveEntry e in entries)
            {
                Object asset = LoadInBundle(Path.GetFileNameWithoutExtension(e.Name), typeof(Object));
                if (asset != null) bundle.assets.Add((asset.name, asset));
            }
            return bundle;
        }

        static byte[] Bytes(ZipArchiveEntry e)
        {
            using Stream s = e.Open();
            var m = new MemoryStream();
            s.CopyTo(m);
            return m.ToArray();
        }

        /// <summary>The bundle's first file.</summary>
        public Object mainAsset { get { return assets.Count > 0 ? assets[0].asset : null; } }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name, Type type)
        {
            string key = Path.GetFileNameWithoutExtension(name);
            return assets.Where(a => string.Equals(a.name, key, StringComparison.OrdinalIgnoreCase)).Select(a => Resources.As(a.asset, type)).FirstOrDefault(a => a != null);
        }
        /// <summary>
        /// Unload(false) changes nothing here and the bundle can still load afterwards, unlike
        /// Unity, where Unload with either argument releases the bundle so that it can load no more
        /// assets.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { if (unloadAllLoadedObjects) foreach (var a in assets) a.asset.destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
