/*
 * Runs the item hand-over at a delivery target. initGiveThing arms the spot: it turns the light
 * on, spawns a passenger and turns the passenger toward the rider a second later. When the player
 * enters, the bike stops, the light goes off and a sound plays, followed by a fade that names
 * sendGood. sendGood walks the rider to driverStandPoint and passes the passenger's IK target. The
 * light's active state is the arming flag that initGiveThing sets and OnTriggerEnter reads.
 */
using DG.Tweening;
using UnityEngine;

public class MissionGiveThing : MonoBehaviour
{
    public RMCRealisticMotorcycleController userCar;
    public PassagerLoader peopleLoader;
    public GameObject passager;
    public Transform driverStandPoint;
    public GameObject light;
    /// <summary>
    /// Seconds between the pre-delivery sound and the start of the fade in DoFade.
    /// </summary>
    public float soundEffect_SendGoodDelay = 0.5f;
    public string soundEffect_BeforeGiveItem = "TargetNode_BeforeGetItem";
    // Use this for initialization
    void Start()
    {

    }

    public void initGiveThing()
    {
        light.SetActive(true);
        
        // The loader's result replaces passager, and SetFaceToMotorDriver and sendGood both read
        // it later.
        passager = peopleLoader.loaderPeople();
        DOVirtual.DelayedCall(1f,()=>
        {
            SetFaceToMotorDriver();
        });
    }

    void SetFaceToMotorDriver()
    {
        // passager must already be spawned by initGiveThing; the logs pass this object so the
        // console highlights it.
        var passagerSound = passager.GetComponent<PassagerSoundEffectTrigger>();
        var userDriver = userCar.GetComponent<MotorDriverAnimator>();
        if(passagerSound == null)
        {
            Debug.LogError("passagerSound is null",gameObject);
        }
        if(userDriver == null)
        {
            Debug.LogError("userDriver is null", gameObject);
        }
        passagerSound.SetFaceToMotorDriver(userDriver);
    }

    public void destroyPeople()
    {
        if(passager != null)
        {
            Destroy(passager);
            passager = null;
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Turning the light off below disarms the spot, so further contacts do nothing until
        // initGiveThing lights it again.
        if(collider.tag == "Player" && light.activeSelf)
        {
            // Takes userCar from the game rule, so the later facing and hand-over steps use the
            // bike that is being driven now.
            userCar = CarParkGameRule.instanse.userCar;
            CarParkGameRule.instanse.userPartyBus.SetFirstState(false);
            CarParkGameRule.instanse.followCamera.ChangeCameraByName("Camera1",true);
            userCar.forceStopMotor();
            userCar.GetRigid.velocity = Vector3.zero;
            light.SetActive(false);
            DoFade();
        }
    }

    public void sendGood()
    {
        SetFaceToMotorDriver();
        CarParkGameRule.instanse.userCarDriverAnimator.driverGetOnControl.guyControl.motorToSendGood(driverStandPoint, passager.GetComponent<PasserFinalIK>());
        CarParkGameRule.instanse.changeCameraNoFade(CarParkGameRule.instanse.userCarDriverAnimator.driver.transform,"GiveThingRightCamera");
    }

    public void DoFade()
    {
        
        SoundSetting.PlaySound(soundEffect_BeforeGiveItem);
        DOVirtual.DelayedCall(soundEffect_SendGoodDelay, () =>
        {
            // FadeEffect receives this object and the method name "sendGood"; nothing else in this
            // file calls sendGood.
            FadeEffect.DoFade(0.2f, this.gameObject, "sendGood",1f);
        });

        CarParkGameRule.instanse.hideUI();
    }
}
