using UnityEngine;
using DG.Tweening;

/// <summary>
/// The drop-off bay of a passenger job, the counterpart of ParkingGetOnArea. Parking in it stops
/// the bike and, passagerGetOffDelay seconds later, posts "MotorBikeGetOffAreaPark" with this area
/// as sender; CarParkGameRule then walks the passenger off to passagerTargetTransform.
/// </summary>
public class ParkingGetOffArea : MonoBehaviour {
    public Transform passagerTargetTransform;
    public float passagerGetOffDelay = 1;

    public void ParkngIn() {
        // Only a seated passenger gets off, so parking here again during or after the walk does
        // nothing.
        MotorPassagerAnimator passager = CarParkGameRule.instanse.userCarDriverAnimator.currentPassager;
        if (passager == null || !passager.isGetOn) {
            return;
        }

        CarParkGameRule.instanse.userCar.forceStopMotor();
        CarParkGameRule.instanse.userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;

        DOVirtual.DelayedCall(passagerGetOffDelay, () => {
            NotificationCenter.DefaultCenter.PostNotification(this, "MotorBikeGetOffAreaPark");
        }, true);
    }
}
