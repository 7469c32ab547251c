using System;
using System.Collections.Generic;
using RootMotion.FinalIK;
using UnityEngine;

/// <summary>
/// The rider on foot. It walks the rider rig (the get-on control's targetControlTransform) from
/// the spawn point to the bike at the start, carries a parcel from the shop counter to the bike,
/// and from the bike to the recipient at the drop-off. The walks back end in the mount
/// (MotorDriverGetOnAnimatorControl.EndWalkOn), then the ride goes on; after a hand-over the job is
/// complete.
/// </summary>
public class GuyBehaviorControl : MonoBehaviour {
    public float moveSpeed = 1.5f;
    public Transform itemHandPoint;
    /// <summary>
    /// The parcel picked up, kept (hidden in the bag) until it is handed over.
    /// </summary>
    public Item carryItem;

    private List<Transform> walkPoints;
    private Action walkEndAction;

    private MotorDriverGetOnAnimatorControl getOnControl {
        get {
            return CarParkGameRule.instanse.userCarDriverAnimator.driverGetOnControl;
        }
    }

    /// <summary>
    /// Walks the rig through the spawn point's path points in order, then calls endAction.
    /// </summary>
    public void gardenCart(Action endAction, List<GameObject> paths) {
        getOnControl.SetPassagerWalkWithDelay();
        Walk(paths.ConvertAll(point => point.transform), endAction);
    }

    /// <summary>
    /// The rider, already standing at the shop, walks to the parcel at itemAnchor, takes it, and
    /// walks back to the bike.
    /// </summary>
    public void missionToMotor(Transform itemAnchor, Item item) {
        carryItem = item;
        item.transform.position = itemAnchor.position;
        item.transform.rotation = itemAnchor.rotation;
        LeaveBike();
        Walk(new List<Transform> { itemAnchor }, () => {
            Hold(carryItem);
            WalkToBike(() => {
                // Into the bag until the drop-off.
                carryItem.gameObject.SetActive(false);
                ResumeRiding();
                CarParkGameRule.instanse.showUI();
            });
        });
    }

    /// <summary>
    /// The rider gets off, takes the parcel out of the bag, walks to driverStandPoint and hands it
    /// to the recipient, then rides on and the job completes.
    /// </summary>
    public void motorToSendGood(Transform driverStandPoint, PasserFinalIK receiver) {
        getOnControl.setDriveOffPosition();
        LeaveBike();
        carryItem.gameObject.SetActive(true);
        Walk(new List<Transform> { driverStandPoint }, () => {
            receiver.getTings(carryItem.GetComponent<InteractionObject>(), carryItem);
            carryItem = null;
            CarParkGameRule.instanse.userPartyBus.bagloader.destroyBag();
            WalkToBike(() => {
                ResumeRiding();
                MissionControlCenter.single.currentMission.completeMission();
            });
        });
    }

    void Update() {
        if (walkEndAction == null) {
            return;
        }

        if (walkPoints.Count > 0) {
            Transform rig = getOnControl.targetControlTransform;
            Vector3 target = walkPoints[0].position;
            Vector3 direction = target - rig.position;
            direction.y = 0;
            if (direction != Vector3.zero) {
                rig.rotation = Quaternion.LookRotation(direction);
            }
            rig.position = Vector3.MoveTowards(rig.position, target, moveSpeed * Time.deltaTime);
            if (rig.position == target) {
                walkPoints.RemoveAt(0);
            }
            return;
        }

        // Cleared first, so the end action may start the next walk.
        Action endAction = walkEndAction;
        walkEndAction = null;
        endAction();
    }

    private void Walk(List<Transform> points, Action endAction) {
        walkPoints = points;
        walkEndAction = endAction;
    }

    /// <summary>
    /// MotorDriverAnimator leaves the rig alone while isGettingOn is set, and the IK lets go of
    /// the bars and pedals.
    /// </summary>
    private void LeaveBike() {
        getOnControl.isGettingOn = true;
        getOnControl.targetDriver.animatorIKControl.enabled = false;
        getOnControl.SetPassagerWalkWithDelay();
    }

    private void Hold(Item item) {
        item.transform.parent = itemHandPoint;
        item.transform.localPosition = Vector3.zero;
        item.transform.localRotation = Quaternion.identity;
    }

    private void WalkToBike(Action mountedAction) {
        Walk(new List<Transform> { getOnControl.getOnFinishTargetTransform }, () => {
            getOnControl.targetDriver.animatorIKControl.enabled = true;
            getOnControl.getOnActionCallBack = mountedAction;
            getOnControl.EndWalkOn();
        });
    }

    private void ResumeRiding() {
        CarParkGameRule.instanse.userCar.forceStartMotor();
        CarParkGameRule.instanse.reverseCarCamera();
    }
}
