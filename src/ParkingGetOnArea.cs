/*
 * Spawns a passenger at a parking spot, and when the player parks in it, stops the player's
 * vehicle and hands control to the game rule after a delay. One PassagerLoader is shared by every
 * area through a static field and is created from the prefab on first use. loaderPeople picks a
 * random passenger and instantiates it at passagerTargetTransform only when none exists yet.
 * ParkngIn then plays that passenger's get-on sound.
 */
using UnityEngine;
using DG.Tweening;

public class ParkingGetOnArea : MonoBehaviour {
    public GameObject passagerLoaderPrefab;
    /// <summary>
    /// Static, so the first area that loads people creates the loader and all later areas reuse it.
    /// </summary>
    public static PassagerLoader passagerLoader;
    public GameObject _passagerLoaderGameObject;
    public float passagerGetOnDelay = 1;

    // Use this for initialization
    void Start() {

    }

    public Transform passagerTargetTransform;

    public MotorPassagerAnimator currentPasssager;

    public MotorPassagerAnimator targetPassager;

    [ContextMenu("loaderpeople")]
    public void loaderPeople() {
        // Hides the marker mesh at the passenger spot.
        MeshRenderer mr = passagerTargetTransform.GetComponent<MeshRenderer>();
        if (mr != null) {
            mr.enabled = false;
        }

        if (passagerLoader == null) {
            _passagerLoaderGameObject = GameObject.Instantiate(passagerLoaderPrefab);
            passagerLoader = _passagerLoaderGameObject.GetComponent<PassagerLoader>();
        } else {
            _passagerLoaderGameObject = passagerLoader.gameObject;
        }

        // Picked even when a passenger already exists, in which case it is not used.
        targetPassager = passagerLoader.RandomPassager();

        if (currentPasssager == null) {
            currentPasssager = Instantiate(targetPassager.gameObject, passagerTargetTransform.position, passagerTargetTransform.rotation).GetComponent<MotorPassagerAnimator>();
        }

        currentPasssager.transform.parent = transform.parent;
    }

    /// <summary>
    /// Replaces the passenger only when one already exists, applying the target transform's local
    /// pose under this area's parent.
    /// </summary>
    public void loaderFixPeople() {
        if (currentPasssager != null) {
            currentPasssager = passagerLoader.loaderFixPeople().GetComponent<MotorPassagerAnimator>();
            currentPasssager.transform.parent = transform.parent;
            currentPasssager.transform.localPosition = passagerTargetTransform.localPosition;
            currentPasssager.transform.localRotation = passagerTargetTransform.localRotation;
        }
    }

    public void destroyPeople() {
        if (currentPasssager != null) {
            Destroy(currentPasssager.gameObject);
        }
    }


    public void ParkngIn()
    {
        // The area disables itself below, so parking in it triggers only once until the job is offered again.
        if ( !this.enabled)
        {
            return;
        }

        // Stops the motor and zeroes the rigidbody velocity before the delayed hand-off.
        CarParkGameRule.instanse.userCar.forceStopMotor();

        CarParkGameRule.instanse.userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.enabled = false;

        // The true argument makes the delay ignore time scale.
        DOVirtual.DelayedCall(passagerGetOnDelay, () =>
        {
            CarParkGameRule.instanse.MotorBikeGetInAreaPark();
        }, true);

        // Requires currentPasssager to be set, normally by loaderPeople.
        currentPasssager.soundEffectTrigger.PlayGetOnSoundEffect();
    }
}
