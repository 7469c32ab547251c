/*
 * Moves a passenger character along a spline to get on or off a motorbike, and switches its
 * animator between walking, idle and riding poses. BeginGetOn or BeginGetOff pins one end of the
 * given spline to the passenger or to the end transform, then resets progress and sets a start
 * delay. After that, Update advances a walked distance each frame, drops the matching spline point
 * onto the ground, and eases position and yaw toward it. Near the end of the path the walk
 * finishes, optionally after a tween aligns the yaw with the end transform, and notifications are
 * posted. The skip methods end a walk early on a timer.
 */
using UnityEngine;
using DG.Tweening;
using FluffyUnderware.Curvy;
public class MotorPassagerAnimator : MonoBehaviour {
    [SerializeField]
    private PassagerSoundEffectTrigger _soundEffectTrigger;

    /// <summary>
    /// Fetches the trigger from this GameObject only when the serialized field is empty, and caches
    /// it; EndWalkOff and ParkingGetOnArea play sounds through it.
    /// </summary>
    public PassagerSoundEffectTrigger soundEffectTrigger {
        get {
            if (_soundEffectTrigger == null) {
                _soundEffectTrigger = gameObject.GetComponent<PassagerSoundEffectTrigger>();
            }

            return _soundEffectTrigger;
        }
    }

    public AnimatorIKControl passagerIkAnimator;
    public bool skipGettingOn;

    /// <summary>
    /// isGettingOn and isGettingOff mark a walk that Update is still advancing, while isGetOn and
    /// isGetOff record which walk has completed; the Begin and End methods set all four together.
    /// </summary>
    public bool isGettingOn;
    public bool skipGettingOff;

    public bool isGettingOff;
    public bool isGetOn;
    public bool isGetOff;

    /// <summary>
    /// Holds the spline TF covered by one moveSpeed of distance, recomputed by each Begin method.
    /// </summary>
    public float percentMoveSpeed;
    public float movePositionLerpSpeed = 10;

    public float moveRotationLerpSpeed = 10;

    public float moveSpeed = 0.3f;

    public Vector3 targetRotation;

    /// <summary>
    /// Holds the spline TF (0 to 1) for pathLength, the distance walked so far along the current
    /// path.
    /// </summary>
    public float pathPercent;

    public float pathLength;
    public CurvySpline getOnPath;
    public Transform getOnTargetEndPosition;

    public GameObject getOnParkingArea;

    public float finishOffsetDistance = 0.5f;

    /// <summary>
    /// Overwritten by each Begin method from finishOffsetDistance, so the inspector value only
    /// matters before the first walk.
    /// </summary>
    public float finishOffsetDistancePercent = 0.1f;

    public CurvySpline getOffPath;
    public Transform getOffTargetEndPosition;
    public GameObject getOffParkingArea;
    public float adjustRotationDuration = 0.5f;
    /// <summary>
    /// Update counts this down and moves only once it is below zero, so a value of exactly zero
    /// still waits one more frame.
    /// </summary>
    public float moveDelayTimeLeft;

    public LayerMask groundLayerMask;

    public bool backHome;

    public RendererList rendererList;

    public void ToggleRenderer(bool visible) {
        if (rendererList != null) {
            rendererList.ToggleRenderer(visible);
        }
    }

    void Start() {
        // Requires passagerIkAnimator to be assigned; it is given this GameObject's Animator.
        passagerIkAnimator.animator = gameObject.GetComponent<Animator>();

        isGettingOn = false;
        isGettingOff = false;
        SetPassagerIdleStand();

        transform.position = GetGroundPosition(transform.position, groundLayerMask);
    }

    void Update() {
        if (moveDelayTimeLeft < 0) {
            if (isGettingOn) {
                // Distance grows by moveSpeed per second; at the default 0.3, two seconds give
                // pathLength 0.6, and DistanceToTF turns that into a spline position.
                pathLength += moveSpeed * Time.deltaTime;
                pathPercent = getOnPath.DistanceToTF(pathLength);

                // Position eases toward the ground-snapped spline point instead of jumping to it,
                // so the body trails slightly behind pathPercent.
                transform.position = Vector3.Lerp(transform.position, GetGroundPosition(MotorDriverAnimator.Interpolate(getOnPath, pathPercent), groundLayerMask), movePositionLerpSpeed * Time.deltaTime);
                // Only yaw follows the spline; the x and z of targetRotation keep whatever they
                // already hold.
                targetRotation.y = MotorDriverAnimator.GetSplineRotation(getOnPath, pathPercent).eulerAngles.y;
                // RotateTowards caps turning at moveRotationLerpSpeed degrees per second (10 by
                // default).
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(targetRotation), moveRotationLerpSpeed * Time.deltaTime);

                // Finishes once the remaining TF is within finishOffsetDistancePercent;
                // skipGettingOn blocks this because SkipWalkOn schedules its own EndWalkOn, and
                // clearing isGettingOn stops later frames from starting the tween again.
                if ((pathPercent + finishOffsetDistancePercent >= 1) && !skipGettingOn) {
                    isGettingOn = false;

                    if (getOnTargetEndPosition != null) {
                        // Tweens only the yaw to the end transform's yaw over
                        // adjustRotationDuration, and calls EndWalkOn when it finishes.
                        transform.DORotate(new Vector3(transform.rotation.eulerAngles.x, getOnTargetEndPosition.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), adjustRotationDuration).SetUpdate(false).OnComplete(EndWalkOn);
                    } else {
                        EndWalkOn();
                    }
                }
            }

            // Works like the get-on branch; each Begin method sets one walking flag and clears the
            // other, so only one branch runs.
            if (isGettingOff) {
                pathLength += moveSpeed * Time.deltaTime;
                pathPercent = getOffPath.DistanceToTF(pathLength);

                transform.position = Vector3.Lerp(transform.position, GetGroundPosition(MotorDriverAnimator.Interpolate(getOffPath, pathPercent), groundLayerMask), movePositionLerpSpeed * Time.deltaTime);
                targetRotation.y = MotorDriverAnimator.GetSplineRotation(getOffPath, pathPercent).eulerAngles.y;
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(targetRotation), moveRotationLerpSpeed * Time.deltaTime);

                if ((pathPercent + finishOffsetDistancePercent >= 1) && !skipGettingOff) {
                    isGettingOff = false;

                    if (getOffTargetEndPosition != null) {
                        transform.DORotate(new Vector3(transform.rotation.eulerAngles.x, getOffTargetEndPosition.rotation.eulerAngles.y, transform.rotation.eulerAngles.z), adjustRotationDuration).SetUpdate(false).OnComplete(EndWalkOff);
                    } else {
                        EndWalkOff();
                    }
                }
            }
        } else {
            // The delay counts down in scaled time.
            moveDelayTimeLeft -= Time.deltaTime;
        }
    }

    public void BeginGetOn(CurvySpline targetCurvySpline, Transform endTargetTransform = null, float delayTime = 0.5f) {
        Debug.Log("BeginGetOn" + targetCurvySpline.name);

        getOnTargetEndPosition = endTargetTransform;

        // Moves the first control point to where the passenger stands so the walk starts there;
        // Refresh rebuilds the spline before the TF conversions below read it.
        targetCurvySpline.FirstVisibleControlPoint.transform.position = transform.position;
        targetCurvySpline.Refresh();

        getOnPath = targetCurvySpline;
        percentMoveSpeed = getOnPath.DistanceToTF(moveSpeed);
        // Scales the TF of moveSpeed up to finishOffsetDistance; if TF grows evenly on a 10-unit
        // path, TF(0.3)=0.03 and 0.03×(0.5/0.3)=0.05, so the walk ends at TF 0.95, about half a
        // unit early.
        finishOffsetDistancePercent = percentMoveSpeed * (finishOffsetDistance / moveSpeed);

        isGettingOn = true;
        isGettingOff = false;
        isGetOn = false;
        isGetOff = false;
        skipGettingOn = false;
        pathPercent = 0;
        pathLength = 0;
        moveDelayTimeLeft = delayTime;

        // The walk animation starts after the same delay that holds back movement.
        SetPassagerWalkWithDelay(delayTime, 0.1f);
    }

    /// <summary>
    /// Marks the get-on as done, removes the minimap marker of getOnParkingArea and switches to the
    /// riding pose; MotorBikeEndGetOn is posted only on the normal path because SkipWalkOn already
    /// posted it.
    /// </summary>
    public void EndWalkOn() {
        isGettingOn = false;
        isGettingOff = false;
        isGetOn = true;
        isGetOff = false;

        DestroyMiniMapPoint(getOnParkingArea);

        if (!skipGettingOn) {
            SetPasagerMotorStand(0.5f, 0.1f);
            NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeEndGetOn");
        } else {
            SetPasagerMotorStand(0.1f, 0.1f);
        }
    }

    public void SetToWalkOnTargetPosition() {
        Debug.Log("SetToWalkOnTargetPosition " + Time.deltaTime);
        // Kills this transform's tweens, including a pending yaw-alignment tween whose OnComplete
        // would call EndWalkOn.
        transform.DOKill();
    }

    /// <summary>
    /// Posts the end notification at once, sets skipGettingOn so Update will not finish the walk,
    /// and calls EndWalkOn 0.45 s later; repeated calls do nothing while the flag is set.
    /// isGettingOn stays true until then, so the passenger keeps walking.
    /// </summary>
    public void SkipWalkOn() {
        if (!skipGettingOn) {
            NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeEndGetOn");
            skipGettingOn = true;
            DOVirtual.DelayedCall(0.45f, () => {
                EndWalkOn();
            });
        }
    }

    public void BeginGetOff(CurvySpline targetCurvySpline, Transform endTargetTransform, float delayTime = 0.5f) {
        getOffTargetEndPosition = endTargetTransform;

        // Pins the last control point to the end transform; endTargetTransform must not be null
        // here because its position is read directly.
        targetCurvySpline.LastVisibleControlPoint.transform.position = getOffTargetEndPosition.position;
        targetCurvySpline.Refresh();
        getOffPath = targetCurvySpline;
        percentMoveSpeed = getOffPath.DistanceToTF(moveSpeed);
        finishOffsetDistancePercent = percentMoveSpeed * (finishOffsetDistance / moveSpeed);

        isGettingOn = false;
        isGettingOff = true;
        isGetOn = false;
        isGetOff = false;
        skipGettingOff = false;
        pathPercent = 0;
        pathLength = 0;
        moveDelayTimeLeft = delayTime;
        SetPassagerWalkWithDelay(delayTime, 0.1f);

        // Posted immediately, before the walk delay has passed.
        NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeBeginGetOff");
    }

    /// <summary>
    /// Plays the get-off sound in both cases; on the normal path it also removes the minimap marker
    /// and delays MotorBikeEndGetOff by getOffSoundMenuDelay when a get-off sound is named,
    /// otherwise by zero.
    /// </summary>
    public void EndWalkOff() {
        Debug.Log("EndWalkOff");
        isGettingOn = false;
        isGettingOff = false;
        isGetOn = false;
        isGetOff = true;

        SetPassagerIdleStand(0, 0.5f);

        soundEffectTrigger.PlayGetOffSoundEffect();

        if (!skipGettingOff) {
            float delayMomentTime = 0;
            if (!string.IsNullOrEmpty(soundEffectTrigger.getOffSoundEffect)) {
                delayMomentTime = soundEffectTrigger.getOffSoundMenuDelay;
            }

            DestroyMiniMapPoint(getOffParkingArea);
            DOVirtual.DelayedCall(delayMomentTime, () => {
                NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeEndGetOff");
            }
            );
        }
    }

    /// <summary>
    /// Mirrors SkipWalkOn for getting off, but EndWalkOff follows after 0.3 s.
    /// </summary>
    public void SkipWalkOff() {
        if (!skipGettingOff) {
            DestroyMiniMapPoint(getOffParkingArea);
            NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeEndGetOff");
            skipGettingOff = true;
            DOVirtual.DelayedCall(0.3f, () => {
                EndWalkOff();
            });
        }
    }

    /// <summary>
    /// Jumps straight to the end pose: the ground point under the end transform with its yaw, or,
    /// without one, the end of the spline (TF 1) with the spline's yaw there.
    /// </summary>
    public void SetToWalkOffTargetPosition() {
        Debug.Log("SetToWalkOffTargetPosition " + Time.deltaTime);
        if (getOffTargetEndPosition != null) {
            transform.position = GetGroundPosition(getOffTargetEndPosition.position, groundLayerMask);
            Debug.Log("Target WalkOff Point Position : " + GetGroundPosition(getOffTargetEndPosition.position, groundLayerMask));
            targetRotation.y = getOffTargetEndPosition.eulerAngles.y;
            transform.rotation = Quaternion.Euler(targetRotation);
        } else {
            transform.position = GetGroundPosition(MotorDriverAnimator.Interpolate(getOffPath, 1), groundLayerMask);
            Debug.Log("Target WalkOff Path Position : " + GetGroundPosition(MotorDriverAnimator.Interpolate(getOffPath, 1), groundLayerMask));
            targetRotation.y = getOffPath.GetOrientationFast(1).eulerAngles.y;
            transform.rotation = Quaternion.Euler(targetRotation);
        }
    }

    /// <summary>
    /// Removes only the MiniMapPoint component and leaves the GameObject itself in place.
    /// </summary>
    private void DestroyMiniMapPoint(GameObject targetObject)
    {
        if (targetObject != null)
        {
            MiniMapPoint mp = targetObject.GetComponent<MiniMapPoint>();
            if ( mp != null)
            {
                Destroy(mp);
            }
        }
    }

    [ContextMenu("SetPassagerIdleStand")]
    public void SetPassagerIdleStand() {
        SetPassagerIdleStand(0, 0.1f);
    }

    public void SetPassagerIdleStand(float delayTime, float crossfadeDuration = 0.5f) {
        // The IK weight drops at once, while the animation state and the weight of layer 1 change
        // after the delay; the true argument makes the delayed calls ignore time scale.
        passagerIkAnimator.SetIkControlWeight(0);

        DOVirtual.DelayedCall(delayTime, () => {
            if (passagerIkAnimator != null) {
                passagerIkAnimator.animator.Play("PassagerIdleStand");
            }
        }, true);

        DOVirtual.DelayedCall(delayTime, () => {
            if (passagerIkAnimator != null) {
                passagerIkAnimator.animator.SetLayerWeight(1, 0f);
            }
        }, true);
    }

    [ContextMenu("SetPasagerMotorStand")]
    public void SetPasagerMotorStand() {
        SetPasagerMotorStand(0, 0.1f);
    }

    /// <summary>
    /// Unlike idle and walk, the riding pose switches IK weight, animation state and the weight of
    /// layer 1 together after the delay.
    /// </summary>
    public void SetPasagerMotorStand(float delayTime, float crossfadeDuration = 0.5f) {
        DOVirtual.DelayedCall(delayTime, () => {
            passagerIkAnimator.SetIkControlWeight(1);
        }, true);

        DOVirtual.DelayedCall(delayTime, () => {
            passagerIkAnimator.animator.Play("MotorBikeStand");
        }, true);

        DOVirtual.DelayedCall(delayTime, () => {
            passagerIkAnimator.animator.SetLayerWeight(1, 1f);
        }, true);
    }

    [ContextMenu("SetPassagerWalkWithDelay")]
    public void SetPassagerWalkWithDelay() {
        SetPassagerWalkWithDelay(0, 0.1f);
    }

    public void SetPassagerWalkWithDelay(float delayTime, float crossfadeDuration = 0.5f) {
        passagerIkAnimator.SetIkControlWeight(0);

        DOVirtual.DelayedCall(delayTime, () => {
            passagerIkAnimator.animator.Play("PassagerWalk");
        }, true);

        DOVirtual.DelayedCall(delayTime, () => {
            passagerIkAnimator.animator.SetLayerWeight(1, 0f);
        }, true);
    }

    /// <summary>
    /// Casts a line from 10 units above to 10 units below the point and returns the hit on the
    /// mask; a point at y=3 over ground at y=0 gives y=0, and ground 12 units down leaves the point
    /// unchanged.
    /// </summary>
    public Vector3 GetGroundPosition(Vector3 sourcePosition, LayerMask targetLayerMask) {
        Vector3 returnPosition = sourcePosition;

        RaycastHit hit;
        if (Physics.Linecast(sourcePosition + Vector3.up * 10, sourcePosition - Vector3.up * 10, out hit, targetLayerMask)) {
            Debug.DrawLine(sourcePosition + Vector3.up * 10, hit.point);
            returnPosition = hit.point;
        }

        return returnPosition;
    }
}
