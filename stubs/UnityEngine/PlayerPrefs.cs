// Stand-in for UnityEngine.PlayerPrefs: int and string values kept in one JSON file,
// <Application.persistentDataPath>/playerprefs.json, written on every change and read again by EngineHost.Reset().
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Data
        {
            get
            {
                if (store == null) Load();
                return store;
            }
        }

        internal static void Load()
        {
            try { store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
            catch (JsonException e) { Debug.LogWarning("PlayerPrefs: " + FilePath + " unreadable, starting empty: " + e.Message); store = null; }
            store ??= new Store();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
        }

        static void Set<T>(Dictionary<string, T> target, string key, T value)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
            target[key] = value;
            // The file is written on every change here, unlike Unity, which writes at quit or when
            // Save is called.
            Save();
        }

        public static void SetInt(string key, int value) => Set(Data.ints, key, value);
        public static void SetString(string key, string value) => Set(Data.strings, key, value);
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }
}
