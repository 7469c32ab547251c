/*
 * Dresses and tunes a vehicle from its car data. Awake works out CarName from the object's name
 * and subscribes to three refresh notifications. Start calls FreashPartyBusSurface, which applies
 * paint, wheels, unlocked boards and handling through cardata; the temp variants apply only wheel
 * or paint. Wheels are swapped by PartyBusWheelChanger children. Context-menu tools turn plain
 * wheel meshes into changers, or strip the vehicle down to a display model posed like
 * copyAttribute.
 */
using UnityEngine;
using System.Collections.Generic;
using bravonia;
using GameDataEditor;
using ExtensityMethodSets;

public class PartyBus : MonoBehaviour
{
    public Material body;
    private Texture bodyTexture;
    public Material wheel;
    private Texture wheelTexture;
    public GameObject[] WheelOBJ;
    public PartyBusWheelChanger[] wheelChangers;
    public GameObject[] borads;
    public GameObject[] boradHolders;
    public Transform lan;
    private float lanHeight;
    public bool useBodyTex = true;
    public string CarName = "car1";
    public int carIndex = 1;
    public float wheelWidth = 0.275f;

    /// <summary>
    /// 主要身体零件的筛选条件
    /// </summary>
    public List<string> chassicChildKeywords = new List<string>() { "Moto", "WheelTransforms", "SteeringMain" };

    public GDECarData cardata
    {
        get
        {
            // Every read fetches the data again from Garage.garage's car list when a garage
            // exists. Only when there is no garage does it fall back to a lookup by CarName, and
            // then only while the cached data is empty.
            if (garage == null)
            {
                garage = Garage.garage;

            }
            if (garage != null)
            {
                _cardata = garage.cars.TryGetCustom(CarName);
            }
            else if (_cardata.IsNullOrEmpty() && string.IsNullOrEmpty(CarName) == false)
            {
                GDEDataExtensions.TryGetCustom(CarName, out _cardata);
            }
            return _cardata;
        }
    }

    [ContextMenu("GetWheelChange")]
    public void GetWheelChange()
    {
        // GetComponentsInChildren also includes a changer on this object itself.
        wheelChangers = gameObject.GetComponentsInChildren<PartyBusWheelChanger>();
    }

    [ContextMenu("ChangeToWheelChange")]
    public void ChangeToWheelChange()
    {
        for (int i = 0; i < WheelOBJ.Length; i++)
        {
            ChangeToNewType(WheelOBJ[i].transform);
        }
        GetWheelChange();
    }

    private static void ChangeToNewType(Transform wheel)
    {
        // The plain wheel mesh is removed because the changer spawns a wheel prefab under this
        // transform instead.
        MeshFilter mf = wheel.GetComponent<MeshFilter>();
        if (mf != null)
        {
            DestroyImmediate(mf);
        }

        MeshRenderer mr = wheel.GetComponent<MeshRenderer>();
        if (mr != null)
        {
            DestroyImmediate(mr);
        }

        PartyBusWheelChanger wc = wheel.GetComponent<PartyBusWheelChanger>();
        if (wc == null)
        {
            wc = wheel.gameObject.AddComponent<PartyBusWheelChanger>();
        }

        wc.wheelData = new GameDataEditor.GDEItemData();
        wc.wheelData.resouce = "motor wheel01";
        // "front" is tested first, so a name holding both words gets the front prefix, and a name
        // with neither gets an empty prefix.
        if (wheel.name.Contains("front"))
        {
            wc.wheelHeadName = "wheel_front_";
        }
        else if (wheel.name.Contains("back"))
        {
            wc.wheelHeadName = "wheel_back_";
        }
        else
        {
            wc.wheelHeadName = string.Empty;
        }

        // This renames the wheel GameObject, for example to "wheel_front_WheelChangerRoot". The
        // new name still contains "front", so running the conversion again picks the same prefix.
        wc.name = wc.wheelHeadName + "WheelChangerRoot";
        wc.UpdateWheelItem();
    }


    public void SetFirstState(bool firstView)
    {
        // target must be assigned. In first-person view the passenger and the listed renderers are
        // hidden and FirstViewShowOBJ is shown; otherwise the reverse.
        if (target.currentPassager)
        {
            target.currentPassager.ToggleRenderer(!firstView);
        }

        if (FirstViewHideRendererList != null)
        {
            FirstViewHideRendererList.ToggleRenderer(!firstView);
        }

        // SetActive is called only when the state actually changes.
        if (FirstViewShowOBJ.activeSelf != firstView)
        {
            FirstViewShowOBJ.SetActive(firstView);
        }
    }

    /// <summary>
    /// 将无用的脚本去除，只留下Chassis的MotocycleSkined网格，以及位置等
    /// </summary>
    [ContextMenu("一键转换至展示车辆")]
    public void OneKeyChangeToShowBus()
    {
        DestroyImmediate(this.GetComponent<RMCRealisticMotorcycleController>());
        DestroyImmediate(this.GetComponent<RMCPoliceLights>());
        DestroyImmediate(this.GetComponent<RigidbodyInfoShow>());
        DestroyImmediate(this.GetComponent<Rigidbody>());
        DestroyImmediate(this.GetComponent<MiniMapPoint>());
        DestroyImmediate(this.GetComponent<MotorDriverAnimator>());
        DestroyImmediate(this.GetComponent<MotorDriverGetOnAnimatorControl>());
        DestroyImmediate(this.GetComponent<SplineWalker>());
        DestroyImmediate(this.GetComponent<CarShakeSpark>());
        DestroyImmediate(this.GetComponent<CarMachineCtrl>());

        Transform chassis;
        // Each named helper child must exist, because FindChild returns null for a missing name
        // and .gameObject then throws.
        DestroyImmediate(transform.FindChild("ParkCube").gameObject);
        DestroyImmediate(transform.FindChild("COM").gameObject);
        DestroyImmediate(transform.FindChild("CameraTarget").gameObject);
        DestroyImmediate(transform.FindChild("MotorWheelDust").gameObject);
        DestroyImmediate(transform.FindChild("AirColliders").gameObject);

        chassis = transform.FindChild("Chassis");
        // Moving a child out of Chassis shifts later children down one index, so the same index is
        // read again.
        for (int i = 0; i < chassis.childCount; i++)
        {
            // Keyword matches such as "MotoBody" are lifted to sit beside Chassis, so they survive
            // when Chassis is destroyed.
            if (ContainKeyWord(chassis.GetChild(i).name))
            {
                chassis.GetChild(i).parent = chassis.parent;
                i--;
            }
        }
        DestroyImmediate(chassis.gameObject);
        // copyAttribute supplies the pose and must also carry a ShowCarCameraInfo to copy from.
        transform.position = copyAttribute.position;
        transform.rotation = copyAttribute.rotation;
        var cameraInfo = transform.gameObject.AddComponent<ShowCarCameraInfo>();
        var copiedCameraInfo = copyAttribute.GetComponent<ShowCarCameraInfo>();
        cameraInfo.targetPosition = copiedCameraInfo.targetPosition;
        cameraInfo.targetRotation = copiedCameraInfo.targetRotation;
    }

    private bool ContainKeyWord(string name)
    {
        // The match ignores case: "wheeltransforms_L" contains "WheelTransforms" once both are
        // upper-cased.
        name = name.ToUpper();
        for (int i = 0; i < chassicChildKeywords.Count; i++)
        {
            if (name.Contains(chassicChildKeywords[i].ToUpper()))
            {
                return true;
            }
        }
        return false;
    }

    public RendererList FirstViewHideRendererList;
    public GameObject FirstViewShowOBJ;
    public Camera FirstCamera;

    public MotorDriverAnimator target;
    public BagLoader bagloader;
    public Transform copyAttribute;
    private void Awake()
    {
        // For example, "car12(Clone)" becomes "car12", the text after the first three characters
        // gives carIndex 12, and CarName becomes "car12". A name that fails to parse sets carIndex
        // to 0, giving "car0". A name shorter than three characters throws.
        string name = base.name.Replace("(Clone)", string.Empty);
        int.TryParse(name.Substring(3, name.Length - 3), out carIndex);
        CarName = "car" + carIndex.ToString();
        // The lan's full height is stored before FreshBoards rescales it, so every later scaling
        // starts from this value.
        if (lan != null) lanHeight = lan.localScale.y;

        // The three notification names match the public refresh methods below.
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Wheel");
        NotificationCenter.DefaultCenter.AddObserver(this, "FreashPartyBusSurface_Temp_Color");
    }

    public Garage garage;
    public GDECarData _cardata;

    #region Mud finger
    public RMCSkidmarks skidmarks;

    // Use this for initialization
    void Start()
    {
        FreashPartyBusSurface();

        skidmarks = RMCSkidmarks.SkidmarkManager;
        if (skidmarks != null)
        {
            // Skid marks from the shared manager use this vehicle's wheel width.
            skidmarks.markWidth = wheelWidth;
        }
    }
    #endregion

    #region change skin & wheel
    public void FreashPartyBusSurface_Temp_Wheel()
    {
        FreshWheel(cardata.tempwheel);
    }

    public void FreashPartyBusSurface_Temp_Color()
    {
        FreshPaint(cardata.temppaint);
    }

    public void FreashPartyBusSurface()
    {
        // With no car data nothing is applied, and an error naming CarName is logged against this
        // object.
        if (!cardata.IsNullOrEmpty())
        {
            FreshPaint(cardata.nowpaint);

            FreshWheel(cardata.nowwheel);

            FreshBoards();

            var rmc = GetComponent<RMCRealisticMotorcycleController>();
            if (rmc != null)
            {
                // Steering and top speed grow with the car's level. For example, handl 30,
                // handlAdd 5 and nowLevel 2 give SteerAngle 40.
                rmc.SteerAngle = cardata.handl + cardata.nowLevel * cardata.handlAdd;
                rmc.highSpeedSteerAngle = cardata.SteerAngle;
                rmc.highSpeedSteerAngleAtSpeed = cardata.highSpeed;
                rmc.maxSpeed = cardata.speed + cardata.nowLevel * cardata.speedAdd;
                rmc.EngineTorque = cardata.EngineTorque;
                rmc.fullStateSpeed = cardata.fullStateSpeed;
            }
        }
        else
        {
            Debug.LogError("Error Car Data: " + CarName, gameObject);
        }
    }

    private void FreshPaint(GameDataEditor.GDEItemData paintData)
    {
        if (paintData == null) return;
        if (body != null)
        {
            // In texture mode the texture reloads only when the loaded one's name differs from
            // resouce. In colour mode paintcolor is set every time.
            if (!useBodyTex ||
                bodyTexture == null ||
                bodyTexture.name != paintData.resouce)
            {
                if (useBodyTex)
                {
                    // For a resouce of "paint01", the path is "CarTex/paint01", and the texture is
                    // set as _MainTex.
                    bodyTexture = Resources.Load(string.Format(texResourcePath, paintData.resouce)) as Texture;
                    body.SetTexture(texPropertyName, bodyTexture);
                }
                else
                {
                    body.SetColor(colorPropertyName, paintData.paintcolor);
                }
            }
        }
    }

    private static string texResourcePath = "CarTex/{0}";
    private static string texPropertyName = "_MainTex";
    private static string colorPropertyName = "_Color";
    private void FreshWheel(GameDataEditor.GDEItemData wheelData)
    {
        if (wheel != null)
        {
            // This uses the same name check as the paint, so the same wheel texture is not loaded
            // twice.
            if (wheelTexture == null ||
                wheelTexture.name != wheelData.resouce)
            {
                wheelTexture = Resources.Load(string.Format(texResourcePath, wheelData.resouce)) as Texture;
                wheel.SetTexture(texPropertyName, wheelTexture);
            }
        }
        // Every changer receives the data whether or not the texture changed, and each one skips
        // reloading when its wheel already matches.
        for (int i = 0; i < wheelChangers.Length; i++)
        {
            wheelChangers[i].UpdateWheel(wheelData);
        }
    }

    private void FreshBoards()
    {
        if (borads.Length > 0)
        {
            int unlockedBoardCount = 0;
            // Only the number of unlocked boards matters, not which ones. With three unlocked,
            // boards 0 to 2 show and the rest hide.
            for (int i = 0; i < cardata.borad_list.Count; i++)
            {
                if (cardata.borad_list[i].isunlock)
                    unlockedBoardCount++;
            }
            for (int i = 0; i < borads.Length; i++)
            {
                if (i < unlockedBoardCount)
                {
                    borads[i].SetActive(true);
                }
                else
                {
                    borads[i].SetActive(false);
                }
                // Every holder is hidden first, and the one at the last shown board is turned back
                // on, so boradHolders needs as many entries as borads.
                boradHolders[i].SetActive(false);
            }

            // With no unlocked boards no holder shows, and the lan below is scaled to zero height.
            if (unlockedBoardCount > 0)
            {
                boradHolders[unlockedBoardCount - 1].SetActive(true);
            }

            if (lan != null)
            {
                // For example, 5 boards keep the lan's height and 2 boards scale it by 0.4.
                lan.localScale = new Vector3(lan.localScale.x,
                    lanHeight * ((float)unlockedBoardCount / 5), lan.localScale.z);
            }
        }
    }
    #endregion
}
