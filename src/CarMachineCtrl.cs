/*
 * Runs a motorcycle's lights, gauges and impact feedback. FixedUpdate sets the far light from the
 * day-time system's hour and sets the rear lamps from the steering and throttle axes. Update turns
 * the speed and engine needles using the driver animator's speed and the controller's RPM. The
 * TruckUi indicators follow each light change, and hard collisions shake the park rule's follow
 * camera. Start must run InitData before Update reads motor and motorDriver.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using DarkTonic.MasterAudio;

public class CarMachineCtrl : MonoBehaviour
{
    [Header("外部设备:")]
    //尾灯,近光灯,远光灯;
    public GameObject leftBackLight;
    public GameObject rightBackLight;
    public GameObject nearLight;
    public GameObject farLight;

    [Header("声音:")]
    //危险时候闪动声音;
    public AudioClip flashSoundClip;
    //刹车回弹声音;
    public AudioClip breakSoundClip;

    // 转向灯类型0无状态,1左灯,2右灯,3双闪;
    int backFlashType = 0;

    //是否有开启尾灯;
    bool backLightIsOn = false;

    //雨刮器状态开启;
    bool swperOn = false;

    //车灯状态;
    int carLightState = 0;


    //公共资源;
    public TruckUi ui;

    bool canBreak;  //急刹车状态;

    AudioSource flashAudio;
    AudioSource breakAudio;

    float nowWheelAngle; //车辆转角变量数据;

    //驾驶动画组件;
    public MotorDriverAnimator motorDriver;
    //机车组件;
    public RMCRealisticMotorcycleController motor;

    //尾灯状态;
    public BreakLightState nowLightState;


    // Use this for initialization
    void Start()
    {
        InitData();
    }

    public void InitData()
    {
        flashAudio = RCCCreateAudioSource.NewAudioSource(gameObject, "flashSound", 20, 100, 0, flashSoundClip, true, true, false);
        // The flash sound source starts silent through volume 0.
        flashAudio.volume = 0;
        breakAudio = RCCCreateAudioSource.NewAudioSource(gameObject, "breakSound", 20, 100, 1, breakSoundClip, false, false, false);



        // These lookups replace any Inspector assignment of motor and motorDriver.
        motor = transform.GetComponent<RMCRealisticMotorcycleController>();

        motorDriver = transform.GetComponent<MotorDriverAnimator>();
    }

    void FixedUpdate()
    {

        // Time.frameCount counts rendered frames, so this check can run several times in one frame
        // or be skipped when no physics step falls on a multiple of ten.
        if (Time.frameCount % 10 == 0)
        {

            // Between hour 5 and hour 18, both exclusive, the far light is off; for example, at 12
            // it is off and at 18 or 20 it is on.
            if (LanvozaDayTimeSystem.GetSington().nowTime < 18 && LanvozaDayTimeSystem.GetSington().nowTime > 5)
            {
                OpenFarLight(false);

                ui.NearLightUI.enabled = false;
            }
            else
            {
                OpenFarLight(true);
                ui.NearLightUI.enabled = true;
            }
        }


        AutoJudageLeftRightLight();
    }

    void AutoJudageLeftRightLight()
    {
        float x = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
        float z = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");

        // Braking, meaning a vertical input below -0.1, lights both rear lamps and overrides
        // steering. A 0.1 dead zone applies to each axis.
        if (z < -0.1f)
        {
            SetLeftBreakLight(true);
            SetRightBreakLight(true);
            ui.leftLightUI.enabled = true;
            ui.RightLightUI.enabled = true;
        }
        else
        {
            // Steering right beyond 0.1 lights only the right lamp, and steering left beyond -0.1
            // lights only the left one.
            if (x > 0.1f)
            {
                SetRightBreakLight(true);
                ui.RightLightUI.enabled = true;
                SetLeftBreakLight(false);
                ui.leftLightUI.enabled = false;
                return;

            }
            else if (x < -0.1f)
            {
                SetLeftBreakLight(true);
                SetRightBreakLight(false);
                ui.leftLightUI.enabled = true;
                ui.RightLightUI.enabled = false;
                return;
            }
            else
            {
                SetRightBreakLight(false);
                SetLeftBreakLight(false);
                ui.RightLightUI.enabled = false;
                ui.leftLightUI.enabled = false;
                return;
            }

        }



    }

    /// <summary>
    /// These factors convert speed and RPM into needle angles in degrees.
    /// </summary>
    public float speedRate = 1.5f;
    public float EngineRPMs = -0.016f;
    public float EngineRPMs_2 = -1.375f;
    public float SpeedRPMs = -1.17857f;


    void Update()
    {


        // For example, a speed of 40 gives 40 × -1.17857 × 1.5 ≈ -70.7 degrees on z.
        ui.speedArrow.localEulerAngles = new Vector3(0, 0, motorDriver.currentSpeed * SpeedRPMs * speedRate);

        // For example, 5000 RPM × -0.016 gives -80 degrees.
        ui.engineArrow.localEulerAngles = new Vector3(0, 0, motor.EngineRPM * EngineRPMs);

        if (ui.speedText != null)
        {
            // The cast truncates, so a speed of 39.9 displays as 39.
            ui.speedText.text = ((int)motorDriver.currentSpeed).ToString();
        }
    }


    void OnEngineStart()
    {
    }

    void OnTrumpet()
    {
        MasterAudio.PlaySound("TruckSiren");//播放鸣笛声音
    }



    void OpenNearLight(bool isOn)
    {
        // Returning early skips SetActive when the light already matches the request.
        if (isOn == nearLight.activeSelf)
        {
            return;
        }

        nearLight.SetActive(isOn);


    }

    void OpenFarLight(bool isOn)
    {

        if (isOn == farLight.activeSelf)
        {
            return;
        }

        farLight.SetActive(isOn);
    }

    void SetRightBreakLight(bool isOn)
    {
        if (isOn == rightBackLight.activeSelf)
        {
            return;
        }

        rightBackLight.SetActive(isOn);

        // nowLightState changes only when the lamp actually toggles. It becomes twoopen if the
        // left was recorded, otherwise rightopen, whether the lamp turned on or off.
        if (nowLightState != BreakLightState.leftopen)
        {
            nowLightState = BreakLightState.rightopen;
        }
        else
        {
            nowLightState = BreakLightState.twoopen;
        }
    }

    void SetLeftBreakLight(bool isOn)
    {
        if (isOn == leftBackLight.activeSelf)
        {
            return;
        }

        leftBackLight.SetActive(isOn);

        // This mirrors the right lamp: the state becomes twoopen only when rightopen was recorded.
        if (nowLightState != BreakLightState.rightopen)
        {
            nowLightState = BreakLightState.leftopen;
        }
        else
        {
            nowLightState = BreakLightState.twoopen;
        }

    }

    public enum BreakLightState
    {
        none = 0, rightopen = 1, leftopen = 2, twoopen = 3,
    }

    //碰撞检测;
    void OnCollisionEnter(Collision collision)
    {
        // Hits with no contacts or with a relative speed under 5 cause no shake.
        if (collision.contacts.Length < 1 || collision.relativeVelocity.magnitude < 5)
            return;
        //摄像机摇动;
        
        //Not when car start!!
        if (CarParkGameRule.instanse){
            // Shake strength grows with impact speed; for example, 10 units per second passes 0.5,
            // 0.1 and 500.
            CarParkGameRule.instanse.followCamera.ShakeCamera(0.5f, collision.relativeVelocity.magnitude * 0.01f, (int)(50 * collision.relativeVelocity.magnitude));
        }

    }

    void CreateShakeEffect()
    {

    }


}
