/*
 * Shows mission buttons whose icon state depends on the mission grade, instead of swapping select
 * sprites as the base class does. Medium missions tint the icon red when selected and white when
 * not. High missions switch between the select sprite and watchadSp. Select always calls
 * freshMobileScreen, even for received missions. init picks the icon, resizes it and may select
 * the button at once.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Button for missions whose icon depends on missionGrade. Medium uses a garage or oil icon tinted
/// red when selected. High uses the ad sprite.
/// </summary>
public class SpecialMobileMissionButton : MobileMissionButton
{
    public Sprite goGarageSp;
    public Sprite addOilSp;
    public Sprite watchadSp;
    public override void Select()
    {
        MissionControlCenter.ToggleItem(unReadMissionFlag, false);
        // Low-grade missions fall through both branches, so their icon is left unchanged on
        // select.
        if (missionNode.missionGrade == MissionGrade.medium)
        {
            selectMissionIcon.color = Color.red;
        }
        if (missionNode.missionGrade == MissionGrade.high)
        {
            selectMissionIcon.sprite = selectMissionIconSp_select;
        }
        selectOutLine.sprite = missionOutLine_Select;
        if (null != mobile.selectMissionBtn && mobile.selectMissionBtn != this)
        {
            mobile.selectMissionBtn.noSelect();
            mobile.selectMissionBtn.missionNode.mappingMapPoint.ToggleMapPointTween(false);
        }
        mobile.selectMissionBtn = this;
        mobile.freshMobileScreen(missionNode);
    }

    public override void noSelect()
    {
        if (missionNode.missionGrade == MissionGrade.medium)
        {
            selectMissionIcon.color = Color.white;
        }
        if (missionNode.missionGrade == MissionGrade.high)
        {
            // Returns to watchadSp, the same sprite init sets for high missions.
            selectMissionIcon.sprite = watchadSp;
        }
        selectOutLine.sprite = missionOutLine_noselect;
    }

    public override void init(MissionBaseNode missionNode,bool isfirst=false)
    {
        mappingMapPoint = missionNode.mappingMapPoint;
        // A medium mission of a type other than garage or oil keeps whatever sprite the image
        // already had.
        if (missionNode.missionGrade == MissionGrade.medium)
        {
            name.color = Color.black;
            money.color = Color.black;
            if (missionNode.type == typeId.garage)
            {
                selectMissionIcon.sprite = goGarageSp;
            }
            if (missionNode.type == typeId.oil)
            {
                selectMissionIcon.sprite = addOilSp;
            }
        }
        if (missionNode.missionGrade == MissionGrade.high)
        {
            selectMissionIcon.sprite = watchadSp;
        }
        // Resizing after the sprite is chosen makes the image match the new sprite's pixel size.
        selectMissionIcon.SetNativeSize();
        // missionNode is stored before the auto-select below, because Select reads its grade.
        this.missionNode = missionNode;
        name.text = missionNode.missionName;
        money.text = missionNode.missionReward + "";
        // With no mission running, the first sibling selects itself; mobile must already be set by
        // InitMissionButton, since Select uses it.
        if (!MissionControlCenter.single.doingMisson && this.transform.GetSiblingIndex() == 0)
        {
            Select();

        }
    }
}
