using System.Collections.Generic;
using GameDataEditor;

namespace ExtensityMethodSets
{
    public static class GDEListExtensions
    {
        /// <summary>The record of the list whose key is key; null when no record has it.</summary>
        public static T TryGetCustom<T>(this List<T> list, string key) where T : IGDEData
        {
            return list.Find(data => data.Key == key);
        }
    }
}
