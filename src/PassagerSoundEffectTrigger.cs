/*
 * Makes a waiting passenger react to an approaching driver, and a riding passenger react to speed.
 * While the driver carries someone else, it measures the flat distance to the driver, turns the
 * body once by turndegree when within turnBodyInDistance, and plays a hello animation and sound
 * within sayHelloMinDistance. While this passenger is the one riding, it plays a cheer each time
 * the bike goes past sayYahooTargetSpeed. Update does nothing until SetFaceToMotorDriver supplies
 * the driver.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class PassagerSoundEffectTrigger : MonoBehaviour {
    public MotorDriverAnimator targetMotorDriver;

    public PartyBus targetMotorDriverPartybus;

    public MotorPassagerAnimator motorPassager;

    public Transform driverTransform;

    public Vector3 currentDistanceVector;

    public float turnBodyInDistance = 100;

    public bool hasTurnDirection = false;

    public float turndegree = 45;

    public float currentAngle;

    public Animator targetAnimator;

    public float sayHelloHandUpCrossFadeTime = 0.1f;

    public float sayHelloMinDistance = 5.5f;

    public Vector3 oldRotation;

    public bool allowSayHello;

    public bool hasSayHello;

    public bool sayHelloWhenComebackAgain;

    public bool hasSayYahoo;

    public float sayYahooTargetSpeed = 40;

    public float preSpeed;

    public float getOnSoundDelay;

    public string getOnSoundEffect = "PassagerGetOn";

    public float getOffSoundMenuDelay = 1;

    public string getOffSoundEffect = "PassagerGetOff";

    // Use this for initialization
    void Start() {
        NotificationCenter.DefaultCenter.PostNotification(this, "SetPassagerDirection");
        oldRotation = transform.rotation.eulerAngles;
    }

    // Update is called once per frame
    void Update() {
        if (targetMotorDriver != null) {
            if (targetMotorDriver.currentPassager != motorPassager) {
                // Zeroing y makes the distance checks ignore height.
                currentDistanceVector = driverTransform.position - transform.position;
                currentDistanceVector.y = 0;


                if (!hasTurnDirection) {
                    if (currentDistanceVector.magnitude < turnBodyInDistance) {
                        // Each turn first restores oldRotation so turns never add up; the sign
                        // depends on which side of the body's right axis the driver lies.
                        currentAngle = Vector3.Angle(currentDistanceVector, transform.right);

                        transform.rotation = Quaternion.Euler(oldRotation);

                        if (currentAngle > 90) {
                            transform.Rotate(Vector3.up * turndegree, Space.Self);
                        } else {
                            transform.Rotate(Vector3.up * -turndegree, Space.Self);
                        }

                        hasTurnDirection = true;
                    } else {

                    }
                } else {
                    // Re-arms the turn as soon as the driver leaves the range, with no margin
                    // between the two thresholds.
                    if (currentDistanceVector.magnitude > turnBodyInDistance) {
                        hasTurnDirection = false;
                    }
                }

                if (currentDistanceVector.magnitude < sayHelloMinDistance) {
                    // Says hello once, and only again after the driver moves past
                    // sayHelloMinDistance while sayHelloWhenComebackAgain is set.
                    if (!hasSayHello) {
                        if (allowSayHello) {
                            hasSayHello = true;
                            targetAnimator.CrossFade("Say Hello", sayHelloHandUpCrossFadeTime);
                            MasterAudio.PlaySound("FEMALE_Hey");
                        }
                    }
                } else {
                    if (sayHelloWhenComebackAgain) {
                        hasSayHello = false;
                    }
                }
            } else {
                preSpeed = targetMotorDriver.targetMotorcycle.Speed;
                // The 2-unit gap stops repeated cheers; with a target of 40, the cheer plays above
                // 40 and re-arms only below 38.
                if (preSpeed < sayYahooTargetSpeed - 2) {
                    hasSayYahoo = false;
                }

                if (!hasSayYahoo) {
                    if (preSpeed > sayYahooTargetSpeed) {
                        MasterAudio.PlaySound("FEMALE_Yahoo");
                        hasSayYahoo = true;
                    }
                }
            }
        }
    }

    public void SetFaceToMotorDriver(MotorDriverAnimator targetDriver) {
        targetMotorDriver = targetDriver;
        driverTransform = targetMotorDriver.transform;

        targetMotorDriverPartybus = targetMotorDriver.gameObject.GetComponent<PartyBus>();

        // Replaces the inspector value with the driver vehicle's own threshold.
        sayYahooTargetSpeed = targetMotorDriverPartybus.cardata.sayYahooTargetSpeed;
    }

    public void PlayGetOnSoundEffect() {
        if (!string.IsNullOrEmpty(getOnSoundEffect)) {
            // Plays after getOnSoundDelay; an empty name plays nothing.
            DOVirtual.DelayedCall(getOnSoundDelay, () => {
                MasterAudio.PlaySound(getOnSoundEffect);
            }
            );
        }
    }

    public void PlayGetOffSoundEffect() {
        if (!string.IsNullOrEmpty(getOffSoundEffect)) {
            MasterAudio.PlaySound(getOffSoundEffect);
        }
    }
}
