using UnityEngine;

/// <summary>
/// The play mode of this session (career when neither IsInFreeMode nor IsInLevelMode is set) and
/// the mode unlocks, which are kept in PlayerPrefs.
/// </summary>
public class ModeInfo
{
    private static ModeInfo sington;

    public static ModeInfo GetSington()
    {
        if (sington == null)
            sington = new ModeInfo();
        return sington;
    }

    public bool IsInFreeMode;
    public bool IsInLevelMode;

    public bool IsLevelModeUnlock
    {
        get { return PlayerPrefs.GetInt("IsLevelModeUnlock", 0) == 1; }
        set { PlayerPrefs.SetInt("IsLevelModeUnlock", value ? 1 : 0); }
    }

    public bool IsFreeModeUnlock
    {
        get { return PlayerPrefs.GetInt("IsFreeModeUnlock", 0) == 1; }
        set { PlayerPrefs.SetInt("IsFreeModeUnlock", value ? 1 : 0); }
    }

    public bool HaveEnteredFreeMode
    {
        get { return PlayerPrefs.GetInt("HaveEnteredFreeMode", 0) == 1; }
        set { PlayerPrefs.SetInt("HaveEnteredFreeMode", value ? 1 : 0); }
    }
}
