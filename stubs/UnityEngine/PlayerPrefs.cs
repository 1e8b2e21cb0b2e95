// Stand-in for Unity's PlayerPrefs: keys kept in PlayerPrefs.json in Application.persistentDataPath, written at every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> d;
        static string F => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, object> D => d ??= File.Exists(F) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(F)) : new Dictionary<string, object>();
        public static void Reload() => d = null;
        public static void Save() => File.WriteAllText(F, JsonConvert.SerializeObject(D));
        /// <summary>
        /// Writes to disk at every change; Unity keeps changes in memory until Save or quit.
        /// </summary>
        static void Put(string k, object v) { D[k] = v; Save(); }
        public static void SetInt(string k, int v) => Put(k, (long)v);
        public static void SetFloat(string k, float v) => Put(k, (double)v);
        public static void SetString(string k, string v) => Put(k, v);
        public static int GetInt(string k, int def = 0) => D.TryGetValue(k, out object v) && v is long l ? (int)l : def;
        public static float GetFloat(string k, float def = 0) => D.TryGetValue(k, out object v) && v is double f ? (float)f : def;
        public static string GetString(string k, string def = "") => D.TryGetValue(k, out object v) && v is string s ? s : def;
        public static bool HasKey(string k) => D.ContainsKey(k);
        public static void DeleteKey(string k) { if (D.Remove(k)) Save(); }
        public static void DeleteAll() { D.Clear(); Save(); }
    }
}
