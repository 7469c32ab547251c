using System;
using UnityEngine;

/// <summary>
/// The daily bonus state for today, kept in PlayerPrefs as the date of the day it last happened:
/// the normal reward claimed, the ads reward claimed, the first entry into the game.
/// </summary>
public static class DailyBonusControl
{
    private static string Today
    {
        get { return DateTime.Now.ToString("yyyy-MM-dd"); }
    }

    public static bool HasGot_NomalReward
    {
        get { return PlayerPrefs.GetString("DailyNomalReward") == Today; }
    }

    public static bool HasGot_ADsReward
    {
        get { return PlayerPrefs.GetString("DailyADsReward") == Today; }
    }

    /// <summary>True on the first call of the day only.</summary>
    public static bool TodayIsFirstEnterGame()
    {
        bool first = PlayerPrefs.GetString("DailyEnterGame") != Today;
        PlayerPrefs.SetString("DailyEnterGame", Today);
        return first;
    }
}
