/// <summary>
/// The free-mode button counts as unlocked when the saved flag or debugUnlock is set; playing it
/// sets free mode, clears level mode, and loads "ingame" through the "Loading" scene.
/// </summary>
public class ModeSelect_Free : ModeSelectBaseButton
{
    public ModeSelect_Free()
      : base()
    {
    }

    public override bool isUnlock
    {
        get
        {
            if (ModeInfo.GetSington().IsFreeModeUnlock)
                return true;
            return debugUnlock;
        }
        set
        {
            ModeInfo.GetSington().IsFreeModeUnlock = value;
        }
    }

    public override void PlayMode()
    {
        base.PlayMode();
        ModeInfo.GetSington().IsInFreeMode = true;
        ModeInfo.GetSington().IsInLevelMode = false;
        Loading.LoadScene("ingame", "Loading");
    }
}
