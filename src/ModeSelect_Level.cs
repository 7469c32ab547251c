/// <summary>
/// Level mode button whose unlock state is stored in ModeInfo's IsLevelModeUnlock flag, with
/// debugUnlock used as a fallback when that flag is false. Playing it pops the mode selection
/// panel, turns level mode on and free mode off, then shows the level and scene panel.
/// </summary>
public class ModeSelect_Level : ModeSelectBaseButton
{
    public ModeSelect_Level()
      : base()
    {
    }

    public override bool isUnlock
    {
        get
        {
            if (ModeInfo.GetSington().IsLevelModeUnlock)
                return true;
            return debugUnlock;
        }
        set
        {
            ModeInfo.GetSington().IsLevelModeUnlock = value;
        }
    }

    public override void PlayMode()
    {
        base.PlayMode();
        eeGames.Widget.WidgetManager.Instance.Pop(eeGames.Widget.WidgetName.ModesSelectPanel, true);
        ModeInfo.GetSington().IsInFreeMode = false;
        ModeInfo.GetSington().IsInLevelMode = true;
        LevelAndScenePanelControl.instance.Show();
    }
}
