// The start: does the engine's part when the game launches, and no more. It points the stand-in engine at the
// build's Resources and at a save folder, creates the game's persistent objects as the first scene would,
// runs frames, and prints the log and the player's profile (coins, level, car).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        EngineHost.SaveFolder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "save");
        UnityEngine.SceneManagement.SceneManager.SetLoadedScene("Cover");

        global::Main main = global::Main.Sington();
        SDKManager.Instance();
        EngineHost.RunFor(1f);

        GameDataEditor.GDEUserDataData user = main.GetUserData();
        Console.WriteLine("Profile: coins " + user.money + ", level " + user.nowlevel + ", car " + user.nowcar + ", scene " + user.nowScene);
        return EngineHost.Errors.Count == 0 ? 0 : 1;
    }
}
