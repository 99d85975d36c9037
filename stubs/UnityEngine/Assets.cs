// Stand-in for Unity's TextAsset, ScriptableObject and Resources (files under Resources/ beside the program; blank placeholders otherwise).
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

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
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Resources
    {
        private static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir))
            {
                return new T[0];
            }
            return Directory.GetFiles(dir)
                .Where(f => !f.EndsWith(".meta", StringComparison.Ordinal))
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)Load(path.TrimEnd('/') + "/" + Path.GetFileNameWithoutExtension(f), typeof(T)))
                .ToArray();
        }

        // A .json or .txt file is a TextAsset (a missing one is null); any other asset is a blank
        // placeholder of the asked type (a prefab for Object or GameObject).
        private static Object Load(string path, Type type)
        {
            string file = FindFile(path);
            string assetName = Path.GetFileName(path.TrimEnd('/'));
            if (file != null && (file.EndsWith(".json", StringComparison.Ordinal) || file.EndsWith(".txt", StringComparison.Ordinal)) && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = assetName };
            }
            if (type == typeof(TextAsset))
            {
                return null;
            }
            // Unity's Resources.Load gives null for a path with no asset; here a missing prefab or
            // other non-text asset still yields a placeholder.
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                return Engine.CreatePrefabPlaceholder(assetName, null);
            }
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = assetName;
            return placeholder;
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
