// Stand-in for the Game Data Editor runtime's data manager. Init loads the Resources text asset (JSON: one
// object per entry key, each with its schema under "_schema" and its field values; a reference to another
// entry is that entry's key, a list is an array of keys, a colour is [r, g, b, a]) into DataDictionary.
// A changed field is saved in PlayerPrefs under "<entry key>_<field>"; a reference is saved as the key of
// the entry it points at, a list or colour as a JSON array. ResetToDefault deletes the saved value.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    public static class GDEDataManager
    {
        internal const string SchemaField = "_schema";

        static Dictionary<string, object> dataDictionary = new Dictionary<string, object>();
        public static Dictionary<string, object> DataDictionary { get { return dataDictionary; } }

        /// <summary>The table ships as plain JSON, so encrypted changes nothing.</summary>
        public static void Init(string filePath, bool encrypted)
        {
            TextAsset asset = Resources.Load<TextAsset>(filePath);
            if (asset == null)
            {
                Debug.LogError("GDEDataManager: no data file " + filePath);
                return;
            }
            using (JsonDocument doc = JsonDocument.Parse(asset.text))
                dataDictionary = (Dictionary<string, object>)ToObject(doc.RootElement);
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static bool Get(string key, out Dictionary<string, object> data)
        {
            object entry;
            data = key != null && dataDictionary.TryGetValue(key, out entry) ? entry as Dictionary<string, object> : null;
            return data != null;
        }

        /// <summary>The keys of the entries of one schema, in the table's order.</summary>
        public static List<string> GetKeysOfSchema(string schema)
        {
            return dataDictionary.Where(p => p.Value is Dictionary<string, object> d && d.TryGetString(SchemaField, out string s) && s == schema)
                .Select(p => p.Key).ToList();
        }

        public static void ResetToDefault(string dataKey, string fieldName) { PlayerPrefs.DeleteKey(dataKey + "_" + fieldName); }

        public static bool GetBool(string key, bool defaultVal) { return PlayerPrefs.GetInt(key, defaultVal ? 1 : 0) != 0; }
        public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
        public static int GetInt(string key, int defaultVal) { return PlayerPrefs.GetInt(key, defaultVal); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static float GetFloat(string key, float defaultVal) { return PlayerPrefs.GetFloat(key, defaultVal); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static string GetString(string key, string defaultVal) { return PlayerPrefs.GetString(key, defaultVal); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

        public static Color GetColor(string key, Color defaultVal)
        {
            if (!PlayerPrefs.HasKey(key)) return defaultVal;
            float[] c = JsonSerializer.Deserialize<float[]>(PlayerPrefs.GetString(key));
            return new Color(c[0], c[1], c[2], c[3]);
        }
        public static void SetColor(string key, Color value) { PlayerPrefs.SetString(key, JsonSerializer.Serialize(new[] { value.r, value.g, value.b, value.a })); }

        /// <summary>The saved reference is an entry key; the entry is built afresh from the table and its own saves.</summary>
        public static T GetCustom<T>(string key, T defaultVal) where T : IGDEData, new()
        {
            T data;
            return PlayerPrefs.HasKey(key) && dataDictionary.TryGetCustom(PlayerPrefs.GetString(key), out data) ? data : defaultVal;
        }
        public static void SetCustom<T>(string key, T value) where T : IGDEData { PlayerPrefs.SetString(key, value.Key); }

        public static List<T> GetCustomList<T>(string key, List<T> defaultVal) where T : IGDEData, new()
        {
            if (!PlayerPrefs.HasKey(key)) return defaultVal;
            List<T> list = new List<T>();
            foreach (string dataKey in JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)))
            {
                T data;
                if (dataDictionary.TryGetCustom(dataKey, out data)) list.Add(data);
            }
            return list;
        }
        public static void SetCustomList<T>(string key, List<T> value) where T : IGDEData
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(value.Select(d => d.Key).ToArray()));
        }
    }
}
