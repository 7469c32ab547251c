/*
 * Drives a rider's Animator and foot and hand IK targets from a motorcycle's speed, steering and
 * local velocity, and mirrors the same parameters onto an optional passenger. Start hands the
 * rider to the get-on controller, whose callback BeginStartGetOnCar starts a chain of delayed
 * calls: StartEngine clears Idle, then the start sound plays, then the loop sound plays and
 * control is enabled. Update does nothing while the rider is still walking to the bike. After that
 * it either parks the feet in Idle or picks reversing or forward driving, moving feet along
 * splines, fading body layer 1 and passing the posture to the passenger. The steering smoothers
 * tempDriverCtrlDir and tempPassagerCtrlDir and the cached foot IK indices are state kept between
 * frames.
 */
using DG.Tweening;
using ExtensityMethodLibrary;
using FluffyUnderware.Curvy;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;


public class MotorDriverAnimator : MonoBehaviour {



    public RMCRealisticMotorcycleController targetMotorcycle;

    public Animator driver;
    public AnimatorIKControl animatorIKControl;
    public bool inCheeringFlag;

    public GameObject dollDriver;

    public bool useDollDriver;

    /// <summary>
    /// When false, the forward Speed parameter is clamped to animatorHighSpeedValue instead of
    /// passing the raw speed.
    /// </summary>
    public bool moveDriverBodyInHightSpeed = true;
    public bool movePassagerBodyInHightSpeed = true;

    /// <summary>
    /// Gates both the full layer 1 weight set in InitDriverStart and the fade-out of layer 1 above
    /// fullStateSpeed.
    /// </summary>
    public bool bendDriverBody = true;

    /// <summary>
    /// Tf units per second that the reversing feet step backward along their splines; the frame
    /// time is capped at 0.02 s before scaling.
    /// </summary>
    public float footSplineTfMoveSpeed;
    public Transform leftFootDrivingPosition;
    public Transform rightFootDrivingPosition;

    public float animatorHighSpeedValue = 38;

    public float footIkControlWeightMoveTowardSpeed = 2;
    public float footIkControlPositionLerpSpeed = 30;

    public float footDrivingPositionLerpSpeed = 3;

    /// <summary>
    /// Phase gap between the feet on their loops; 0.5 keeps the right foot half a loop behind the
    /// left.
    /// </summary>
    public float leftAndRightFootPercentOffset = 0.5f;
    public float footPercentMaxDeltaOffset = 0.2f;

    /// <summary>
    /// Below this bike speed the reversing feet stop cycling and steering is held at centre.
    /// </summary>
    public float footmoveMinSpeed = 0.1f;
    /// <summary>
    /// A forward local velocity at or below this counts as reversing, so a bike at rest (z = 0) is
    /// treated as reversing.
    /// </summary>
    public float reversingMinSpeed = 0.01f;

    /// <summary>
    /// Start writes footHeight into control points 0 and 3 and ±footDistance along forward into
    /// points 1 and 2 of every foot spline.
    /// </summary>
    public float footHeight = 0.125f;
    public float footDistance = 0.25f;

    /// <summary>
    /// The tf where the left foot was last placed; the next reversing step starts from here.
    /// </summary>
    public float leftFootCurrentTfPosition = 0.5f;
    public float leftFootTargetTfPosition = 0.5f;
    /// <summary>
    /// -1 means not resolved yet; CheckRootIkconfigureIndex fills it from the IK configure list.
    /// </summary>
    public int leftFootIKconfigureIndex = -1;


    public float rightFootTargetTfPosition = 0.5f;
    public int rightFootIKconfigureIndex = -1;
    public float rightFootCurrentTfPosition;
    /// <summary>
    /// Element 0 is the left foot path and element 1 the right; each needs at least four control
    /// points for Start.
    /// </summary>
    public CurvySpline[] footPositionSpline;

    /// <summary>
    /// Captured from the motorcycle in Start and restored while driving forward, after reversing
    /// has swapped in minHorizontalLean.
    /// </summary>
    public float maxHorizontalLean;
    public float minHorizontalLean;
    public Vector3 localSpeed;

    public bool isReveing;
    public bool inDeathState;
    public bool inDrivingState;
    public bool inGettingState;

    public float currentSpeed;
    /// <summary>
    /// Steer input cached each frame; the passenger's forward CtrlDir is built from it.
    /// </summary>
    public float ctrl;

    /// <summary>
    /// Copied from the motorcycle in Start; at or above it the body layer fades out.
    /// </summary>
    public float fullStateSpeed;


    /// <summary>
    /// Start overwrites this with 0, so the serialized value has no effect at runtime.
    /// </summary>
    public float starEnterDelay = 5f;
    public float starEngineSoundDelay = 2;
    public float starEngineLoopSoundDelay = 2;
    /// <summary>
    /// Counts down in Update; once it is below zero, GetDrivingState returns true whatever state
    /// the animator is in.
    /// </summary>
    public float startHandWeightDelayTime = 3;

    public MotorDriverGetOnAnimatorControl driverGetOnControl;
    public Transform driverGetOnEndTargetTransform;
    /// <summary>
    /// When true, the driver's CtrlDir is pinned at 0.2 instead of following steering.
    /// </summary>
    public bool isAnimation = false;

    [SerializeField]
    private MotorPassagerAnimator _currentPassager;

    public MotorPassagerAnimator currentPassager {
        get {
            return _currentPassager;
        }
        set {
            // Assigning a passenger copies this rig's IK configures into theirs. Assigning null
            // clears the previous passenger's list.
            if (value != null) {
                _currentPassager = value;
                // Resets the passenger's steering smoother to centre (1) so the new passenger does
                // not start mid-lean.
                tempPassagerCtrlDir = 1;
                _currentPassager.passagerIkAnimator.iKConfigures.Clear();
                _currentPassager.passagerIkAnimator.iKConfigures.AddRange(passagerAnimatorIKControl.iKConfigures);
            } else if (_currentPassager != null) {
                _currentPassager.passagerIkAnimator.iKConfigures.Clear();
                _currentPassager = value;
            }
        }
    }



    public AnimatorIKControl passagerAnimatorIKControl;
    public Transform passagerTargetTransform;
    /// <summary>
    /// Smoother state for SmoothCtrl; 1 is the centre, and the steering values below and above it
    /// are sent to CtrlDir.
    /// </summary>
    public float tempPassagerCtrlDir = 1;
    public float tempDriverCtrlDir = 1;
    /// <summary>
    /// Largest distance the driver's CtrlDir may move from 1; with 1, CtrlDir ranges over [0, 2].
    /// </summary>
    public float driverTurnnActionScale = 1;

    public float rotationCameraDuration = 2f;

    /// <summary>
    /// Per-second step of the passenger's CtrlDir smoother, so 0.5 moves it at most 0.5 per second.
    /// </summary>
    public float passagerActionSpeedScale = 0.5f;
    public float passagerTurnnActionScale = 0.5f;
    public CurvySpline[] passagerGetOnPath;
    public CurvySpline[] passagerGetOffPath;

    /// <summary>
    /// Filled by the GetWheelSkids context menu.
    /// </summary>
    public List<RMCWheelSkidmarks> wheelSkids = new List<RMCWheelSkidmarks>();
    private void Start() {
        // Registers for the "OutSide" notification; the handler of the same name switches the
        // rider into death state.
        NotificationCenter.DefaultCenter.AddObserver(this, "OutSide");
        // Zero throttle and steering keep the bike still while the rider walks over.
        targetMotorcycle.UpdateInputs(0, 0, false);
        // Clears the get-on flags and caches the IK rig transform before BeginGetOn uses them.
        driverGetOnControl.Init();

        starEnterDelay = 0;

        // Control is re-enabled in PlayEngineSound unless a guide is running.
        CarParkGameRule.instanse.userCar.canControl = false;

        // After 0.2 s the walk begins with rotationCameraDuration + 0.5 (2.5 s with defaults) as
        // its delay; BeginStartGetOnCar runs once the rider is seated.
        DOVirtual.DelayedCall(0.2f, () => {
            driverGetOnControl.BeginGetOn(rotationCameraDuration + 0.5f, driverGetOnEndTargetTransform, BeginStartGetOnCar);
        });

        // Detaches the rider's Animator transform so it is no longer moved by its parent.
        driver.transform.SetParent(null);
        // All paths use linear interpolation between control points and are rebuilt before any
        // Interpolate call.
        RefreshSplineArray(footPositionSpline);
        RefreshSplineArray(passagerGetOnPath);
        RefreshSplineArray(passagerGetOffPath);
        for (int i = 0; i < footPositionSpline.Length; i++) {
            footPositionSpline[i].ControlPoints[0].transform.localPosition = Vector3.up * footHeight;
            footPositionSpline[i].ControlPoints[1].transform.localPosition = Vector3.forward * footDistance;
            footPositionSpline[i].ControlPoints[2].transform.localPosition = -Vector3.forward * footDistance;
            footPositionSpline[i].ControlPoints[3].transform.localPosition = Vector3.up * footHeight;
        }

        // Saved before reversing can overwrite the motorcycle's lean limit.
        maxHorizontalLean = targetMotorcycle.chassisHorizontalLeanLerpMax;
        fullStateSpeed = targetMotorcycle.fullStateSpeed;
    }

    /// <summary>
    /// Sets linear interpolation, marks every segment dirty and refreshes, so later Interpolate and
    /// GetTangent calls use the current control points.
    /// </summary>
    public static void RefreshSplineArray(CurvySpline[] targetCurvySplineArray) {
        for (int i = 0; i < targetCurvySplineArray.Length; i++) {
            targetCurvySplineArray[i].Interpolation = CurvyInterpolation.Linear;
            targetCurvySplineArray[i].SetDirtyAll();
            targetCurvySplineArray[i].Refresh();
        }
    }

    /// <summary>
    /// Get-on callback: puts the IK rig in its seated state, then starts the engine chain.
    /// </summary>
    void BeginStartGetOnCar() {
        InitDriverStart();

        // MixerVolume is nullable; when it is set and at most 0.1, both sound delays are dropped
        // so control arrives sooner. Null leaves them as they are.
        if (PersistentAudioSettings.MixerVolume != null && PersistentAudioSettings.MixerVolume <=0.1f) {
            starEngineSoundDelay = 0;
            starEngineLoopSoundDelay = 0;
        }
        // The ignoreTimeScale argument is false, so this delay and the ones chained after it slow
        // down or stop with Time.timeScale.
        DOVirtual.DelayedCall(starEnterDelay, StartEngine, false);


        if (CarParkGameRule.instanse.spawnPoint != null) {
            // && binds tighter than ||, so this is level mode, or first entry outside free mode.
            if (ModeInfo.GetSington().IsInLevelMode || PlayerPrefs.GetInt("FirstEnterInGame") == 0 && !ModeInfo.GetSington().IsInFreeMode) {
                DOVirtual.DelayedCall(2, () => {
                    CarParkGameRule.instanse.spawnPoint.MissionComplete();
                });


            }
        }
    }




    /// <summary>
    /// Snaps the seated pose: the left foot IK is at full weight and the hands are released at
    /// once, so the hands can then ease in from zero.
    /// </summary>
    private void InitDriverStart() {
        // Resolves the foot indices before the left foot index is used to index the list.
        CheckRootIkconfigureIndex();
        animatorIKControl.iKConfigures[leftFootIKconfigureIndex].weight = 1;
        UpdateHandWeight(0, true);
        if (driverGetOnControl != null) {
            driver.SetBool("Idle", true);
        }
        if (bendDriverBody) {
            // Layer 1 is the bend layer that Update later fades in and out.
            driver.SetLayerWeight(1, 1);
        }


    }


    void Update() {
        // While the rider walks to the bike and is not yet seated, the animator and IK are left
        // alone.
        if (driverGetOnControl != null) {
            if (driverGetOnControl.isGettingOn && !driverGetOnControl.hasGetOn) {
                return;
            }
        }


        if (startHandWeightDelayTime > 0) {
            startHandWeightDelayTime -= Time.deltaTime;
        }

        inDrivingState = GetDrivingState();
        inGettingState = GetGettingIn();


        ctrl = targetMotorcycle.GetSteerInput;

        // In death state the speed passed to the animator decays by 20 units per second to 0
        // instead of following the bike.
        if (inDeathState) {
            currentSpeed = Mathf.MoveTowards(currentSpeed, 0, 20 * Time.deltaTime);
        } else {
            currentSpeed = targetMotorcycle.Speed;
        }

        // Idle branch: layer 1 fades out, the hands follow the driving or getting-in state, and
        // -10 tells UpdateFootPosition to park both feet.
        if (driver.GetBool("Idle")) {
            driver.SetLayerWeight(1, Mathf.MoveTowards(driver.GetLayerWeight(1), 0, footIkControlWeightMoveTowardSpeed * Time.deltaTime));



            if (inDrivingState || inGettingState) {
                UpdateHandWeight(1);
            } else {
                UpdateHandWeight(0);
            }

            UpdateFootPosition(-10, -10);
        } else {

            // Velocity in the bike's own axes, so z is forward speed whichever way the bike faces.
            localSpeed = targetMotorcycle.transform.InverseTransformDirection(targetMotorcycle.GetRigid.velocity);

            if (localSpeed.z <= reversingMinSpeed) {
                isReveing = true;
            } else {
                isReveing = false;
            }

            if (inDrivingState || inGettingState) {
                UpdateHandWeight(1);
            }

            if (!isAnimation) {
                // When nearly stopped, the steering target is the centre value 1; otherwise steer
                // input in [-1, 1] is shifted to [0, 2].
                if (targetMotorcycle.Speed < footmoveMinSpeed && localSpeed.z <= reversingMinSpeed) {
                    driver.SetFloat("CtrlDir", SmoothCtrl(driver, 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime, driverTurnnActionScale));
                } else {
                    driver.SetFloat("CtrlDir", SmoothCtrl(driver, targetMotorcycle.GetSteerInput + 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime, driverTurnnActionScale));
                }
            } else {
                driver.SetFloat("CtrlDir", 0.2f);
            }

            driver.SetBool("Reversing", isReveing);
            driver.SetBool("Driving", !isReveing);

            if (isReveing) {
                // Reversing drives the Speed blend with a negated value.
                driver.SetFloat("Speed", -currentSpeed);


                // With footSplineTfMoveSpeed 2 and a 0.016 s frame, each step is 0.032 tf; longer
                // frames are capped at 0.02 s, so one step never exceeds 0.04.
                float currentFootMoveSpeed = footSplineTfMoveSpeed * Mathf.Min(Time.deltaTime, 0.02f);

                if (targetMotorcycle.Speed > footmoveMinSpeed) {
                    // Example: left current 0.1 with a step of 0.04 gives left 0.06, and right is
                    // Repeat(0.06 - 0.04 - 0.5, 1) = 0.52.
                    leftFootTargetTfPosition = Mathf.Repeat(leftFootCurrentTfPosition - currentFootMoveSpeed, 1);
                    rightFootTargetTfPosition = Mathf.Repeat(leftFootTargetTfPosition - currentFootMoveSpeed - leftAndRightFootPercentOffset, 1);
                    UpdateFootPosition(leftFootTargetTfPosition, rightFootTargetTfPosition);
                } else {
                    // When the bike barely moves, both feet settle at the middle of their paths.
                    UpdateFootPosition(0.5f, 0.5f);
                }



                // Reversing uses the smaller lean limit; the forward branch puts maxHorizontalLean
                // back.
                targetMotorcycle.chassisHorizontalLeanLerpMax = minHorizontalLean;

                driver.SetLayerWeight(1, Mathf.MoveTowards(driver.GetLayerWeight(1), 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime));

                // Passes the reversing posture on to a seated passenger.
                SetPassagerDrivingIn(false);
            } else {
                targetMotorcycle.chassisHorizontalLeanLerpMax = maxHorizontalLean;
                if (moveDriverBodyInHightSpeed) {
                    driver.SetFloat("Speed", currentSpeed);
                } else {
                    driver.SetFloat("Speed", Mathf.Clamp(currentSpeed, 0, animatorHighSpeedValue));
                }


                // Forward driving parks the feet on their driving positions rather than cycling
                // them.
                UpdateFootPosition(-10, -10);

                // At full speed the body layer fades out, and the passenger switches to the
                // forward posture once it drops below half weight.
                if (targetMotorcycle.Speed >= fullStateSpeed && bendDriverBody) {
                    driver.SetLayerWeight(1, Mathf.MoveTowards(driver.GetLayerWeight(1), 0, footIkControlWeightMoveTowardSpeed * Time.deltaTime));

                    if (driver.GetLayerWeight(1) < 0.5f) {
                        SetPassagerDrivingIn(true);
                    } else {
                        SetPassagerDrivingIn(false);
                    }

                } else {
                    driver.SetLayerWeight(1, Mathf.MoveTowards(driver.GetLayerWeight(1), 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime));

                    SetPassagerDrivingIn(false);
                }

            }

        }
    }


    /// <summary>
    /// Leaving Idle sends Update into its driving branch; the start sound follows after
    /// starEngineSoundDelay.
    /// </summary>
    public void StartEngine() {
        driver.SetBool("Idle", false);

        DOVirtual.DelayedCall(starEngineSoundDelay, PlayStartEngineSound, false);
    }

    public void PlayStartEngineSound() {
        targetMotorcycle.PlayEngineSound(true);
        DOVirtual.DelayedCall(starEngineLoopSoundDelay, PlayEngineSound, false);
    }

    /// <summary>
    /// Last step of the start chain: loop sound, control unless a guide runs, level 1 or 3 tips
    /// after 1 s, then the on-screen controls and the next camera.
    /// </summary>
    public void PlayEngineSound() {
        targetMotorcycle.PlayEngineSound(false);
        if (!CarParkGameRule.instanse.isInGuide) {
            targetMotorcycle.canControl = true;
        }
        if (Main.Sington().GetUserData().nowlevel == 1) {
            DOVirtual.DelayedCall(1f, () => {
                CarParkGameRule.instanse.ShowTip1();
            }, false);
        }

        if (Main.Sington().GetUserData().nowlevel == 3) {
            DOVirtual.DelayedCall(1f, () => {
                CarParkGameRule.instanse.ShowTip3();
            }, false);
        }
        CarParkGameRule.instanse.uiCtrl.SetControlShow(true);
        CarParkGameRule.instanse.CameraNextChange();
    }

    /// <summary>
    /// Setting Idle makes Update take its idle branch and park the feet.
    /// </summary>
    public void StopEngine() {
        driver.SetBool("Idle", true);
    }


    /// <summary>
    /// A percent whose magnitude is under 4 is a tf on that foot's spline; any other value (callers
    /// pass -10) parks the foot. Position lerps by footIkControlPositionLerpSpeed × dt, 30 × 0.016
    /// = 0.48 of the gap per frame, and snaps once a frame exceeds 1/30 s because Lerp clamps t.
    /// </summary>
    public void UpdateFootPosition(float leftFootPercent, float rightFootPercent) {

        CheckRootIkconfigureIndex();

        if (leftFootIKconfigureIndex != -1) {
            if (Mathf.Abs(leftFootPercent) < 4) {
                Vector3 resultPosition = animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.position;
                resultPosition = Vector3.Lerp(resultPosition, Interpolate(footPositionSpline[0], leftFootPercent), footIkControlPositionLerpSpeed * Time.deltaTime);
                animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.position = resultPosition;
                // The foot's rotation eases toward this object's rotation while it follows the
                // spline.
                animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.rotation = Quaternion.Lerp(animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.rotation, transform.rotation, footDrivingPositionLerpSpeed * Time.deltaTime);
                // Foot IK weight only rises on the spline while the animator is in a driving
                // state.
                if (inDrivingState) {
                    animatorIKControl.iKConfigures[leftFootIKconfigureIndex].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[leftFootIKconfigureIndex].weight, 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime);
                }
            } else {
                // The parked value is stored as the midpoint, so the next reversing step starts
                // from a valid tf.
                leftFootPercent = 0.5f;
                // Without a driving position the foot sits at the spline midpoint and its IK fades
                // out; with one, the foot eases onto it at full weight.
                if (leftFootDrivingPosition == null) {
                    animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.position = Interpolate(footPositionSpline[0], 0.5f);
                    animatorIKControl.iKConfigures[leftFootIKconfigureIndex].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[leftFootIKconfigureIndex].weight, 0, footIkControlWeightMoveTowardSpeed * Time.deltaTime);
                } else {
                    animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.position = Vector3.Lerp(animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.position, leftFootDrivingPosition.position, footDrivingPositionLerpSpeed * Time.deltaTime);
                    animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.rotation = Quaternion.Lerp(animatorIKControl.iKConfigures[leftFootIKconfigureIndex].targetTransform.rotation, leftFootDrivingPosition.rotation, footDrivingPositionLerpSpeed * Time.deltaTime);
                    animatorIKControl.iKConfigures[leftFootIKconfigureIndex].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[leftFootIKconfigureIndex].weight, 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime);
                }

            }
        }

        if (rightFootIKconfigureIndex != -1) {
            if (Mathf.Abs(rightFootPercent) < 4) {
                Vector3 resultPosition = animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.position;
                resultPosition = Vector3.Lerp(resultPosition, Interpolate(footPositionSpline[1], rightFootPercent), footIkControlPositionLerpSpeed * Time.deltaTime);
                animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.position = resultPosition;
                animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.rotation = Quaternion.Lerp(animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.rotation, transform.rotation, footDrivingPositionLerpSpeed * Time.deltaTime);
                if (inDrivingState) {
                    animatorIKControl.iKConfigures[rightFootIKconfigureIndex].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[rightFootIKconfigureIndex].weight, 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime);
                }
            } else {
                rightFootPercent = 0.5f;
                if (rightFootDrivingPosition == null) {
                    animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.position = Interpolate(footPositionSpline[1], 0.5f);
                    animatorIKControl.iKConfigures[rightFootIKconfigureIndex].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[rightFootIKconfigureIndex].weight, 0, footIkControlWeightMoveTowardSpeed * Time.deltaTime);
                } else {
                    animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.position = Vector3.Lerp(animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.position, rightFootDrivingPosition.position, footDrivingPositionLerpSpeed * Time.deltaTime);
                    animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.rotation = Quaternion.Lerp(animatorIKControl.iKConfigures[rightFootIKconfigureIndex].targetTransform.rotation, rightFootDrivingPosition.rotation, footDrivingPositionLerpSpeed * Time.deltaTime); ;
                    animatorIKControl.iKConfigures[rightFootIKconfigureIndex].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[rightFootIKconfigureIndex].weight, 1, footIkControlWeightMoveTowardSpeed * Time.deltaTime);
                }

            }
        }

        // These become the starting tf for the next reversing step.
        leftFootCurrentTfPosition = leftFootPercent;
        rightFootCurrentTfPosition = rightFootPercent;
    }

    /// <summary>
    /// The spline tangent is local, so it is turned into a world vector before building the look
    /// rotation.
    /// </summary>
    public static Quaternion GetSplineRotation(CurvySpline path, float targetTf) {
        return Quaternion.LookRotation(path.transform.TransformVector(path.GetTangent(targetTf)));
    }
    /// <summary>
    /// Curvy returns spline-local points; FixPathPosition turns them into world space.
    /// </summary>
    public static Vector3 Interpolate(CurvySpline path, float tf) {
        return FixPathPosition(path, path.Interpolate(tf));
    }

    public static Vector3 FixPathPosition(CurvySpline path, Vector3 localPosition) {
        return path.transform.TransformPoint(localPosition);
    }

    /// <summary>
    /// Scans only while either index is unresolved; if several configures target the same foot, the
    /// last one wins. A missing foot stays -1, and the scan repeats on each call.
    /// </summary>
    void CheckRootIkconfigureIndex() {
        if (leftFootIKconfigureIndex == -1 || rightFootIKconfigureIndex == -1) {
            for (int i = 0; i < animatorIKControl.iKConfigures.Count; i++) {
                if (animatorIKControl.iKConfigures[i].targetIk == AvatarIKGoal.LeftFoot) {
                    leftFootIKconfigureIndex = i;
                }
                if (animatorIKControl.iKConfigures[i].targetIk == AvatarIKGoal.RightFoot) {
                    rightFootIKconfigureIndex = i;
                }
            }
        }
    }





    /// <summary>
    /// Configures 0 and 1 are treated as the hand pair. While inCheeringFlag is set, configure 0 is
    /// not changed. The gradual mode steps by footIkControlWeightMoveTowardSpeed per second, so
    /// with 2 a hand goes from 0 to 1 in 0.5 s.
    /// </summary>
    public void UpdateHandWeight(float targetHandWeight, bool immediatly = false) {


        if (!immediatly) {
            if (!inCheeringFlag) {
                animatorIKControl.iKConfigures[0].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[0].weight, targetHandWeight, footIkControlWeightMoveTowardSpeed * Time.deltaTime);

            }

            animatorIKControl.iKConfigures[1].weight = Mathf.MoveTowards(animatorIKControl.iKConfigures[1].weight, targetHandWeight, footIkControlWeightMoveTowardSpeed * Time.deltaTime);
        } else {
            if (!inCheeringFlag) {
                animatorIKControl.iKConfigures[0].weight = targetHandWeight;

            }


            animatorIKControl.iKConfigures[1].weight = targetHandWeight;
        }




    }


    /// <summary>
    /// True when layer 0's current or next state is stand, reversing or driving, or once the
    /// startup countdown has gone below zero.
    /// </summary>
    public bool GetDrivingState() {
        AnimatorStateInfo currentInfo = driver.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo nextInfo = driver.GetNextAnimatorStateInfo(0);

        if (currentInfo.IsName("MotorBikeStand") || currentInfo.IsName("Reversing") || currentInfo.IsName("Driving") || nextInfo.IsName("MotorBikeStand") || nextInfo.IsName("Reversing") || nextInfo.IsName("Driving") || startHandWeightDelayTime < 0) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True while layer 0 is in, or moving into, the enter-from-left state.
    /// </summary>
    public bool GetGettingIn() {
        AnimatorStateInfo currentInfo = driver.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo nextInfo = driver.GetNextAnimatorStateInfo(0);

        if (currentInfo.IsName("MotorbikeEnterFromLeft") || nextInfo.IsName("MotorbikeEnterFromLeft")) {
            return true;
        }

        return false;
    }



    /// <summary>
    /// Shows the detached doll in place of the IK rig, if a doll is set, and starts the speed decay
    /// in Update.
    /// </summary>
    private void OutSide(NotificationCenter.Notification note) {
        if (dollDriver != null) {
            dollDriver.transform.parent = null;
            dollDriver.SetActive(true);
            animatorIKControl.gameObject.SetActive(false);
        }
        inDeathState = true;


    }



    public void SetPassagerIkControlWeight(float targetWeight) {
        passagerAnimatorIKControl.SetIkControlWeight(targetWeight);
    }

    /// <summary>
    /// The animator is compared by reference: the driver's animator uses tempDriverCtrlDir, and any
    /// other animator shares tempPassagerCtrlDir.
    /// </summary>
    public float SmoothCtrl(Animator currentAnimator, float target, float maxDelta, float maxOffset) {

        // The value is stepped toward the target and then clamped to [1 - maxOffset, 1 +
        // maxOffset]. With maxOffset 0.5 and steer input -1 (target 0), it settles at 0.5, never
        // 0.
        if (currentAnimator == driver) {
            tempDriverCtrlDir = Mathf.Clamp(Mathf.MoveTowards(tempDriverCtrlDir, target, maxDelta), 1 - maxOffset, 1 + maxOffset);
            return tempDriverCtrlDir;
        }
        tempPassagerCtrlDir = Mathf.Clamp(Mathf.MoveTowards(tempPassagerCtrlDir, target, maxDelta), 1 - maxOffset, 1 + maxOffset);
        return tempPassagerCtrlDir;
    }
    /// <summary>
    /// Acts only when a passenger is seated. The false branch sends negated speed and steers toward
    /// centre; the true branch sends speed and the driver's steering. Both copy the driver's layer
    /// 1 weight, so the passenger bends in step with the driver.
    /// </summary>
    void SetPassagerDrivingIn(bool drivingForwardFlag) {
        if (_currentPassager != null && _currentPassager.isGetOn) {
            if (!drivingForwardFlag) {
                _currentPassager.passagerIkAnimator.animator.SetFloat("Speed", -currentSpeed);
                _currentPassager.passagerIkAnimator.animator.SetFloat("CtrlDir", SmoothCtrl(_currentPassager.passagerIkAnimator.animator, 1, passagerActionSpeedScale * Time.deltaTime, passagerTurnnActionScale));
                _currentPassager.passagerIkAnimator.animator.SetLayerWeight(1, driver.GetLayerWeight(1));

            } else {
                if (movePassagerBodyInHightSpeed) {
                    _currentPassager.passagerIkAnimator.animator.SetFloat("Speed", currentSpeed);
                } else {
                    _currentPassager.passagerIkAnimator.animator.SetFloat("Speed", Mathf.Clamp(currentSpeed, 0, animatorHighSpeedValue));
                }

                _currentPassager.passagerIkAnimator.animator.SetFloat("CtrlDir", SmoothCtrl(_currentPassager.passagerIkAnimator.animator, ctrl + 1, passagerActionSpeedScale * Time.deltaTime, passagerTurnnActionScale));
                _currentPassager.passagerIkAnimator.animator.SetLayerWeight(1, driver.GetLayerWeight(1));
            }
        }

    }

    /// <summary>
    /// Editor context menu that replaces the list with the active RMCWheelSkidmarks components on
    /// this object and its children.
    /// </summary>
    [ContextMenu("GetWheelSkids")]
    public void GetWheelSkids() {
        wheelSkids.Clear();
        wheelSkids.AddRange(this.gameObject.GetComponentsInChildren<RMCWheelSkidmarks>());
    }

    public void ToggleWheelSkidAnyway(bool skidAnyway) {
        targetMotorcycle.skidAnyWay = skidAnyway;
    }
}
