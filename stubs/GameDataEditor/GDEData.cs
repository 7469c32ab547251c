// Stand-in for the Game Data Editor runtime's data base class (IGDEData, which the generated classes
// derive from), its TryGet* readers on a table entry (Dictionary<string, object>) and its ReadOnly
// inspector attribute.
using System.Collections.Generic;
using UnityEngine;

namespace GameDataEditor
{
    public abstract class IGDEData
    {
        protected string _key;
        public string Key { get { return _key; } }

        /// <summary>Reads the entry's table values (dict), then its saved values.</summary>
        public abstract void LoadFromDict(string dataKey, Dictionary<string, object> dict);
        public abstract void LoadFromSavedData(string dataKey);
    }

    /// <summary>A field shown but not editable in the inspector.</summary>
    public class ReadOnlyAttribute : PropertyAttribute { }

    /// <summary>Each reader gives the type's default and false when the name is missing or holds another type.</summary>
    public static class GDEDictionaryExtensions
    {
        static bool TryGet<V>(Dictionary<string, object> dict, string name, out V value)
        {
            object v = null;
            bool found = name != null && dict.TryGetValue(name, out v) && v is V;
            value = found ? (V)v : default(V);
            return found;
        }

        public static bool TryGetBool(this Dictionary<string, object> dict, string name, out bool value) { return TryGet(dict, name, out value); }
        public static bool TryGetString(this Dictionary<string, object> dict, string name, out string value) { return TryGet(dict, name, out value); }

        public static bool TryGetInt(this Dictionary<string, object> dict, string name, out int value)
        {
            double d;
            bool found = TryGet(dict, name, out d);
            value = (int)d;
            return found;
        }

        public static bool TryGetFloat(this Dictionary<string, object> dict, string name, out float value)
        {
            double d;
            bool found = TryGet(dict, name, out d);
            value = (float)d;
            return found;
        }

        /// <summary>A colour is [r, g, b, a].</summary>
        public static bool TryGetColor(this Dictionary<string, object> dict, string name, out Color value)
        {
            List<object> c;
            bool found = TryGet(dict, name, out c);
            value = found ? new Color((float)(double)c[0], (float)(double)c[1], (float)(double)c[2], (float)(double)c[3]) : default(Color);
            return found;
        }

        /// <summary>Builds the entry under key as T: its table values, then its saved values.</summary>
        public static bool TryGetCustom<T>(this Dictionary<string, object> dict, string key, out T data) where T : IGDEData, new()
        {
            Dictionary<string, object> entry;
            bool found = TryGet(dict, key, out entry);
            data = found ? new T() : null;
            if (found) data.LoadFromDict(key, entry);
            return found;
        }

        /// <summary>The field holds an array of entry keys; each is built from GDEDataManager.DataDictionary.</summary>
        public static bool TryGetCustomList<T>(this Dictionary<string, object> dict, string name, out List<T> list) where T : IGDEData, new()
        {
            List<object> keys;
            list = null;
            if (!TryGet(dict, name, out keys)) return false;
            list = new List<T>();
            foreach (object key in keys)
            {
                T data;
                if (GDEDataManager.DataDictionary.TryGetCustom(key as string, out data)) list.Add(data);
            }
            return true;
        }
    }
}
