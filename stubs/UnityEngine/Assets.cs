// Stand-in for the Unity engine's assets (Resources, AssetBundle, TextAsset, Sprite, Texture2D,
// AudioClip). A file that is not there loads as a blank placeholder named after the asset; a
// sprite sheet lists its slices in the file beside it named path + ".meta" (lines "name: X").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset() : this(string.Empty) { }

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }

        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }

        public override string ToString() { return content; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

    public sealed class Texture2D : Texture
    {
        internal byte[] data;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            return bytes != null && bytes.Length > 0;
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }

        public Texture2D texture { get; internal set; }

        public Rect rect { get; internal set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : string.Empty };
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(AssetStore.Root, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => !f.EndsWith(".meta")) : null;
            return AssetStore.Load("Resources/" + path, file, systemTypeInstance);
        }

        public static Object[] LoadAll(string path) { return AssetStore.LoadAll(Path.Combine(AssetStore.Root, "Resources", path)); }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path).OfType<T>().ToArray(); }

        public static void UnloadUnusedAssets() { }
    }

    /// <summary>A bundle here is a folder: an asset's name is its path under that folder.</summary>
    public class AssetBundle : Object
    {
        string folder;

        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            string file = Path.Combine(folder, name);
            return AssetStore.Load(file, File.Exists(file) ? file : null, type);
        }

        public Object[] LoadAssetWithSubAssets(string name) { return AssetStore.LoadAll(Path.Combine(folder, name)); }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    internal static class AssetStore
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root { get { return AppContext.BaseDirectory; } }

        internal static Object Load(string key, string file, Type type)
        {
            string cacheKey = type.Name + ":" + key;
            if (cache.TryGetValue(cacheKey, out Object cached) && cached)
            {
                return cached;
            }
            string name = Path.GetFileNameWithoutExtension(key);
            Object asset;
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
            {
                asset = file == null ? null : new TextAsset(File.ReadAllText(file));
            }
            else if (type == typeof(Sprite))
            {
                asset = new Sprite { texture = new Texture2D(1, 1) { name = name } };
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                asset = new Texture2D(1, 1);
            }
            else if (type == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            else if (type == typeof(GameObject) || type == typeof(Object))
            {
                asset = GameObject.CreatePlaceholder(name, null);
            }
            else
            {
                asset = null;
            }
            if (asset != null)
            {
                asset.name = name;
                cache[cacheKey] = asset;
            }
            return asset;
        }

        internal static Object[] LoadAll(string path)
        {
            string meta = path + ".meta";
            if (!File.Exists(meta))
            {
                return new Object[0];
            }
            return File.ReadAllLines(meta)
                .Select(l => l.Trim())
                .Where(l => l.StartsWith("name:"))
                .Select(l => (Object)new Sprite { name = l.Substring(5).Trim() })
                .ToArray();
        }
    }
}
