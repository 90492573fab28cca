// Stand-in for UnityEngine.Resources, TextAsset, ScriptableObject and AsyncOperation: files under
// AppContext.BaseDirectory/Resources; prefabs are layouts; art is a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        // The same asset object for the same path and type, as Unity gives.
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object asset;
            if (!cache.TryGetValue(key, out asset))
            {
                if (type == typeof(GameObject))
                {
                    asset = LayoutLoader.LoadPrefab(path);
                }
                else if (type == typeof(TextAsset))
                {
                    string file = FindFile(path);
                    asset = file == null ? null : new TextAsset(File.ReadAllBytes(file));
                }
                else
                {
                    // Any other type never gives null here: even a path with nothing behind it
                    // yields a new blank asset, while Unity returns null when nothing is at the
                    // path.
                    asset = (Object)Activator.CreateInstance(type);
                }
                if (asset != null)
                {
                    asset.name = Path.GetFileName(path);
                }
                cache[key] = asset;
            }
            return asset;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is freed here, and the cache keeps every loaded asset, while Unity unloads
            // assets that are no longer referenced.
            return new AsyncOperation();
        }

        // Resources/<path>.<any extension>, or null.
        private static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir, Path.GetFileName(path) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            return files.Length > 0 ? files[0] : null;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        }

        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    // A finished operation: nothing here loads in the background.
    public class AsyncOperation : YieldInstruction
    {
    }
}
