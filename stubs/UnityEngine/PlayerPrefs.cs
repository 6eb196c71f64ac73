// Stand-in for UnityEngine.PlayerPrefs: a real key-value store kept in a JSON file whose path
// Engine.Reset sets. Save writes it (Engine.ApplicationQuit saves too, as Unity does on quit).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store = new Store();
        static string path;

        internal static void Open(string file)
        {
            path = file;
            string json = File.Exists(file) ? File.ReadAllText(file) : "";
            store = json.Trim() == "" ? new Store() : JsonSerializer.Deserialize<Store>(json); // an empty file is an empty store
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key) => store.Ints.ContainsKey(key) || store.Strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            store.Ints.Remove(key);
            store.Strings.Remove(key);
        }

        public static int GetInt(string key, int defaultValue = 0) => store.Ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.Strings.TryGetValue(key, out string v) ? v : defaultValue;

        // A key holds one type at a time, as in Unity.
        public static void SetInt(string key, int value) { DeleteKey(key); store.Ints[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); store.Strings[key] = value; }
    }
}
