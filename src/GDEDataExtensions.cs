using System.Collections.Generic;
using GameDataEditor;

/// <summary>
/// The game's short cuts to the Game Data Editor table ("gde_data").
/// </summary>
public static class GDEDataExtensions
{
    /// <summary>
    /// Loads the table again. Saved values live in PlayerPrefs, so nothing is lost by it.
    /// </summary>
    public static void InitGDEDataManager()
    {
        GDEDataManager.Init("gde_data", false);
    }

    /// <summary>
    /// Builds the record of one entry (table values, then saved values); null when the key is missing.
    /// </summary>
    public static bool TryGetCustom<T>(string key, out T data) where T : IGDEData, new()
    {
        return GDEDataManager.DataDictionary.TryGetCustom(key, out data);
    }

    /// <summary>
    /// The keys of every entry of T's schema, which is T's name without "GDE" and the last "Data":
    /// GDECarData is "Car", GDELevelDataData is "LevelData".
    /// </summary>
    public static List<string> GetKeysList<T>() where T : IGDEData
    {
        string name = typeof(T).Name;
        return GDEDataManager.GetKeysOfSchema(name.Substring(3, name.Length - 7));
    }

    /// <summary>
    /// A serialized record is never null, so one that was never loaded is told by its empty key.
    /// </summary>
    public static bool IsNullOrEmpty(this IGDEData data)
    {
        return data == null || string.IsNullOrEmpty(data.Key);
    }

    public static bool ExistKey(this string key)
    {
        return GDEDataManager.DataDictionary.ContainsKey(key);
    }
}
