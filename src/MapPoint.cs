/*
 * Draws one mission location on a mini map as a point icon plus a receive marker, and colours both
 * from three flags: sent, received, and received by another mission. The public helpers each pick
 * one flag combination and pass it to FreshState. FreshState stores the flags and calls
 * FreshPointState to recolour the images. ToggleMapPointTween separately starts or stops a looping
 * bob on the icon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapPoint : MonoBehaviour {
    public Image receiveImg;
    public Image pointImg;
    public Sprite receiveSprite;
    public MiniMapPoint.MiniPointType miniPointType;

    [Header("此任务被接受或者没有任何一个任务被接受时图标颜色只限已经发送的任务")]
    public Color isReceivedPointColor;
    [Header("任务被接受后感叹号的颜色")]
    public Color isReceivedColor;
    [Header("任务还没有被发送时候图标的颜色")]
    public Color NoSendPointColor;
    [Header("有任务被接受后其它任务图标和感叹号的颜色")]
    public Color IsReceivedByOtherPointColor;
    [Header("没有任何一个任务被接受时所有任务感叹号的颜色")]
    public Color NoReceivedColor;
    public bool showDebug;

    public bool alwaysShow = true;
    public bool sendedFlag = false;
    public bool receivedFlag = false;
    public bool receivedbyOther = false;
    void Start() {

    }

    public void ToggleMapPointTween(bool play)
    {
        Transform tf = pointImg.transform;
        // Completing the running tweens and zeroing localPosition makes each new bob start from
        // the rest pose instead of a mid-tween offset.
        tf.DOKill(true);
        tf.localPosition = Vector3.zero;
        if (play)
        {
            // Moves 10 units up relative to rest and back every 0.5 s forever; SetUpdate(true)
            // makes it ignore Unity's time scale.
            tf.DOLocalMoveY(10, 0.5f).SetRelative().SetLoops(-1, LoopType.Yoyo)
                .SetUpdate(true);
            // Moving to last sibling draws the bobbing point above the other points in the same UI
            // parent.
            this.transform.SetAsLastSibling();
        }

    }
    [ContextMenu("isreceived")]
    public void isReceived()
    {
        FreshState(true,true,false);
    }

    public void haveMissionNoIsReceived()
    {
        FreshState(true, false, false);
    }

    public void noIsReceivedMission()
    {
        // Keeps the current sent flag, clears received and marks the point as received by another
        // mission.
        FreshState(sendedFlag, false, true);
    }

    public void NoIsSendedMission()
    {
        FreshState(false, false, false);
    }

    public void FreshState(bool sendedFlag,bool receivedFlag,bool receivedbyOther)
    {

        this.sendedFlag = sendedFlag;
        this.receivedFlag = receivedFlag;
        this.receivedbyOther = receivedbyOther;
        FreshPointState();

    }

    [ContextMenu("FreshPointState")]
    public void FreshPointState()
    {
        if (showDebug)
        {
            Debug.Log(string.Format("{0} , sendFlag?{1}, sendFlag?{2}, receivedbyOther?{3}, Time {4}", gameObject.name, sendedFlag, receivedFlag, receivedbyOther, Time.time), gameObject);
        }
        // Examples: not sent hides the marker and colours the icon NoSendPointColor; sent with
        // another mission received gives both images IsReceivedByOtherPointColor; received gives
        // isReceivedColor and isReceivedPointColor.
        receiveImg.enabled = sendedFlag;
        receiveImg.color = receivedFlag ? isReceivedColor : ((sendedFlag && receivedbyOther) ? IsReceivedByOtherPointColor : NoReceivedColor);
        pointImg.color = (receivedFlag || (sendedFlag && !receivedbyOther)) ? isReceivedPointColor : ((sendedFlag && receivedbyOther) ? IsReceivedByOtherPointColor : NoSendPointColor);

    }
}
