// Stand-in for Unity's PlayerPrefs: int/float/string values kept in <persistentDataPath>/PlayerPrefs.json,
// loaded on first use and written on every change, so they last across runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null && loadedFrom == FilePath) return values; // reloads if the data folder changed
                values = new Dictionary<string, object>();
                loadedFrom = FilePath;
                try
                {
                    if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject root)
                        foreach (var kv in root)
                        {
                            if (kv.Value is not JsonObject o) continue;
                            if (o["i"] != null) values[kv.Key] = (int)o["i"];
                            else if (o["f"] != null) values[kv.Key] = (float)o["f"];
                            else if (o["s"] != null) values[kv.Key] = (string)o["s"];
                        }
                }
                catch (Exception e) { Console.Error.WriteLine("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
                return values;
            }
        }

        static void Write()
        {
            var root = new JsonObject();
            foreach (var kv in Values)
                root[kv.Key] = kv.Value switch
                {
                    int i => new JsonObject { ["i"] = i },
                    float f => new JsonObject { ["f"] = f },
                    _ => new JsonObject { ["s"] = (string)kv.Value },
                };
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            string tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, root.ToJsonString());
            File.Move(tmp, FilePath, true);
        }

        static void Set(string key, object v) { Values[key] = v; Write(); }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        /// <summary>
        /// Empty here because every set and delete already writes the file; Unity keeps changes in
        /// memory and writes them to disk on Save or when the application quits.
        /// </summary>
        public static void Save() { }
    }
}
