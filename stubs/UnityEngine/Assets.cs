// Stand-in for Unity's TextAsset, ScriptableObject and Resources (files under Resources/ beside the program; blank placeholders otherwise).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text
        {
            get
            {
                int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
            }
        }

        public byte[] bytes => _bytes;

        public override string ToString() => text;
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }
    }

    public sealed class Resources
    {
        private static readonly string[] TextExtensions = { ".json", ".txt", ".bytes" };
        private static readonly Dictionary<string, Object> Cache = new Dictionary<string, Object>();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache()
        {
            lock (Cache)
            {
                Cache.Clear();
            }
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string key = systemTypeInstance.FullName + "|" + path;
            lock (Cache)
            {
                if (Cache.TryGetValue(key, out var cached) && cached)
                {
                    return cached;
                }
                var asset = LoadUncached(path, systemTypeInstance);
                if (asset != null)
                {
                    Cache[key] = asset;
                }
                return asset;
            }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            var list = new List<T>();
            foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (file.EndsWith(".meta", StringComparison.Ordinal))
                {
                    continue;
                }
                string rel = path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(file);
                bool isText = TextExtensions.Contains(Path.GetExtension(file));
                if (typeof(T) == typeof(TextAsset) && !isText)
                {
                    continue;
                }
                if (Load(rel, typeof(T)) is T asset)
                {
                    list.Add(asset);
                }
            }
            return list.ToArray();
        }

        private static Object LoadUncached(string path, Type type)
        {
            string file = FindFile(path);
            string assetName = Path.GetFileName(path.TrimEnd('/'));
            if (file != null && TextExtensions.Contains(Path.GetExtension(file)) && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = assetName };
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return Engine.CreatePrefabPlaceholder(assetName, null);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Engine.CreatePrefabPlaceholder(assetName, type).GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = assetName;
                return placeholder;
            }
            return null;
        }

        private static string FindFile(string path)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string name = Path.GetFileName(full);
            return Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta", StringComparison.Ordinal) && Path.GetFileNameWithoutExtension(f) == name)
                .OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault();
        }
    }
}
