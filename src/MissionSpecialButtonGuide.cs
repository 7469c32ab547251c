/*
 * Tutorial step that stops the user's car and zeroes its velocity, then shows the GuideSystem
 * guide numbered specialButtonId. When that guide's button is clicked, MissionComplete runs as the
 * callback, restarts the motor and saves FirstEnterInGame as 1.
 */
using UnityEngine;

/// <summary>
/// 使用引导系统时的引导对象
/// </summary>
public class MissionSpecialButtonGuide : MissionNode
{
    public int specialButtonId;
    private GuideSystem guideSystem;

    void Start()
    {
        guideSystem = FindObjectOfType<GuideSystem>();
    }
    public override void GetExData()
    {
        base.GetExData();
        this.RegisterValue<int>(specialButtonId, "specialButtonId");
    }
    public override void MissionInit()
    {
        base.MissionInit();
    }

    public override void MissionStart()
    {
        base.MissionStart();
        CarParkGameRule.instanse.userCar.forceStopMotor();
        CarParkGameRule.instanse.userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        guideSystem.showGuide(specialButtonId, MissionComplete);
    }

    public override void MissionComplete()
    {
        base.MissionComplete();
        CarParkGameRule.instanse.userCar.forceStartMotor();
        PlayerPrefs.SetInt("FirstEnterInGame", 1);
    }
}
