/*
 * Tilts a hand model forward while vertical input is held and back when the input is released. The
 * rotations are relative, so every forward tilt of -rotateAngle on x must be matched by one return
 * of +rotateAngle; isHand keeps the two calls paired. With the defaults, the hand turns -15
 * degrees over 0.5 s and back over 0.2 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MotorHandControl : MonoBehaviour {
    public float verticalNum;
    public bool isHand;
    public float rotateAngle=15;
    public float rotateTime=0.5f;
    public float reverdRotateTime = 0.2f;
    public bool isrightHand = true;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        verticalNum = CrossPlatformInputManager.GetAxis("Vertical");
        if (isrightHand)
        {
            if (verticalNum > 0.01f && !isHand)
            {
                handRotateAnimation();
                isHand = true;
            }
            else if (verticalNum < 0.01 && isHand)
            {
                reverdhandRotate();
                isHand = false;
            }
        }
        else
        {
            // The left hand reacts to negative input instead. It returns only when the axis comes
            // back into the range from -0.01 to 0.
            if (verticalNum < -0.01f && !isHand)
            {
                handRotateAnimation();
                isHand = true;
            }
            else if (verticalNum > -0.01f && verticalNum <= 0f && isHand)
            {
                reverdhandRotate();
                isHand = false;
            }
        }
    }
    public void handRotateAnimation()
    {
        // Blendable tweens add up, so a return that starts before the forward tilt ends still
        // lands at the start angle.
        Vector3 ea = Vector3.zero;
        ea.x -= rotateAngle;
        transform.DOBlendableLocalRotateBy(ea, rotateTime);
    }
    public void reverdhandRotate()
    {
        Vector3 ea = Vector3.zero;
        ea.x += rotateAngle;
        transform.DOBlendableLocalRotateBy(ea, reverdRotateTime);
    }
}
