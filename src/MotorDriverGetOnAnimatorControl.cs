/*
 * Walks the rider to the motorcycle and seats it. BeginGetOn stores the seat transform and the
 * callback, then starts the walk through guyControl with EndWalkOn as its completion. EndWalkOn
 * snaps the IK rig onto the seat, plays the enter animation and invokes the callback. Clearing
 * isGettingOn there is what lets MotorDriverAnimator.Update resume. For getting off,
 * setDriveOffPosition moves the rig to getOffPoint, and EndDriveOff plays the exit animation and
 * disables IK after 0.5 s.
 */
using DG.Tweening;
using ExtensityMethodLibrary;
using FluffyUnderware.Curvy;
using System;
using System.Collections.Generic;
using UnityEngine;


public class MotorDriverGetOnAnimatorControl : MonoBehaviour {
    public CurvySpline targetGetOnPath;
    public List<CurvySpline> getOnPath;
    public bool isGettingOn;
    public bool hasGetOn;
    public float moveSpeed;
    public float pathPercent;
    public float currentPathLengthPosition;
    public float totalPathLength;

    public Transform getOnFinishTargetTransform;
    public float movePositionLerpSpeed = 120;
    public float finishMinOffset = 0.2f;
    public MotorDriverAnimator targetDriver;

    public Action getOnActionCallBack;
    public Action getOffActionCallBack;
    public LayerMask groundLayerMask;
    public bool hasSetWalkState = false;

    public Vector3 targetRotation;
    public Transform targetControlTransform;
    public GuyBehaviorControl guyControl;

    public Transform getOffPoint;

    void Start() {
        if (getOnPath.Count > 0) {
            // Get-on paths get the same linear rebuild as the rider's other splines.
            MotorDriverAnimator.RefreshSplineArray(getOnPath.ToArray());
        }
    }

    public void Init() {
        isGettingOn = false;
        hasGetOn = false;
        hasSetWalkState = false;
        // Must run before EndWalkOn or setDriveOffPosition, because both move this cached rig
        // transform.
        targetControlTransform = targetDriver.animatorIKControl.transform;
    }

    public float moveDelayTimeLeft = 2;

    void Update() {
    }


    [ContextMenu("enddriveOFF")]
    public void EndDriveOff() {
        targetDriver.animatorIKControl.animator.Play("MotorbikeEnterExitFromLeft");
        DOVirtual.DelayedCall(0.5f, () => {
            targetDriver.animatorIKControl.enabled = false;
        });

    }

    public void setDriveOffPosition() {
        targetControlTransform.position = getOffPoint.position;
        targetControlTransform.rotation = getOffPoint.rotation;
        getOffActionCallBack?.Invoke();
    }

    public void EndWalkOn() {
        isGettingOn = false;



        targetControlTransform.position = getOnFinishTargetTransform.position;
        targetControlTransform.rotation = getOnFinishTargetTransform.rotation;
        // Reparenting under the seat's parent makes the seated rider move with the bike.
        targetControlTransform.parent = getOnFinishTargetTransform.parent;

        targetDriver.animatorIKControl.animator.Play("MotorbikeEnterFromLeft");
        getOnActionCallBack?.Invoke();
    }

    [ContextMenu("SetPassagerWalkWithDelay")]
    public void SetPassagerWalkWithDelay() {
        hasSetWalkState = true;
        // Switches the camera back to normal and shows the IK rig in its walk pose with the bend
        // layer off.
        NotificationCenter.DefaultCenter.PostNotification(this, "SetNormalCamera");
        targetDriver.animatorIKControl.gameObject.SetActive(true);
        targetDriver.animatorIKControl.animator.Play("PassagerWalk");
        targetDriver.animatorIKControl.animator.SetLayerWeight(1, 0);
    }

    /// <summary>
    /// Casts a line from 10 units above to 10 units below; on a miss the source position is
    /// returned unchanged.
    /// </summary>
    public Vector3 GetGroundPosition(Vector3 sourcePosition, LayerMask targetLayerMask) {
        Vector3 resultPosition = sourcePosition;
        RaycastHit hitInfo;
        if (Physics.Linecast(sourcePosition + Vector3.up * 10, sourcePosition - Vector3.up * 10, out hitInfo, targetLayerMask)) {
            resultPosition = hitInfo.point;
        }
        return resultPosition;
    }

    public void BeginGetOn(float delayTime, Transform endTargetTransform, Action callBack) {
        getOnFinishTargetTransform = endTargetTransform;
        getOnActionCallBack = callBack;
        // EndWalkOn is passed as the completion of the walk along the spawn point's paths.
        guyControl.gardenCart(EndWalkOn, CarParkGameRule.instanse.spawnPoint.paths);
        isGettingOn = true;
        hasGetOn = false;


        // Resets walk progress so a repeated get-on starts from the beginning.
        pathPercent = 0;
        currentPathLengthPosition = 0;
        moveDelayTimeLeft = delayTime;

    }
}
