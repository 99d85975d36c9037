// Stand-in for Unity's PlayerPrefs: kept in prefs.json under Application.persistentDataPath, saved on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static readonly object Lock = new object();
        private static Store _store;
        private static string _file;

        private static Store Data
        {
            get
            {
                if (_store == null)
                {
                    Reload();
                }
                return _store;
            }
        }

        internal static void Reload()
        {
            lock (Lock)
            {
                _file = Path.Combine(Application.persistentDataPath, "prefs.json");
                _store = File.Exists(_file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(_file)) ?? new Store() : new Store();
            }
        }

        private static void Remove(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            lock (Lock)
            {
                Remove(key);
                Data.ints[key] = value;
                Save();
            }
        }

        public static void SetFloat(string key, float value)
        {
            lock (Lock)
            {
                Remove(key);
                Data.floats[key] = value;
                Save();
            }
        }

        public static void SetString(string key, string value)
        {
            lock (Lock)
            {
                Remove(key);
                Data.strings[key] = value ?? string.Empty;
                Save();
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (Lock)
            {
                return Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
            }
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            lock (Lock)
            {
                return Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (Lock)
            {
                return Data.strings.TryGetValue(key, out var v) ? v : defaultValue;
            }
        }

        public static bool HasKey(string key)
        {
            lock (Lock)
            {
                return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (Lock)
            {
                Remove(key);
                Save();
            }
        }

        public static void DeleteAll()
        {
            lock (Lock)
            {
                _store = new Store();
                Save();
            }
        }

        private static void Save()
        {
            lock (Lock)
            {
                File.WriteAllText(_file, JsonConvert.SerializeObject(Data, Formatting.Indented));
            }
        }
    }
}
