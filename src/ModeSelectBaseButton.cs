using UnityEngine;

/// <summary>
/// A button of the mode menu. Its click (OnClick, wired to the Button) plays the mode only when it
/// is unlocked; debugUnlock opens a locked mode for testing.
/// </summary>
public abstract class ModeSelectBaseButton : MonoBehaviour
{
    public bool debugUnlock;

    public abstract bool isUnlock { get; set; }

    public void OnClick()
    {
        if (isUnlock)
            PlayMode();
    }

    public virtual void PlayMode()
    {
    }
}
