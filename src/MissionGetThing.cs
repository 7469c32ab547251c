/*
 * Runs the pickup at a mission start when a Player-tagged object triggers it. It stores the
 * mission type, fetches the user car, driver animator and party bus from CarParkGameRule, stops
 * the motorcycle, switches the camera and queues two sounds. After 0.5 s, a 0.2 s fade leads to
 * setPeoplPosition. That method loads a bag for the type, moves the driver to
 * animationPeoplePosition, spawns the item for the type and hands it to the driver animation. The
 * spawned item is kept so destroyItem can remove it when the mission is given up or completed.
 */
using UnityEngine;
using DG.Tweening;

public class MissionGetThing : MonoBehaviour
{

    public Transform animationPeoplePosition;
    public ItemsLoader itemLoader;
    public RMCRealisticMotorcycleController userCar;
    public MotorDriverAnimator userCarDriverAnimator;
    public PartyBus userPartyBus;
    typeId type;
    [GameDataEditor.ReadOnly]
    public Item item;
    public string soundEffect_BeforeGetItem = "StartNode_BeforeGetItem";
    public float soundEffect_AfterGetItemDelay = 1.5f;
    public string soundEffect_AfterGetItem = "StartNode_AfterGetItem";

    void Start()
    {

    }

    public void triggetMission(Transform other, typeId type)
    {
        if (other.tag == "Player")
        {
            // The type is stored because setPeoplPosition takes no parameters and runs later.
            this.type = type;
            userCar = CarParkGameRule.instanse.userCar;
            userCarDriverAnimator = CarParkGameRule.instanse.userCarDriverAnimator;
            userPartyBus = CarParkGameRule.instanse.userPartyBus;
            // The user objects are fetched anew on each trigger, so setPeoplPosition works on
            // whichever car triggered last.
            userPartyBus.SetFirstState(false);

            CarParkGameRule.instanse.followCamera.ChangeCameraByName ("Camera1",true);
            userCar.forceStopMotor();
            userCar.GetRigid.velocity = Vector3.zero;

            SoundSetting.PlaySound(soundEffect_BeforeGetItem);
            SoundSetting.PlaySound(soundEffect_AfterGetItem, soundEffect_AfterGetItemDelay);
            DOVirtual.DelayedCall (0.5f, delegate {
                FadeEffect.DoFade (0.2f, gameObject, "setPeoplPosition", 1);
            });

        }
    }

    // 销毁之前获得的物体
    public void destroyItem()
    {
        if (item != null)
        {
            Debug.Log("destroyItem " + item.gameObject.name);
            Destroy(item.gameObject);
        }
    }

    public void setPeoplPosition()
    {
        Transform driver = userCarDriverAnimator.driver.transform;
        BagLoader bag = userPartyBus.bagloader;
        bag.loadBag (type);
        driver.position = animationPeoplePosition.position;

        // A copy of the loader's template item is instantiated, so the template itself stays in
        // place.
        item = Instantiate (itemLoader.getMissionItem (type).gameObject).GetComponent<Item> ();
        userCarDriverAnimator.driverGetOnControl.guyControl.missionToMotor(itemLoader.transform, item);
        CarParkGameRule.instanse.changeCameraNoFade (itemLoader.transform.parent, "GiveThingRightCamera");
    }
}
