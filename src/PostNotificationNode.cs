using UnityEngine;

public class PostNotificationNode : MissionNode {

    public Component aSender;
    public string notificationMessage;

    /// <summary>
    /// Posts after the base start and then completes at once, so the notification fires before any
    /// jump; the sender falls back to this node when none is set.
    /// </summary>
    public override void MissionStart() {
        base.MissionStart();
        NotificationCenter.DefaultCenter.PostNotification(aSender!=null?aSender:this, notificationMessage);
        MissionComplete();
    }

}
