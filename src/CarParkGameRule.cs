/*
 * Runs one gameplay scene for a motorcycle passenger-and-delivery game. Awake publishes the static
 * instance and reads the mode flags. Start registers notification handlers, loads the level
 * prefabs for the current mode and starts the star-time coroutine. Update counts the clock down in
 * level mode, or up otherwise, and fails the run when it reaches zero. Notifications drive the
 * passenger get-on and get-off sequence and the skid finish, and every win path ends in
 * ShowCompleteEffect and then ShowWinUI. Panels pause play with TimeManager.scale = 0, and the
 * methods that leave the scene set it back to 1 before loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityStandardAssets.CrossPlatformInput;
using DG.Tweening;
using FluffyUnderware.Curvy.Controllers;
using FluffyUnderware.Curvy;
using GameDataEditor;
using HighlightingSystem;
using eeGames.Widget;
using DarkTonic.MasterAudio;

/// <summary>
/// Park game rule.
/// </summary>
public class CarParkGameRule : MonoBehaviour {
    /// <summary>
    /// Set by OnNextLevel only when a next level exists. Because it is static, it keeps its value
    /// when the Garage scene loads.
    /// </summary>
    public static bool autoShowLevelSelect = false;
    public BannerToggler banenrToggle;
    public Transform controlRoot;
    public SmoothFollow followCamera;
    public FollowCameraRotation followCameraRotation;
    public MotorDriverFirstView motorDriverFirstView;
    public MissionArrow missionArrow;
    public Transform targetStartPoint;
    public GameObject player;
    public RMCRealisticMotorcycleController userCar;
    public MotorDriverAnimator userCarDriverAnimator;
    public PartyBus userPartyBus;
    public GameObject levelCreator;
    /// <summary>
    /// Set by SkipThePasagerWalkAnimator. SetToWalkOnTargetPosition and SetToWalkOffTargetPosition
    /// clear it. MotorBikeEndGetOff reads it to choose between an instant finish and a delayed
    /// finish with a fade.
    /// </summary>
    public bool inSkipState = false;
    public GameObject currentMisiion;//当前任务
    public GameObject freeModeTip;
    public Transform carMainTrigger;

    [ReadOnly]
    public bool hasLevelSendMissions = false;
    public int currentGameMissionCount = 0;

    public string[] cameraList;

    public CarParkUICtrl uiCtrl;

    /// <summary>
    /// Index into cameraList. ChangeCameraViewWithCarControl wraps it to 0, and Start uses it
    /// directly, so it must already be a valid index when the scene starts.
    /// </summary>
    public int nowCameraIndex;
    public bool loadExcelData = false;

    [HideInInspector]
    public int freeModeCoins = 0;
    private GDELevelDataData _nowLevelData;
    /// <summary>
    /// Fetched lazily for the current level the first time the cached value is null or empty, then
    /// reused for the rest of the scene.
    /// </summary>
    private GDELevelDataData nowLevelData {
        get {
            if (_nowLevelData.IsNullOrEmpty()) {
                _nowLevelData = Main.Sington().GetNowLevelData(level);
            }
            return _nowLevelData;
        }
    }

    public bool isFail = false;

    public bool EditorLevel = false;

    public float maxSpeedGetInDoor = 40.0f;
    public float maxSpeedSkidInDoor = 40.0f;
    public string crashInfo = "Your motorcycle crashed!";
    private int nowGoods;
    /// <summary>
    /// When true, Update waits for the bike to drop below stopSpeedOffset, clears the flag so it
    /// fires once, and calls ShowCheerGesture 0.5 s later.
    /// </summary>
    public bool checkShowWin = false;
    public ParkingGetOnArea currentGetOnArea;
    public ParkingGetOffArea currentGetOffArea;

    public bool isWin = false;
    public string TestCar = "";
    public bool isInFreeMode = false;
    public bool isInLevelMode = false;
    public GameObject freeModeLevel;
    public CarSpawnPoint spawnPoint;
    public List<GameObject> normalUI;
    public FreeModeRewardPanel freeModePanel;

    public bool isInGuide;

    public LanvozaDayTimeSystem dayTimeSystem;

    public int passagerGetOffAward = 50;

    public int TestLevel = -1;
    /// <summary>
    /// Read from user data on every access, so OnNextLevel's increment is seen by the next scene.
    /// </summary>
    public int level {
        get {
            return Main.Sington().GetUserData().nowlevel;
        }
    }
    /// <summary>
    /// Remaining seconds in level mode. In career, free and editor play it counts up. The star
    /// thresholds and the win bonus are compared against it.
    /// </summary>
    public float time = 100.0f;
    public float hp = 3.0f;
    public bool reduseTime = true;

    public float stopSpeedOffset = .1f;
    /// <summary>
    /// Sets the static instance here, in Awake, so other components can reach it from their own
    /// Start.
    /// </summary>
    void Awake() {
        instanse = this;
        isInFreeMode = ModeInfo.GetSington().IsInFreeMode;
        isInLevelMode = ModeInfo.GetSington().IsInLevelMode;
        dayTimeSystem.ChangeDayTimeData(0);
        if (TrafficNavigation.GetInstance() != null) {
            TrafficNavigation.GetInstance().ClearNavigations();
        }
    }


    public List<ModeUISetter> modeUISetter = new List<ModeUISetter>();

    // Use this for initialization
    void Start() {
        // Interstitial ads at scene start appear only in level and free modes.
        if (isInLevelMode || isInFreeMode) {
            ShowAD();
        }

        if (isInFreeMode || isInLevelMode) {
            // In level and free modes the mission center's maxMissionNum is set to 0.
            MissionControlCenter.single.maxMissionNum = 0;
        }
        InitModeUI();

        followCameraRotation = followCamera.gameObject.GetComponent<FollowCameraRotation>();
        // Passing true makes SetCameraByName call UpdateCamera(true), which places the camera at
        // its first view immediately.
        SetCameraByName(cameraList[nowCameraIndex], true);

        // Each name registered here matches a method of this class with the same name. Renaming
        // one of those methods silently detaches its handler.
        NotificationCenter.DefaultCenter.AddObserver(this, "ParkComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "BusPeopleGoInOver");
        NotificationCenter.DefaultCenter.AddObserver(this, "MissionComplete");
        NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
        NotificationCenter.DefaultCenter.AddObserver(this, "LevelParkingAreaMade");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeBeginGetOn");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeEndGetOn");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeBeginGetOff");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeEndGetOff");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeGetInAreaPark");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeGetOffAreaPark");
        NotificationCenter.DefaultCenter.AddObserver(this, "SetRotationCamera");
        NotificationCenter.DefaultCenter.AddObserver(this, "SetNormalCamera");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorBikeFlashBlack");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorSkid");
        NotificationCenter.DefaultCenter.AddObserver(this, "SetPassagerDirection");
        NotificationCenter.DefaultCenter.AddObserver(this, "MotorCompleteLevelSkid");
        // Invoked by name after 0.1 s, so PlayMusic must keep this exact name.
        Invoke("PlayMusic", 0.1f);

        if (!EditorLevel) {
            if (isInLevelMode) {
                // Level mode instantiates the shared "Level/Level" prefab and then the numbered
                // one, for example "Level/Level3" for level 3. levelCreator ends up holding the
                // numbered prefab. The clock starts at the level data's Time value.
                levelCreator = (GameObject)Instantiate(Resources.Load("Level/Level"));
                levelCreator = (GameObject)Instantiate(Resources.Load("Level/Level" + level));
                time = nowLevelData.Time;
                reduseTime = true;
                totalTime = time;
                currentGameMissionCount = 0;
            } else if (!isInFreeMode) {
                levelCreator = (GameObject)Instantiate(Resources.Load("Level/Level"));
                // A stored value of 0 for FirstEnterInGame makes career mode also load a guide
                // prefab. It is GuideLevel on the first guide; otherwise it is one of two
                // cover-guide prefabs, chosen by the oil purchase state.
                if (PlayerPrefs.GetInt("FirstEnterInGame", 0) == 0) {
                    if (Main.Sington().isFirstGuide) {
                        levelCreator = (GameObject)Instantiate(Resources.Load("Level/GuideLevel"));
                    } else {
                        string name = OilAdder.GetSington().IsRealMoneyOilBuyState?"CoverGuide_WithoutOil":"CoverGuide";
                        levelCreator = (GameObject)Instantiate(Resources.Load("Level/" + name));
                    }
                    isInGuide = true;
                }

                // reduseTime is false here, so Update counts time upward instead of toward a
                // timeout.
                reduseTime = false;
                totalTime = time;
            } else {
                levelCreator = (GameObject)Instantiate(Resources.Load("Level/Levelfree"));
                levelCreator = (GameObject)Instantiate(Resources.Load("Level/LevelFreeGarage"));
                reduseTime = false;
            }
        }else {
            // Editor levels load no prefab. Because EditorLevel is true, Update counts time up
            // from 1.
            time = 1.0f;
        }
        SetHideSkipButton();

        // This returns immediately outside level mode, so the star coroutine runs only there.
        StartStarTimeCaculate();
    }

    public void showUI() {
        UITween.ShowTween("AnimationCloseUI", true);
    }
    public void hideUI() {
        UITween.HideTween("AnimationCloseUI", true);
        // Forces the Vertical virtual button up 0.6 s after the hide tween, so no throttle stays
        // held once the controls are gone.
        DOVirtual.DelayedCall(0.6f, () => {
            CrossPlatformInputManager.SetButtonUp("Vertical");
        });
    }

    /// <summary>
    /// Needs userCar already assigned. It disables control, wires the PartyBus to the driver
    /// animator, and points the follow camera at the bike's "CameraTarget" child.
    /// </summary>
    public void init() {
        userCar.canControl = false;
        userCarDriverAnimator = userCar.GetComponent<MotorDriverAnimator>();
        userPartyBus = userCar.GetComponent<PartyBus>();
        userPartyBus.target = userCarDriverAnimator;
        motorDriverFirstView = userCar.GetComponentInChildren<MotorDriverFirstView>();
        followCamera.target = userCar.transform.FindChild("CameraTarget");
    }

    public void StartStarTimeCaculate() {
        if (!ModeInfo.GetSington().IsInLevelMode) {
            return;
        }
        totalTime = nowLevelData.Time;

        startime1 = nowLevelData.g1st;
        startime2 = nowLevelData.g2st;
        startime3 = nowLevelData.g3st;
        StartCoroutine(StarTimeCalculate());
    }

    private float startime1, startime2, startime3, totalTime;

    /// <summary>
    /// Polls every 0.1 s as the clock falls. When time drops below g3st it shows BestStar3 and
    /// displays g2st next, then does the same for g2st and g1st. Example: with g3st=60, g2st=30 and
    /// g1st=10, the three tweens fire at 60, 30 and 10 s left. If a later threshold is not lower
    /// than the one before it, that wait ends at once.
    /// </summary>
    IEnumerator StarTimeCalculate() {
        uiCtrl.FreashStarTime(startime3);
        while (time >= startime3) {
            yield return new WaitForSeconds(0.1f);
        }
        UITween.ShowTween("BestStar3", true);
        uiCtrl.FreashStarTime(startime2);
        while (time >= startime2) {
            yield return new WaitForSeconds(0.1f);
        }
        UITween.ShowTween("BestStar2", true);
        uiCtrl.FreashStarTime(startime1);
        while (time >= startime1) {
            yield return new WaitForSeconds(0.1f);
        }
        UITween.ShowTween("BestStar1", true);
    }

    void InitModeUI() {
        for (int i = 0; i < modeUISetter.Count; i++) {
            modeUISetter[i].SetModeUI();
        }
    }

    /// <summary>
    /// Switches first-person state off and aims the AnimationCamera at the current mission object
    /// for the boarding animation.
    /// </summary>
    public void changeMissionAnimaionCamera() {
        userCar.GetComponent<PartyBus>().SetFirstState(false);
        followCamera.target = currentMisiion.transform;
        followCamera.ChangeCameraByName("AnimationCamera");
    }

    /// <summary>
    /// Points the camera back at the bike root and reapplies the selected camera, including
    /// FirstView handling.
    /// </summary>
    public void reverseCarCamera() {
        followCamera.target = userCar.gameObject.transform;
        SetCameraByName(cameraList[nowCameraIndex]);
    }

    public void SetStartPoint(NotificationCenter.Notification note) {
        targetStartPoint = (note.sender as StartPoint).transform;
    }

    public void SetRotationCamera(NotificationCenter.Notification note) {
        SetCameraByName("RotationCamera");
    }

    public void SetNormalCamera(NotificationCenter.Notification note) {
        SetCameraByName(cameraList[nowCameraIndex]);
    }

    public void changeCamera(Transform target, string cameraName) {
        followCamera.target = target;
        followCamera.ChangeCameraByNameWithFade(cameraName, .5f, 0);
    }
    public void changeCameraNoFade(Transform target, string cameraName) {
        followCamera.target = target;
        followCamera.ChangeCameraByName(cameraName, true);
    }

    /// <summary>
    /// CheckCameraState runs after the change, so for FirstView it retargets the camera to the
    /// PartyBus first-person camera.
    /// </summary>
    private void SetCameraByName(string targetname, bool setPositionRightNow = false) {
        followCamera.ChangeCameraByName(targetname);
        CheckCameraState(targetname);
        if (setPositionRightNow)
            followCamera.UpdateCamera(true);
    }

    public void ShowTip1() {
        if (Main.Sington().GetUserData().nowlevel == 1) {
            Instantiate(Resources.Load("Tip1"));
        }
    }

    public void ShowTip1Two() {
        if (Main.Sington().GetUserData().nowlevel == 1) {
            Instantiate(Resources.Load("Tip1-2"));
        }
    }

    private FreeModeReward freeModeReward;

    /// <summary>
    /// Finds FreeModeReward by object name on first use. Each checkpoint adds its money to
    /// freeModeCoins, which OnExit later passes to the reward panel.
    /// </summary>
    public void OnFreeModeCheckPointEnter() {
        UITween.ShowTween("freeModeReward", true);
        if (freeModeReward == null) {
            freeModeReward = GameObject.Find("FreeModeReward").GetComponent<FreeModeReward>();
        }
        freeModeCoins += freeModeReward.money;
        freeModeReward.playAnimation();
    }

    public void ShowTip2() {
    }

    public void ShowTip3() {
        if (Main.Sington().GetUserData().nowlevel == 3) {
            Instantiate(Resources.Load("Tip3"));
        }
    }

    void PlayMusic() {
        MasterAudio.StartPlaylist("InGame");
    }


    // Update is called once per frame
    void Update() {
        // Runs before the game-over return, so the control UI keeps following canControl after the
        // run ends.
        CheckControlState();
        if (isGameOver) {
            return;
        }
        if (!EditorLevel && reduseTime) {
            // The clock does not run while another system controls the bike, and it stops
            // decrementing once it reaches 0.
            if (userCar != null && !userCar.controlByOther && time > 0) {
                time -= Time.deltaTime;
            }
        } else {
            time += Time.deltaTime;
        }
        // isFail makes the timeout fire once. isGameOver stops further clock changes, and ShowFail
        // runs 1 s later.
        if (time <= 0 && !isFail) {
            isFail = true;
            uiCtrl.ShowInfo("时间到!");
            isGameOver = true;
            DOVirtual.DelayedCall(1, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }

        if (checkShowWin) {
            if (userCar.GetRigid.velocity.magnitude < stopSpeedOffset) {
                checkShowWin = false;
                DOVirtual.DelayedCall(0.5f, () => {
                    ShowCheerGesture();
                });
            }
        }
    }

    public bool isGameOver = false;

    private void ShowAD() {
        ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, false);
    }

    /// <summary>
    /// With checkCarrarMode true, the ad is flagged disabled in career mode, meaning neither free
    /// nor level mode. With false, it is never flagged disabled.
    /// </summary>
    private void ShowInterstitialAds(SDKManager.InterstitialAdsType adType, bool checkCarrarMode) {
        bool disableAd = false;
        if (checkCarrarMode) {
            disableAd = !isInFreeMode && !isInLevelMode;
        }
        SDKManager.Instance().ShowInterstitialAds(adType, disableAd);
    }

    /// <summary>
    /// Pauses play through TimeManager.scale = 0 and hides the banner. Only the scene-leave methods
    /// restore the scale.
    /// </summary>
    private void ShowFail() {
        ShowAD();
        TimeManager.scale = 0;
        uiCtrl.OpenFail();
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, false);
    }

    void ParkComplete(NotificationCenter.Notification note) {
        followCamera.ChangeCameraByName("Camera2");
        userCar.canControl = false;
    }

    /// <summary>
    /// Crash sequence: it switches to the Dead camera, disables control, slows time to half, and
    /// raises the rigidbody's center of mass so the bike tips. On the first crash it schedules the
    /// explosion at 1 s and the outcome at 2.5 s, and leaves first-person view by cycling to the
    /// next camera.
    /// </summary>
    void OutSide(NotificationCenter.Notification note) {
        Debug.Log("Out Side " + Time.time);
        followCamera.ChangeCameraByName("Dead", true);
        userCar.canControl = false;
        if (!isFail) {
            Invoke("ShowOutSideOver", 2.5f);
            Invoke("ShowExplosion", 1.0f);
            if (motorDriverFirstView.enabled || followCamera.nowFollowData.name == "FirstView") {
                ChangeCameraViewWithCarControl();
            }
        }
        TimeManager.scale = 0.5f;
        userCar.GetRigid.centerOfMass = new Vector3(0, 5, 0);
        isFail = true;
    }

    /// <summary>
    /// Same crash sequence as the notification handler above, for callers that invoke it directly.
    /// </summary>
    public void OutSide() {
        Debug.Log("Out Side " + Time.time);
        followCamera.ChangeCameraByName("Dead", true);
        userCar.canControl = false;
        if (!isFail) {
            Invoke("ShowOutSideOver", 2.5f);
            Invoke("ShowExplosion", 1.0f);
            if (motorDriverFirstView.enabled || followCamera.nowFollowData.name == "FirstView") {
                ChangeCameraViewWithCarControl();
            }
        }
        TimeManager.scale = 0.5f;
        userCar.GetRigid.centerOfMass = new Vector3(0, 5, 0);
        isFail = true;
    }

    void SetPassagerDirection(NotificationCenter.Notification note) {
        if (userCar != null) {
            PassagerSoundEffectTrigger target = note.sender as PassagerSoundEffectTrigger;
            target.SetFaceToMotorDriver(userCarDriverAnimator);
        }

    }

    /// <summary>
    /// Freezes and hides the bike, detaches the camera, and spawns the explosion prefab at the
    /// bike's last position and rotation.
    /// </summary>
    private void ShowExplosion() {
        userCar.GetRigid.isKinematic = true;
        userCar.gameObject.SetActive(false);
        followCamera.target = null;
        Instantiate(Resources.Load("fireExplosionBase"), userCar.gameObject.transform.position, userCar.gameObject.transform.rotation);
        MasterAudio.PlaySound("explosion");
    }

    /// <summary>
    /// The sender must be a GoodTriger. The UI shows remaining/total, for example "2/5". At zero
    /// goods it checks again after 1 s.
    /// </summary>
    void GoodChange(NotificationCenter.Notification note) {
        nowGoods = (note.sender as GoodTriger).totleGoods;
        uiCtrl.FreashGoodData(((GoodTriger)note.sender).totleGoods + "/" + ((GoodTriger)note.sender).goods.Length);
        if (nowGoods == 0 && !isFail) {
            Invoke("ShowGoodLoseOver", 1.0f);
        }
    }
    /// <summary>
    /// Re-reads nowGoods, so if the count is back above zero within that second, the failure is not
    /// shown.
    /// </summary>
    private void ShowGoodLoseOver() {
        if (nowGoods == 0) {
            isFail = true;
            isGameOver = true;
            uiCtrl.ShowInfo("All the goods lost!");
            DOVirtual.DelayedCall(2, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
    }

    /// <summary>
    /// In free mode a crash opens the free-mode reward panel through OnExit instead of the fail
    /// screen.
    /// </summary>
    private void ShowOutSideOver() {
        if (isInFreeMode) {
            OnExit();
        } else {
            TimeManager.scale = 0.5f;
            uiCtrl.ShowInfo(crashInfo);
            isGameOver = true;
            DOVirtual.DelayedCall(2, ShowFail);
            MasterAudio.PlaySound("TimeOut");
        }
    }

    void BusPeopleGoInOver(NotificationCenter.Notification note) {
        userCar.canControl = true;
        followCamera.ChangeCameraByName(cameraList[nowCameraIndex]);
    }

    public void SetShowSkipButton() {
        uiCtrl.SetSkipButtonState(true);
    }

    public void SetHideSkipButton() {
        uiCtrl.SetSkipButtonState(false);
    }

    /// <summary>
    /// Marks the skip, then ends whichever walk the current passenger is doing. The seat or target
    /// snap happens later, in the end-of-walk handlers.
    /// </summary>
    public void SkipThePasagerWalkAnimator() {
        inSkipState = true;
        if (userCarDriverAnimator.currentPassager.isGettingOn) {
            userCarDriverAnimator.currentPassager.SkipWalkOn();
        } else if (userCarDriverAnimator.currentPassager.isGettingOff) {
            userCarDriverAnimator.currentPassager.SkipWalkOff();
        }
    }

    public void MotorBikeBeginGetOn() {
        DOVirtual.DelayedCall(0.5f, () => {
            SetShowSkipButton();
        });
    }

    /// <summary>
    /// The passenger is unparented now and re-seated on the seat transform after 0.5 s. At the same
    /// moment a skipped walk-on is snapped and the skip flag cleared. Control, motor and camera are
    /// restored immediately.
    /// </summary>
    void MotorBikeEndGetOn(NotificationCenter.Notification note) {
        MotorBikeFlashBlack(null);
        DOVirtual.DelayedCall(0.5f, () => {
            SetPassagerSeatState();
        });
        DOVirtual.DelayedCall(0.5f, () => {
            SetToWalkOnTargetPosition();
        });
        SetHideSkipButton();
        SetUserControlState(true);
        userCar.forceStartMotor();
        userCarDriverAnimator.currentPassager.transform.SetParent(null);
        reverseCarCamera();
        if (Main.Sington().GetUserData().nowlevel == 1) {
            DOVirtual.DelayedCall(1, () => {
                ShowTip1Two();
            });
        }
    }

    void SetToWalkOnTargetPosition() {
        if (inSkipState) {
            userCarDriverAnimator.currentPassager.SetToWalkOnTargetPosition();
            inSkipState = false;
        }
    }

    /// <summary>
    /// Shows the skip button after 1 s and releases the passenger from the seat after 0.5 s, under
    /// a short fade.
    /// </summary>
    void MotorBikeBeginGetOff(NotificationCenter.Notification note) {
        MotorBikeFlashBlack(null);
        DOVirtual.DelayedCall(1, () => {
            SetShowSkipButton();
        });
        DOVirtual.DelayedCall(.5f, () => {
            SetPassagerSeatState(false);
        });
    }

    /// <summary>
    /// With a skip, the snap runs at 0.5 s and mission completion is delayed to 0.6 s, so
    /// completion comes after the passenger is placed. Without a skip, the passenger is cleared at
    /// once and completion is scheduled with no delay.
    /// </summary>
    void MotorBikeEndGetOff(NotificationCenter.Notification note) {
        float delayTime = 0;
        if (inSkipState) {
            delayTime = .6f;
            MotorBikeFlashBlack(null);
            DOVirtual.DelayedCall(0.5f, SetToWalkOffTargetPosition);
        }
        SetHideSkipButton();
        SetUserControlState(true);
        userCar.forceStartMotor();
        SetCameraByName(cameraList[nowCameraIndex]);

        if (!inSkipState)
            userCarDriverAnimator.currentPassager = null;
        DOVirtual.DelayedCall(delayTime,
                MissionControlCenter.single.currentMission.completeMission);
    }

    public void SetToWalkOffTargetPosition() {
        if (inSkipState) {
            if (userCarDriverAnimator.currentPassager != null) {
                userCarDriverAnimator.currentPassager.SetToWalkOffTargetPosition();
                userCarDriverAnimator.currentPassager = null;
            }
            inSkipState = false;
        }
    }

    /// <summary>
    /// Called by name from the FadeEffect.DoFade call in MotorBikeGetInAreaPark, so the method name
    /// must stay as is.
    /// </summary>
    public void changeCameraGetOn() {
        changeMissionAnimaionCamera();
        MotorBikeBeginGetOn();
    }
    /// <summary>
    /// Needs currentGetOnArea set beforehand. It plays the whistle, fades and switches camera at
    /// 0.5 s, and starts the passenger's walk at 1.2 s.
    /// </summary>
    public void MotorBikeGetInAreaPark() {
        MasterAudio.PlaySound("whistling");
        DOVirtual.DelayedCall(1.2f, () => {
            GetOnMotorWithDelay(currentGetOnArea);
        });

        DOVirtual.DelayedCall(0.5f, () => {
            FadeEffect.DoFade(0.6f, gameObject, "changeCameraGetOn", 0.6f);
        });
    }

    /// <summary>
    /// A target with negative local x, left of the bike, uses get-on path 0. Any other position
    /// uses path 1.
    /// </summary>
    private void GetOnMotorWithDelay(ParkingGetOnArea getOnArea) {
        userCarDriverAnimator.currentPassager = getOnArea.currentPasssager;
        if (userCarDriverAnimator.transform.InverseTransformPoint(getOnArea.passagerTargetTransform.position).x < 0) {
            userCarDriverAnimator.currentPassager.BeginGetOn(userCarDriverAnimator.passagerGetOnPath[0]);
        } else {
            userCarDriverAnimator.currentPassager.BeginGetOn(userCarDriverAnimator.passagerGetOnPath[1]);
        }
        userCarDriverAnimator.currentPassager.getOnParkingArea = getOnArea.gameObject;
    }

    void SetUserControlState(bool controlFlag) {
        userCar.canControl = controlFlag;
    }

    /// <summary>
    /// Uses the same side test as get-on. A passenger leaving on the left gets the "RightSide"
    /// camera, and one leaving on the right gets "LeftSide". The bike is stopped and its position
    /// frozen for 0.2 s, then the previous constraints are restored.
    /// </summary>
    void MotorBikeGetOffAreaPark(NotificationCenter.Notification note) {
        currentGetOffArea = note.sender as ParkingGetOffArea;
        Vector3 positionInCarParking = userCarDriverAnimator.transform.InverseTransformPoint(currentGetOffArea.passagerTargetTransform.position);
        if (positionInCarParking.x < 0) {
            userCarDriverAnimator.currentPassager.BeginGetOff(userCarDriverAnimator.passagerGetOffPath[0], currentGetOffArea.passagerTargetTransform, 0.5f);
            SetCameraByName("RightSide");
        } else {
            userCarDriverAnimator.currentPassager.BeginGetOff(userCarDriverAnimator.passagerGetOffPath[1], currentGetOffArea.passagerTargetTransform, 0.5f);
            SetCameraByName("LeftSide");
        }
        userCarDriverAnimator.currentPassager.getOffParkingArea = currentGetOffArea.gameObject;

        userCar.Speed = 0;
        userCar.GetRigid.velocity = Vector3.zero;
        userCar.GetRigid.angularVelocity = Vector3.zero;
        RigidbodyConstraints oldConstraints = userCar.GetRigid.constraints;
        userCar.GetRigid.constraints = oldConstraints | (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ);
        DOVirtual.DelayedCall(.2f, () => {
            userCar.GetRigid.constraints = oldConstraints;
        });
    }

    public GetRewardAnim cashAnim;
    public Text cashAnimText;

    /// <summary>
    /// The money is credited only after the reward animation's length, when the "+N" text finishes.
    /// </summary>
    public void ShowReward(int reward) {
        cashAnimText.text = "+" + reward.ToString();
        cashAnim.PlayAnim();
        DOVirtual.DelayedCall(cashAnim.animTime, () => {
            Main.EarnMoney(reward, true);
        });
    }

    /// <summary>
    /// Getting on sets IK weight 1 and parents the passenger to the seat at zero local offset.
    /// Getting off sets weight 0 and unparents.
    /// </summary>
    public void SetPassagerSeatState(bool isGetOnState = true) {
        if (isGetOnState) {
            userCarDriverAnimator.SetPassagerIkControlWeight(1);
            userCarDriverAnimator.currentPassager.transform.SetParent(userCarDriverAnimator.passagerTargetTransform);
            userCarDriverAnimator.currentPassager.transform.localPosition = Vector3.zero;
            userCarDriverAnimator.currentPassager.transform.localRotation = Quaternion.identity;
        } else {
            userCarDriverAnimator.SetPassagerIkControlWeight(0);
            userCarDriverAnimator.currentPassager.transform.SetParent(null);
        }
    }

    void MotorBikeFlashBlack(NotificationCenter.Notification note) {
        FadeEffect.DoFade(.25f, gameObject, string.Empty, 0.5f);
    }

    void MissionComplete(NotificationCenter.Notification note) {
        DOVirtual.DelayedCall(0.1f, ShowCompleteEffect);
    }

    /// <summary>
    /// Uses the third entry (index 2) of the SkidPath child under the current get-on area. Inputs
    /// and the skid effect are cleared after 2 s.
    /// </summary>
    void MotorSkid(NotificationCenter.Notification note) {
        Transform targetNewTransform = currentGetOnArea.transform.FindChild("SkidPath").GetComponent<MotorSkidPath>().paths[2].transform;
        ShowSkidMotor(targetNewTransform);
        DOVirtual.DelayedCall(2f, () => {
            userCar.UpdateInputs(0, 0, false);
            userCarDriverAnimator.ToggleWheelSkidAnyway(false);
        });
    }

    void MotorCompleteLevelSkid(NotificationCenter.Notification note) {
        SetHideSkipButton();
        ParkArea parkArea = note.sender as ParkArea;
        ShowSkidMotor(parkArea.transform);
        Invoke("ShowCheerGesture", 2f);
    }

    private void ShowSkidMotor(Transform targetNewTransform) {
        userCar.UpdateInputs(0, 0, false);
        // The speed limit is in km/h and divided by 3.6 for m/s. The default 40 caps the bike at
        // about 11.1 m/s, keeping its direction.
        if (userCar.GetRigid.velocity.magnitude >= maxSpeedGetInDoor / 3.6f) {
            userCar.GetRigid.velocity = userCar.GetRigid.velocity.normalized * maxSpeedGetInDoor / 3.6f;
        }
        userCarDriverAnimator.ToggleWheelSkidAnyway(true);
        DOVirtual.DelayedCall(0.1f, () => {
            DelaySkidPosition(targetNewTransform);
        });
    }

    /// <summary>
    /// After 0.1 s it teleports the bike to the target pose and sets its speed to maxSpeed / 7.2,
    /// half of maxSpeed / 3.6. For example, 72 gives 10 along the target's forward.
    /// </summary>
    private void DelaySkidPosition(Transform targetNewTransform) {
        userCar.UpdateInputs(0, -1, true);
        userCarDriverAnimator.ToggleWheelSkidAnyway(true);
        userCar.transform.forward = targetNewTransform.forward;
        userCar.transform.position = targetNewTransform.position;
        userCar.GetRigid.velocity = userCar.maxSpeed / 7.2f * targetNewTransform.forward;
    }

    public void ShowCheerGesture() {
        userCar.UpdateInputs(0, 0, false);
        userCarDriverAnimator.ToggleWheelSkidAnyway(false);
        ShowCompleteEffect();
    }

    /// <summary>
    /// Reachable from MissionComplete, ShowCheerGesture and the level skid. The isWin guard makes
    /// only the first call stop the engine sound and open the win UI 2 s later.
    /// </summary>
    private void ShowCompleteEffect() {
        if (isWin) {
            return;
        }
        isWin = true;
        isGameOver = true;
        userCar.stopEngineSound();
        MasterAudio.PauseAllPlaylists();
        MasterAudio.PlaySound("LevelComplete");
        DOVirtual.DelayedCall(2, ShowWinUI);
    }

    /// <summary>
    /// Passes the played-level count plus one as the level id.
    /// </summary>
    public void showLevelRate(UnityAction callback) {
        RatemeLevelHandler.GetInstance().CompleteLevel((RatemeLevelHandler.PlayedLevelCount() + 1).ToString(), callback);
    }

    private void ShowWinUI() {
        ShowAD();
        TimeManager.scale = 0;

        SetRotationCamera(null);
        uiCtrl.OpenWin();
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, false);

        UITween.SetTweenHide("winOver");
        UITween.SetTweenHide("winOverButton");
        UITween.SetTweenHide("Star1");
        UITween.SetTweenHide("Star2");
        UITween.SetTweenHide("Star3");

        // A star is earned for each threshold that the remaining time is strictly above. For
        // example, with g1st=10, g2st=30, g3st=60 and 45 s left, the result is 2 stars, and
        // winOverDelay = 1.6 s delays the "winOver" tween.
        int stars = 0;
        float winOverDelay = 1;
        if (time > startime1) {
            winOverDelay += 0.3f;
            UITween.ShowTween("Star1", true);
            stars++;
        }
        if (time > startime2) {
            UITween.ShowTween("Star2", true);
            winOverDelay += 0.3f;
            stars++;
        }
        if (time > startime3) {
            UITween.ShowTween("Star3", true);
            winOverDelay += 0.3f;
            stars++;
        }

        // Money is paid only for stars above the stored best. Example: a best of 1, 3 stars now
        // and money 100 gives starAdd 2 and 200, and the best becomes 3.
        int moneyGeted = 0;
        int starAdd = 0;
        if (stars > nowLevelData.nowStars) {
            starAdd = stars - nowLevelData.nowStars;
            moneyGeted = starAdd * nowLevelData.money;
            nowLevelData.nowStars = stars;
        }
        // Unlocks the next level only if its data key exists.
        if (Main.Sington().GetLevelDataKey(Main.Sington().GetUserData().nowlevel + 1).ExistKey())
            Main.Sington().GetNowLevelData(Main.Sington().GetUserData().nowlevel+1).isunlock = true;

        int extarMoneyOne = nowLevelData.extarMoney;
        // The time bonus uses truncated seconds. For example, 45.8 s left with extarMoney 5 gives
        // 45 × 5 = 225, added to the star money.
        int TimeSeconds = (int)time;
        uiCtrl.SetWinInfo(moneyGeted, TimeSeconds * extarMoneyOne, ("x" + starAdd + "    x" + nowLevelData.money),
            ("x" + TimeSeconds + "    x" + extarMoneyOne.ToString()));
        Main.EarnMoney(moneyGeted + TimeSeconds * extarMoneyOne, false);

        DOVirtual.DelayedCall(winOverDelay, () => {
            UITween.ShowTween("winOver", true);
        });
        FreshTip();

        // The rating prompt opens one second after the winOver tween. The continue button appears
        // only in its completion callback.
        DOVirtual.DelayedCall(winOverDelay + 1, () => {
            RatemeLevelHandler.GetInstance().CompleteLevel(level.ToString(), () => {
                UITween.ShowTween("winOverButton", true);
            });
        });
    }

    /// <summary>
    /// The free-mode tip shows only the first time after free mode is unlocked. The flag is set at
    /// that point, so later wins hide it.
    /// </summary>
    public void FreshTip() {
        if (ModeInfo.GetSington().IsFreeModeUnlock) {
            if (!ModeInfo.GetSington().HaveEnteredFreeMode) {
                freeModeTip.SetActive(true);
                ModeInfo.GetSington().HaveEnteredFreeMode = true;
            } else {
                freeModeTip.SetActive(false);
            }
        } else {
            freeModeTip.SetActive(false);
        }
    }

    void HitSomeThing(NotificationCenter.Notification note) {

    }

    public void CameraNextChange() {
        if (!userCar.canControl) {
            return;
        }
        ChangeCameraViewWithCarControl();
    }

    /// <summary>
    /// Steps to the next camera and wraps. For example, with 3 cameras, index 2 goes to 0. When the
    /// new entry is FirstView, CheckCameraState performs the switch itself and returns true, so the
    /// plain change is skipped.
    /// </summary>
    private void ChangeCameraViewWithCarControl() {
        nowCameraIndex++;
        if (nowCameraIndex == cameraList.Length) {
            nowCameraIndex = 0;
        }
        if (!CheckCameraState(cameraList[nowCameraIndex])) {
            followCamera.ChangeCameraByName(cameraList[nowCameraIndex]);
        }
    }

    /// <summary>
    /// Returns true only for FirstView with a first-view component present. In that case it enables
    /// first-person state, aims at the PartyBus FirstCamera and applies the camera override. For
    /// any other name it targets the bike root.
    /// </summary>
    public bool CheckCameraState(string CameraName) {
        if (CameraName == "FirstView" && motorDriverFirstView != null) {
            userCar.GetComponent<PartyBus>().SetFirstState(true);
            followCamera.target = userCar.GetComponent<PartyBus>().FirstCamera.transform;
            userCar.GetComponent<OverrideLanvozaCamera>().OverrideTargetData(followCamera);
            followCamera.ChangeCameraByName(cameraList[nowCameraIndex], false);
            return true;
        } else {
            if (userCar) {
                userCar.GetComponent<PartyBus>().SetFirstState(false);
                followCamera.target = userCar.transform;
            }
        }
        return false;
    }

    /// <summary>
    /// Reparents the camera target either to the first-view transform or back to its normal parent,
    /// resetting the local pose each time.
    /// </summary>
    bool ToggleFirstView(bool isFirstView) {
        if (isFirstView && motorDriverFirstView != null) {
            motorDriverFirstView.FreshRotation();
            followCameraRotation.targetCamera.transform.parent = motorDriverFirstView.currentTransform;
            followCameraRotation.targetCamera.transform.localPosition = Vector3.zero;
            followCameraRotation.targetCamera.transform.localRotation = Quaternion.identity;
            motorDriverFirstView.enabled = isFirstView;
            return true;
        } else {
            followCameraRotation.targetCamera.transform.parent = followCameraRotation.normalTargetCameraParent;
            followCameraRotation.targetCamera.transform.localPosition = Vector3.zero;
            followCameraRotation.targetCamera.transform.localRotation = Quaternion.identity;
            if (motorDriverFirstView != null) {
                motorDriverFirstView.enabled = isFirstView;
            }
            return false;
        }
    }

    /// <summary>
    ///在游戏中 
    /// </summary>
    public void ShowPause() {
        // Pause is ignored while the bike cannot be controlled or after a win.
        if (!userCar.canControl || isWin) {
            return;
        }

        ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, false);
        TimeManager.scale = 0;
        uiCtrl.OpenPause();
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, false);
    }

    public void HidePause() {
        TimeManager.scale = 1;
        uiCtrl.ClosePause();
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, true);
    }

    /// <summary>
    /// Every scene-leave method saves the spawn index and sets TimeManager.scale back to 1, because
    /// the pause, fail and win panels leave it at 0.
    /// </summary>
    public void OnMenu() {
        MissionControlCenter.SaveSpawnPointIndex();
        TimeManager.scale = 1;
        Loading.LoadScene("Cover", "Loading");
    }

    /// <summary>
    /// Shows the reward panel with the coins collected at free-mode checkpoints.
    /// hideFreeModeRewardpanel later sets the time scale to 1 and brings the banner back.
    /// </summary>
    public void OnExit() {
        MissionControlCenter.SaveSpawnPointIndex();
        uiCtrl.ClosePause();
        UnlockTypePanel.ToggleOjectActive<FreeModeRewardPanel>(freeModePanel, true);
        ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, false);
        UITween.ShowTween("FreeModeRewardPanel", true);
        freeModePanel.initRewardPanel(freeModeCoins);
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, false);
    }

    public void hideFreeModeRewardpanel() {
        UITween.HideTween("FreeModeRewardPanel", true);
        TimeManager.scale = 1;
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, true);
    }


    public void OnLevelSelect() {
        MissionControlCenter.SaveSpawnPointIndex();
        TimeManager.scale = 1;
        Loading.LoadScene("Garage", "Loading");
    }

    public void OnReset() {
        MissionControlCenter.SaveSpawnPointIndex();
        TimeManager.scale = 1;
        Loading.LoadScene(Application.loadedLevelName, "Loading");
    }

    /// <summary>
    /// Advances nowlevel and sets autoShowLevelSelect only when the next level's data key exists.
    /// Otherwise the flag is cleared and the level stays.
    /// </summary>
    public void OnNextLevel() {
        MissionControlCenter.SaveSpawnPointIndex();
        TimeManager.scale = 1;
        autoShowLevelSelect = true;
        if (!Main.Sington().GetLevelDataKey(Main.Sington().GetUserData().nowlevel + 1).ExistKey()) {
            autoShowLevelSelect = false;
        } else {
            Main.Sington().GetUserData().nowlevel += 1;
        }
        Loading.LoadScene("Garage", "Loading");
    }

    [ContextMenu("getnearstpoint")]
    public void ResetCarToRoad() {
        ResetCarToRoad(false);
    }
    /// <summary>
    /// Only while the bike is controllable: it moves the bike 0.5 above the nearest road point and
    /// zeroes its velocity. With setRotation it keeps only the yaw of the road tangent, so the bike
    /// stays upright.
    /// </summary>
    public void ResetCarToRoad(bool setRotation) {
        if (!userCar.canControl) {
            return;
        }
        Vector3 worldnearstPosition;
        float tf = 0;
        CurvySplineSegment seg = GetNearstPoint(userCar.transform.position, out worldnearstPosition, out tf);
        userCar.transform.position = new Vector3(worldnearstPosition.x, worldnearstPosition.y + .5f, worldnearstPosition.z);
        userCar.GetRigid.velocity = Vector3.zero;
        if (setRotation) {
            userCar.transform.rotation =
                Quaternion.Euler(Vector3.up * Quaternion.LookRotation(seg.GetTangent(tf)).eulerAngles.y);
        }
    }

    /// <summary>
    /// First picks the nearest road spline among the navigation crossings, then the nearest point
    /// on it. The second call overwrites both out values.
    /// </summary>
    static CurvySplineSegment GetNearstPoint(Vector3 sourceposition, out Vector3 worldnearstPosition, out float tf) {
        worldnearstPosition = Vector3.zero;
        tf = 0;
        CurvySpline nearestRoadspine = TrafficNavigation.GetNearstRoad(TrafficNavigation.GetInstance().crossList, sourceposition, ref worldnearstPosition, ref tf);
        return CurvySplineAdapter.GetNearestPoint(nearestRoadspine, sourceposition, out worldnearstPosition, out tf);
    }

    public int scaleSkidForce = 3;

    public MissionRewardPanel rewardPanel;

    public Action rewardPanelAction;
    public Action continiuAction;

    /// <summary>
    /// In level mode this only counts the mission and runs rewardPanelAction. Otherwise it pauses
    /// and shows the reward panel. An ad shows from the fourth mission on: totalMissionCount 2
    /// gives 3, which is not above 3, so no ad.
    /// </summary>
    public void showGetRewardPanel(bool isGoGarage = false) {
        if (isInLevelMode) {
            currentGameMissionCount++;
            if (rewardPanelAction != null) {
                rewardPanelAction();
            };
            Debug.Log(" Finish level Mission, Time " + Time.time);
            return;
        }
        MissionControlCenter.SaveSpawnPointIndex();
        if (MissionControlCenter.single.totalMissionCount + 1 > 3) {
            ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, true);
        } else {
            Debug.Log("Ingore first 3 three guide mission Ad in Career Mode");
        }
        TimeManager.scale = 0;
        int reward = MissionControlCenter.single.currentMission.missionReward;
        typeId type = MissionControlCenter.single.currentMission.type;
        string info = "";
        getMobileInfo(type, ref info);
        // Cancels a pending delayed hide from hideGetRewardPanel, so it cannot deactivate the
        // panel being shown now.
        DOTween.Kill("hideGetRewardPanel");
        rewardPanel.ToggleActive(true);
        UITween.SetTweenShow("MissionRight");
        UITween.SetTweenHide("rewardBtn");
        UITween.ShowTween("RewardPanel", true);
        UnlockTypePanel.ToggleOjectActive(rewardPanel.continueMissionButton, !isGoGarage);
        showLevelRate(() => {
            rewardPanel.initRewardPanel(reward, info, rewardPanelAction);
        });

        this.isGoGarage = isGoGarage;
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, false);
    }

    /// <summary>
    /// Types not listed leave info as the caller passed it, which is an empty string in
    /// showGetRewardPanel.
    /// </summary>
    public void getMobileInfo(typeId type, ref string info) {
        switch (type) {
            case typeId.backgoods:
                info = "外卖快递完成";
                break;
            case typeId.dahezi:
                info = "快件递送完成";
                break;
            case typeId.food:
                info = "外卖快递完成";
                break;
            case typeId.garage:
                info = "我们接下来看看车库里有些什么吧。";
                break;
            case typeId.gift:
                info = "快件递送完成";
                break;
            case typeId.movie:
                info = "你观赏了电影";
                break;
            case typeId.newspaper:
                info = "报纸配送完成";
                break;
            case typeId.oil:
                info = "汽油已加满";
                break;
            case typeId.people:
                info = "目的地已到达";
                break;
            case typeId.pisa:
                info = "披萨递送完成";
                break;
            case typeId.post:
                info = "快件递送完成";
                break;
        }
    }

    private bool isGoGarage;

    /// <summary>
    /// The panel is deactivated 1 s after the hide tween under the id that showGetRewardPanel
    /// kills. continiuAction runs once and is then cleared.
    /// </summary>
    public void hideGetRewardPanel() {
        MasterAudio.ResumeAllPlaylists();
        MissionControlCenter.SaveSpawnPointIndex();
        TimeManager.scale = 1;
        UITween.HideTween("RewardPanel", true);
        DOVirtual.DelayedCall(1.0f, () => { rewardPanel.gameObject.SetActive(false); }).SetId("hideGetRewardPanel");
        if (isGoGarage) {
            Loading.LoadScene("Garage", "Loading");
        }
        if (continiuAction != null) {
            continiuAction();
        }
        UITween.HideTween("MissionRight", true);
        UITween.HideTween("MissionPanel", true);
        UITween.HideTween("rewardBtn", true);
        continiuAction = null;
        UnlockTypePanel.ToggleOjectActive<BannerToggler>(banenrToggle, true);
    }

    /// <summary>
    /// Hides the on-screen controls by scaling their root to zero while the bike cannot be
    /// controlled. It never deactivates them.
    /// </summary>
    public void CheckControlState() {
        if (userCar != null && controlRoot != null) {
            controlRoot.localScale = userCar.canControl ? Vector3.one : Vector3.zero;
        }
    }
    /// <summary>
    /// Assigned in Awake. If more than one instance exists, the last Awake wins.
    /// </summary>
    public static CarParkGameRule instanse = null;
}
