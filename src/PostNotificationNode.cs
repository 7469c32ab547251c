using UnityEngine;

public class PostNotificationNode : MissionNode {

    public Component aSender;
    public string notificationMessage;

    /// <summary>
    /// Posts before the base start and then completes at once (the base start already completes an
    /// auto-complete node), so the notification fires before any jump; the sender falls back to this
    /// node when none is set.
    /// </summary>
    public override void MissionStart() {
        NotificationCenter.DefaultCenter.PostNotification(aSender!=null?aSender:this, notificationMessage);
        base.MissionStart();
        if (!isAutoComplete)
        MissionComplete();
    }

}
