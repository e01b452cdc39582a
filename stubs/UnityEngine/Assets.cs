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

        public TextAsset(string text) { content = text; }

        public string text { get { return content; } }

        public override string ToString() { return content; }
    }

    public class Texture : Object
    {
    }

    public enum TextureFormat { RGBA32 = 4, DXT1 = 10 }

    /// <summary>Keeps the image bytes it is given; nothing is decoded or drawn.</summary>
    public sealed class Texture2D : Texture
    {
        internal byte[] data;

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
        }

        public bool LoadImage(byte[] bytes)
        {
            data = bytes;
            return bytes != null && bytes.Length > 0;
        }
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }
    }

    public sealed class AudioClip : Object
    {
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

    }

    /// <summary>A bundle here is a folder: an asset's name is its path under that folder.</summary>
    public class AssetBundle : Object
    {
        string folder;

        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { folder = path, name = Path.GetFileName(path) } : null;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            string file = Path.Combine(folder, name);
            return (T)AssetStore.Load(file, File.Exists(file) ? file : null, typeof(T));
        }

        public Object[] LoadAssetWithSubAssets(string name) { return AssetStore.LoadAll(Path.Combine(folder, name)); }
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
                asset = new Sprite();
            }
            else if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                asset = new Texture2D(1, 1, TextureFormat.RGBA32, false);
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
