/*
 * Marks a delivery destination. On Start it registers with MissionControlCenter and hides its main
 * object. initMissionTarget points the GPS and the on-screen arrow from the bike to it, then
 * prepares either the passenger drop-off point or the item hand-over through MissionGiveThing.
 */
using DG.Tweening;
using UnityEngine;

public class MissionTargetNode : EasyPrefabExData {
    public typeId type;
	[GameDataEditor.ReadOnly]
    public MissionBaseNode missionStart;
    public MissionGiveThing giveThing;
    public GameObject peopleGetOffPoint;
    public GameObject targetMain;
    public string targetName;
    public GameObject light;

    // Use this for initialization
    void Start() {
        MissionControlCenter.single.missionTargetList.Add(this);
        targetMain.SetActive(false);
    }

	public override void GetExData()
	{
		base.GetExData();
		// Adds targetName to the exported prefab data under the key "targetName", after the base
		// values.
		RegisterValue<string>(targetName, "targetName");
	}
	public void initMissionTarget() {

        GpsControlCenter gpscenter = GpsControlCenter.single;
        // missionStart must be assigned before this call; its path becomes the GPS route.
        gpscenter.changeNavigationPoint(missionStart, CarParkGameRule.instanse.userCar.transform, transform);
        gpscenter.currentNavigationPath = missionStart.path;
        gpscenter.changeNavigationMap(MapControlCenter.single.ingameMap);
        CarParkGameRule.instanse.missionArrow.addTarget(transform);

        // People orders enable the drop-off point and light and disable giveThing; item orders
        // enable giveThing and arm it through initGiveThing.
        if (missionStart.type == typeId.people)
        {
            peopleGetOffPoint.SetActive(true);
            giveThing.gameObject.SetActive(false);
            light.SetActive(true);
            
        }
        else
        {
            peopleGetOffPoint.SetActive(false);
            giveThing.gameObject.SetActive(true);
            giveThing.initGiveThing();
        }

    }
    /// <summary>
    /// 设置目标地点的货物类型
    /// </summary>
    /// <param name="type"></param>
    public void setMissionType(typeId type)
    {
        this.type = type;
    }
}
