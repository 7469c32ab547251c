/*
 * Shows one entry in the mobile mission list. InitMissionButton binds the button to a
 * MissionMobileSystem, hooks the click and subscribes to "freshBtnState" notifications. init fills
 * the labels from a MissionBaseNode. The selected button is shared through
 * mobile.selectMissionBtn: Select un-highlights the previous holder and stops its map-point bob,
 * records itself and asks the mobile system to show the mission screen. freshBtnState redraws the
 * background and outline from doingMisson and from which button is current or selected.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

public class MobileMissionButton : MonoBehaviour {

    public GameObject unReadMissionFlag;

    public Button button;
    public Image selectMissionIcon;


    public Image missionButtonBg;
    public Image selectOutLine;//选中的按钮
    public Sprite missionButtonBgSp_select;
    public Sprite missionButtonBgSp_noselect;//未选中的背景
    public Sprite selectMissionIconSp_select;
    public Sprite selectMissionIconSp_noselect;

    public Sprite missionOutLine_Select;
    public Sprite missionOutLine_noselect;

    public Sprite grayMissionBgSp;
    [ReadOnly]
    public MissionBaseNode missionNode;
    protected MapPoint mappingMapPoint;
    public Text name;
    public Text money;

    public MissionMobileSystem mobile;
    void Awake()
    {
    }
	public void InitMissionButton (MissionMobileSystem mobileSystem) 
	{
        mobile = mobileSystem;
        button.onClick.AddListener(clickChange);
        NotificationCenter.DefaultCenter.AddObserver(this, "freshBtnState");
        // The unread flag stays visible until the first Select clears it.
        MissionControlCenter.ToggleItem(unReadMissionFlag,true);
    }
    void Start () 
	{
	}

    public virtual void freshBtnState()
    {
        // An auto-selected button runs clickChange first; the sprites below are then reset and
        // recomputed from the new selection.
        if(mobile.CheckAutoSelectMissionButton(this))    
        {
            clickChange();
        }

        missionButtonBg.sprite = missionButtonBgSp_noselect;
        selectOutLine.sprite = missionOutLine_noselect;
        // While a mission is running, only the current mission's button gets the selected
        // background and all others turn gray.
        if(MissionControlCenter.single.doingMisson)
        {
            if(mobile.currentMissionBtn == this)
            {
                missionButtonBg.sprite = missionButtonBgSp_select;
            }
            else
            {
                setGrayMission();
            }
        }
            if(mobile.selectMissionBtn == this)
            {
                selectOutLine.sprite = missionOutLine_Select;
            }
    }

    public virtual void Select()
    {
        MissionControlCenter.ToggleItem(unReadMissionFlag, false);
        selectMissionIcon.sprite = selectMissionIconSp_select;
        selectOutLine.sprite = missionOutLine_Select;
        // Only a different previous button is reset, so re-selecting the same button keeps its
        // outline and leaves its point tween alone.
        if (null != mobile.selectMissionBtn && mobile.selectMissionBtn != this)
        {
            mobile.selectMissionBtn.noSelect();
            mobile.selectMissionBtn.missionNode.mappingMapPoint.ToggleMapPointTween(false);
        }
        mobile.selectMissionBtn = this;
        // Received missions open their own screen through freshMobileScreenReceived; others open
        // the plain mission screen.
        if (missionNode.isReceived)
        {
            mobile.freshMobileScreenReceived(missionNode);
        }
        else
        {
            mobile.freshMobileScreen(missionNode);
        }

    }

    public virtual void noSelect()
    {
        selectMissionIcon.sprite = selectMissionIconSp_noselect;
        selectOutLine.sprite = missionOutLine_noselect;
    }
    public void setGrayMission()
    {
        missionButtonBg.sprite = grayMissionBgSp;
    }
    public void clickChange()
    {
        Select();
        // After selecting, the mobile map is dragged to this mission's point.
        MapControlCenter.single.aotuDragMap(missionNode.mappingMapPoint);
    }

    public virtual void init(MissionBaseNode missionNode,bool isfirst=false)
    {
        // Both the protected point copy and missionNode must be set before Select, which reads
        // missionNode.mappingMapPoint on the previous button.
        mappingMapPoint = missionNode.mappingMapPoint;
        this.missionNode = missionNode;
        name.text = missionNode.missionName;
        money.text = missionNode.missionReward + "";
        this.gameObject.name = missionNode.GetMissionNodeInfoStr();

    }
}
