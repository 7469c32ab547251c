// Stand-in for the Rateme rating plugin (RatemeLevelHandler, RatemeButton). It asks for no rating: a
// completed level is counted and the caller goes on at once; opening the rate page writes a log line.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RatemeLevelHandler
{
    static RatemeLevelHandler instance;
    readonly List<string> playedLevels = new List<string>();

    public static RatemeLevelHandler GetInstance()
    {
        if (instance == null) instance = new RatemeLevelHandler();
        return instance;
    }

    /// <summary>How many different levels were completed.</summary>
    public static int PlayedLevelCount() { return GetInstance().playedLevels.Count; }

    /// <summary>Counts the level as played, then calls onDone.</summary>
    public void CompleteLevel(string level, UnityAction onDone)
    {
        if (!playedLevels.Contains(level)) playedLevels.Add(level);
        Debug.Log("RatemeLevelHandler: level " + level + " complete, " + playedLevels.Count + " played");
        onDone();
    }
}

public static class RatemeButton
{
    public static void ShowGameRatePage() { Debug.Log("RatemeButton: open rate page"); }
}
