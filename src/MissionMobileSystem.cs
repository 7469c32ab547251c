/*
 * Drives the in-game phone's order list. Incoming missions become buttons, and the info text,
 * distance, reward and the receive, delete and give-up buttons follow the selected order and
 * whether a mission is in progress. mobileMissions and mobileButtons are appended together and
 * kept index-aligned, so every removal takes the same index from both. Accepting, deleting and
 * giving up write the shared state in MissionControlCenter.single (currentMission, doingMisson),
 * tell MapControlCenter how to mark the order's map point, and post freshBtnState so the buttons
 * refresh. Start must run before receiveMessage, since it creates both lists and looks up the map
 * center.
 */
using DG.Tweening;
using eeGames.Widget;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 处理手机页面的按钮
/// </summary>
public class MissionMobileSystem : MonoBehaviour
{
	/// <summary>
	/// Pool of sender names still free to draw; getRandomName moves each pick into peopleUsedNames
	/// and refills the pool from it once it is empty.
	/// </summary>
	public List<string> peopleNames = new List<string>();
	private List<string> peopleUsedNames = new List<string>();
    public List<MissionBaseNode> mobileMissions;
    public List<MobileMissionButton> mobileButtons;
    public Transform missionListParent;
    public Button receiveBtn;
    public Button deleteBtn;
    public Button giveUpButton;
    public Text missionInfo;
    public Text missionDistance;
    public Text missionReward;
    public GameObject missionBtnPrefab;
    public GameObject specialMissionBtnPrefab;

    /// <summary>
    /// Button of the accepted order, copied from the selection in getMission and cleared in
    /// giveUpMission.
    /// </summary>
    public MobileMissionButton currentMissionBtn;

    /// <summary>
    /// Button whose order is on screen; deleteMission clears it and then picks a replacement after
    /// a short delay.
    /// </summary>
    public MobileMissionButton selectMissionBtn;
    public MissionBaseNode selectMissionNode{
		get{
            return selectMissionBtn != null ? selectMissionBtn.missionNode : null;

		}
	}

    public MobileIcon mobileIcon;
    private MapControlCenter mapCenter;
    private MissionMiniMap mobileMap;


    void Start()
    {
        MissionControlCenter.single.mobileSystem = this;
        mobileIcon.mobileSystem = this;
        // Replaces any inspector-assigned lists with new empty ones.
        mobileButtons = new List<MobileMissionButton>();
        mobileMissions = new List<MissionBaseNode>();
        // Both lists were just created empty, so this branch always runs and the phone starts on
        // the no-order screen.
        if (mobileMissions.Count <= 0)
        {
            freshMobileNoMessage();
        }
        mapCenter = MapControlCenter.single;
        goBtn.gameObject.SetActive(false);
    }

    public bool isMobileState = false;

    #region 手机操作
    /// <summary>
    /// 收到消息之后刷新手机状态
    /// </summary>
    /// <param name="mission"></param>
    public void receiveMessage(MissionBaseNode missionNode)
    {

        mobileIcon.shake();
        // The order joins mobileMissions just before addFreshMessages appends its button, which
        // keeps both lists at the same index.
        mobileMissions.Add(missionNode);
        addFreshMessages(missionNode);

        // Marks the order's map point as available but not yet accepted.
        mapCenter.haveMissionNoIsReceived(missionNode.mappingMapPoint);


    }

	/// <summary>
	/// Returns true for the accepted or the selected button, and, when neither exists, for
	/// whichever button sits first in the list's visual order; a null button gives false.
	/// </summary>
	public bool CheckAutoSelectMissionButton(MobileMissionButton missionButton)
	{
		if(missionButton == null){
			return false;
		}
		if(currentMissionBtn == missionButton || selectMissionBtn == missionButton){
			return true;
		}

		if(currentMissionBtn == null && selectMissionBtn == null && missionButton.transform.GetSiblingIndex() == 0){
			return true;
		}
		return false;

	}


    public Transform goBtn;
    /// <summary>
    /// The high grade uses the special prefab and moves it to the top of the list; medium uses the
    /// special prefab and low the plain one, and both join the list through SetParent below.
    /// mobileButtons appends every button whatever its on-screen position, so for high-grade orders
    /// the list index and the visual order can differ.
    /// </summary>
    public virtual void addFreshMessages(MissionBaseNode missionNode)
    {
        MobileMissionButton btn = null;
        switch (missionNode.missionGrade)
        {
            case MissionGrade.high:

                btn = Instantiate(specialMissionBtnPrefab).GetComponent<SpecialMobileMissionButton>();

               btn.transform.parent = missionListParent;
                btn.transform.SetSiblingIndex(0);
                break;

            case MissionGrade.medium:

                btn = Instantiate(specialMissionBtnPrefab).GetComponent<SpecialMobileMissionButton>();

                break;

            case MissionGrade.low:
                btn = Instantiate(missionBtnPrefab).GetComponent<MobileMissionButton>();

                break;
        }

		// Only parcel and passenger jobs get a sender name; garage, oil and movie jobs keep
		// theirs.
		if (missionNode.type != typeId.garage && missionNode.type!=typeId.oil && missionNode.type!=typeId.movie) {
			missionNode.mobileName = getRandomName ();

		}


        btn.InitMissionButton(this);

        // localScale is reset to one after reparenting under the list.
        btn.transform.SetParent(missionListParent);
        btn.transform.localScale = Vector3.one;
        btn.init(missionNode);
        mobileButtons.Add(btn);

        // Observers of freshBtnState are told only after the new button is initialised and stored.
        NotificationCenter.DefaultCenter.PostNotification(this, "freshBtnState");
    }

	/// <summary>
	/// Draws without repeats. With pool [A, B], picking B leaves pool [A] and used [B]; picking A
	/// leaves pool [] and used [B, A]; the next call refills the pool with B and A. At least one
	/// name must exist across both lists, because an empty pool makes Random.Range(0, 0) return 0
	/// and the lookup at index 0 fails.
	/// </summary>
	public string getRandomName ()
	{
		if(peopleNames.Count == 0){
			peopleNames.AddRange(peopleUsedNames);
			peopleUsedNames.Clear();
		}
		var index = UnityEngine.Random.Range(0,peopleNames.Count);
        var peopleName = peopleNames[index];
        peopleUsedNames.Add(peopleName);
        peopleNames.RemoveAt(index);
		return peopleName;

	}

    /// <summary>
    /// Screen for an accepted order. For people and default jobs its wording differs from
    /// freshMobileScreen: it is built from mobileName and missionTarget.targetName, and the default
    /// case also adds mobileInfo.
    /// </summary>
    public void freshMobileScreenReceived(MissionBaseNode missionNode)
    {
        var info = string.Empty;
        switch (missionNode.type)
        {
            case typeId.oil:
                info = "前往加油站加一些汽油吧。";
                break;
            case typeId.garage:
                info = "让我们前往车库看看我们有哪些摩托。";
                break;
            case typeId.movie:
                info = "前往电影院看场电影，休息一下吧！";
                break;
            case typeId.people:
                info = "将 " + missionNode.mobileName + " 送至 " + missionNode.missionTarget.targetName;
                break;
            default:
                info ="正在派送" + missionNode.mobileName + "的 " + missionNode.mobileInfo + " 收件地址 " + missionNode.missionTarget.targetName;
                break;

        }
        missionInfo.text = info;

        // The literal "0米" is appended after the number, so a missionDistance of 12 reads as 120米.
        missionDistance.text = "距离: " + missionNode.missionDistance+"0米";
        missionReward.text = "报酬: " + missionNode.missionReward + "";

        FreshMissionState(missionNode);
    }
    /// <summary>
    /// 根据订单状态刷新三个按钮状态
    /// </summary>
    public void freshMobileScreen(MissionBaseNode missionNode)
    {
        string info = string.Empty;
        switch (missionNode.type)
        {
            case typeId.oil:
                info = "前往加油站加一些汽油吧。";
                break;
            case typeId.garage:
                info = "让我们前往车库看看我们有哪些摩托。";
                break;
            case typeId.movie:
                info = "前往电影院看场电影，休息一下吧！";
                break;
            case typeId.people:
                info = missionNode.mobileName + " 希望能最快速度抵达 " + missionNode.missionTarget.targetName;
                break;
            default:
                // For the default case only missionName is read, so missionTarget is not touched
                // here.
                info = "你收到了一份来自 " + missionNode.missionName + " 的新订单";
                break;

        }
        missionInfo.text = info;
        missionDistance.text = "距离: " + missionNode.missionDistance + "0米";
        missionReward.text = "报酬: " + missionNode.missionReward + "";

        FreshMissionState(missionNode);
    }

    /// <summary>
    /// In progress and this order accepted gives Receive. In progress with a different order gives
    /// NoReceive. Nothing in progress gives GiveUp, which shows the receive and delete buttons.
    /// </summary>
    private void FreshMissionState(MissionBaseNode missionNode)
    {
        if (MissionControlCenter.single.doingMisson)
        {
            if (missionNode.isReceived)
            {
                //当前正在做任务，查看的订单是已经接受过的订单
                freshThreeBtnState(MissionButtonState.Receive);
            }
            else
            {
                //当前正在做任务，查看的订单是没有接受的订单
                freshThreeBtnState(MissionButtonState.NoReceive);
            }
        }
        else
        {
            //当前没有做任何任务
            freshThreeBtnState(MissionButtonState.GiveUp);
        }
    }

    /// <summary>
    /// 刷新三个按键状态
    /// </summary>
    public void freshThreeBtnState(MissionButtonState state)
    {
        switch (state)
        {
            //接受过的订单
            case MissionButtonState.Receive:
                receiveBtn.gameObject.SetActive(false);
                giveUpButton.gameObject.SetActive(true);
                deleteBtn.gameObject.SetActive(false);
                break;
            //没有接受的例单和没有做任何任务的订单
            case MissionButtonState.GiveUp:
                receiveBtn.gameObject.SetActive(true);
                giveUpButton.gameObject.SetActive(false);
                deleteBtn.gameObject.SetActive(true);
                break;
            //没有订单
            case MissionButtonState.NoMessage:
                receiveBtn.gameObject.SetActive(false);
                giveUpButton.gameObject.SetActive(false);
                deleteBtn.gameObject.SetActive(false);
                break;
            //没有接受过的订单，正在做任务中
            case MissionButtonState.NoReceive:
                receiveBtn.gameObject.SetActive(false);
                giveUpButton.gameObject.SetActive(false);
                deleteBtn.gameObject.SetActive(true);
                break;
        }

			// Level mode keeps whatever visibility was chosen above but makes all three buttons
			// unclickable.
			bool isInteractable = true;
			if(ModeInfo.GetSington().IsInLevelMode){
				//任务模式时候,关闭任务三按钮的操作
				isInteractable = false;
			}

			receiveBtn.interactable = isInteractable;
			giveUpButton.interactable = isInteractable;
			deleteBtn.interactable = isInteractable;
    }

    /// <summary>
    /// 刷新手机页面
    /// </summary>
    public void freshMobileNoMessage()
    {
        missionInfo.text = "当前没有可用任务";
        missionDistance.text = string.Empty;
        missionReward.text = string.Empty;

        freshThreeBtnState(MissionButtonState.NoMessage);
    }

    /// <summary>
    /// 接取任务
    /// </summary>
    public void getMission()
    {
        //点击接受按钮的订单
        if (mobileMissions.Count <= 0 || MissionControlCenter.single.doingMisson) {
			// Accepting is blocked when there are no orders or a mission is already running; past
			// this point selectMissionBtn must be set, since its node is read directly.
			return;
		}
		currentMissionBtn = selectMissionBtn;
        currentMissionBtn.missionNode.isReceived = true;

        MissionControlCenter.single.currentMission = currentMissionBtn.missionNode;
        // isReceived and doingMisson are set before freshMobileScreenReceived runs, so its
        // FreshMissionState also lands on Receive, matching the explicit call below.
        MissionControlCenter.single.doingMisson = true;

        NotificationCenter.DefaultCenter.PostNotification(this, "freshBtnState");
        freshThreeBtnState(MissionButtonState.Receive);

        mapCenter.receiveMissionPoint(currentMissionBtn.missionNode.mappingMapPoint);

        MissionControlCenter.single.recieveMission();

        freshMobileScreenReceived(currentMissionBtn.missionNode);

        // getMission shows goBtn; Start, giveUpMission and freshBtnFromMission hide it.
        goBtn.gameObject.SetActive(true);
        mobileIcon.freshMissionInfoPanel();
    }

    /// <summary>
    /// 删除任务
    /// </summary>
    public void deleteMission()
    {
        //这个点击的按钮没有对应的订单
        if (mobileMissions.Count <= 0)
        {
            return;
        }
        //找出这个按钮在第几位
        for (int i = 0; i < mobileButtons.Count; i++)
        {
            if (mobileButtons[i] == selectMissionBtn)
            {
                MissionControlCenter.single.deleteMission(mobileButtons[i].missionNode);

                selectMissionBtn.missionNode.mappingMapPoint.ToggleMapPointTween(false);
                mapCenter.noSendMissionPoint(mobileButtons[i].missionNode.mappingMapPoint);

                NotificationCenter.DefaultCenter.RemoveObserver(selectMissionBtn, "freshBtnState");
                Destroy(mobileButtons[i].gameObject);
                mobileButtons.RemoveAt(i);
                mobileMissions.RemoveAt(i);
                selectMissionBtn = null;
                break;
            }
        }


		// The refresh runs 0.1 s later, after Destroy has removed the button object at the end of
		// the frame. With no orders left it shows the empty screen and recentres the map.
		// Otherwise it reselects the accepted order, or else the first entry of mobileButtons,
		// which for high-grade orders may not be the top button on screen.
		DOVirtual.DelayedCall(0.1f,()=>{
			if (mobileMissions.Count <= 0)
			{
				freshMobileNoMessage();
				autoDragPlayerPosition();

			}
			else
			{
				if (currentMissionBtn != null)
				{
					selectMissionBtn = currentMissionBtn;
				}
				else
				{
					selectMissionBtn = mobileButtons[0];
				}
				
				freshMobileScreen(selectMissionBtn.missionNode);
			}
			NotificationCenter.DefaultCenter.PostNotification(this, "freshBtnState");
		});
    }

    public void giveUpMission()
    {
        // Requires an accepted order, since currentMissionBtn is dereferenced. The controller's
        // giveUpMission runs before the flags are cleared; afterwards every pending order's map
        // point is redrawn from mobileMissions and the mission panel is hidden.
        MissionControlCenter.single.giveUpMission();
		MissionControlCenter.single.doingMisson = false;
        currentMissionBtn.missionNode.isReceived = false;
        currentMissionBtn = null;
        MissionControlCenter.single.currentMission = null;
        NotificationCenter.DefaultCenter.PostNotification(this, "freshBtnState");

        freshThreeBtnState(MissionButtonState.GiveUp);

        mapCenter.giveUpMissionPoint(mobileMissions);

        eeGames.Widget.UITween.HideTween("MissionPanel", true);

        goBtn.gameObject.SetActive(false);
    }
    //切到手机竖屏模式时,自动将视角定位到自己图标的位置
    public void autoDragPlayerPosition()
    {
        MapControlCenter.single.autoDragPlayerPosition();
    }

    public void freshBtnFromMission(MissionBaseNode node)
    {

        UnityEngine.Debug.Log("delete 1" + node.GetMissionNodeInfoStr()+" -> "+Time.unscaledTime);
        // The selected order goes through deleteMission, including its delayed reselection. Any
        // other order is removed from both lists at the index found in mobileMissions, and the
        // screen is left as it is.
        if (selectMissionNode == node)
        {
            UnityEngine.Debug.Log("delete 2" + node.GetMissionNodeInfoStr() + " -> " + Time.unscaledTime);
            deleteMission();
        }
        else
        {
            UnityEngine.Debug.Log("delete 3" + node.GetMissionNodeInfoStr() + " -> " + Time.unscaledTime);
            var index = mobileMissions.IndexOf(node, 0, mobileMissions.Count);
            MissionControlCenter.single.deleteMission(node);

            node.mappingMapPoint.ToggleMapPointTween(false);
            mapCenter.noSendMissionPoint(node.mappingMapPoint);

            NotificationCenter.DefaultCenter.RemoveObserver(mobileButtons[index], "freshBtnState");
            Destroy(mobileButtons[index].gameObject); mobileMissions.RemoveAt(index); mobileButtons.RemoveAt(index);
        }
        goBtn.gameObject.SetActive(false);
    }

    #endregion
    /// <summary>
    /// Buttons shown per state in freshThreeBtnState: Receive shows give-up, GiveUp shows receive
    /// and delete, NoReceive shows delete, and NoMessage shows none.
    /// </summary>
    public enum MissionButtonState
    {
        Receive,
        GiveUp,
        NoMessage,
        NoReceive
    }


    /// <summary>
    /// Marks every order still in mobileMissions as available but not accepted on the map.
    /// </summary>
    public void freshMapPoints()
    {
        for (int i = 0; i < mobileMissions.Count; i++)
        {
            mapCenter.haveMissionNoIsReceived(mobileMissions[i].mappingMapPoint);
        }
    }

    /// <summary>
    /// Points the current guide step at the first entry of mobileButtons and disables the list's
    /// LayoutGroup, so child positions stop being recalculated until FiniishMissionButtonGuide
    /// enables it again.
    /// </summary>
    public void StartMissionButtonGuide()
    {
        if(mobileButtons.Count > 0)
        {
            mobileIcon.guideSystem.CurrentGuide.guideBtn = mobileButtons[0].gameObject;
            var group = missionListParent.GetComponent<LayoutGroup>();
            if(group != null)
            {
                group.enabled = false;
            }
        }

    }

    public void FiniishMissionButtonGuide()
    {
            var group = missionListParent.GetComponent<LayoutGroup>();
            if (group != null)
            {
                group.enabled = true;
            }

    }
}
