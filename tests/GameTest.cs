// The base of every test: one world, reset before each test (objects, pending calls, PlayerPrefs, the static
// state of the stand-ins and of the game), with Resources read from the build output.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        EngineHost.Echo = false;
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        EngineHost.SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        EngineHost.Reset(typeof(Main).Assembly);
        UnityEngine.SceneManagement.SceneManager.SetLoadedScene("Cover");
    }

    /// <summary>A restart of the game: the world and the game's static state are emptied, the saves kept.</summary>
    protected static void Restart() { EngineHost.Restart(typeof(Main).Assembly); }

    /// <summary>An object of the scene with the component on it (awake at once, started on the next frame).</summary>
    protected static T Place<T>(string name = null, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>A UI object with the component on it.</summary>
    protected static T PlaceUI<T>(string name = null, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name ?? typeof(T).Name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    /// <summary>Sets a field the scene would have set in the inspector, private ones included.</summary>
    protected static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    /// <summary>Reads a field, private ones included.</summary>
    protected static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
