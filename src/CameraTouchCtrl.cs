/*
 * Orbits the object by touch. Each frame it reads the TX and TY axes from CnInputManager into a
 * target angle, clamps pitch to verticalLimit, and adds auto-rotation to yaw while horizontal
 * input is near zero. The shown rotation (nowAngle) then eases toward that target. Start scales
 * speed by reference size over screen size, so a drag sweeps a similar angle at any resolution. A
 * ResetCamera notification puts both the target and the shown angle back to the angle captured in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using CnControls;

public class CameraTouchCtrl : MonoBehaviour
{
    public CanvasScaler touchAreaRootCanvasScaler;
    private Vector3 nowAngle;
    private Vector3 oldAngle;
    public float speed = 0.5f;
    public Vector3 angle = Vector3.zero;
    public Vector2 verticalLimit = new Vector2(5, 80);


    //水平绝对值限位
    public Vector2 horizontalAngleLimit = new Vector2(0, 360);
    //自动旋转速度
    public float autoRotationSpeed = 3;
    public float xInput;
    float scale = 0;
    void Start()
    {
        oldAngle = angle;
        nowAngle = angle;
        NotificationCenter.DefaultCenter.AddObserver(this, "ResetCamera");
        // Defaults to 1280 when there is no scale-with-screen-size scaler. In that case match stays
        // 0, so screen width is used.
        float referenceSize = 1280;
        float match = 0f;
        if (touchAreaRootCanvasScaler != null && touchAreaRootCanvasScaler.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize)
        {
            match = touchAreaRootCanvasScaler.matchWidthOrHeight;
            referenceSize = Mathf.Lerp(touchAreaRootCanvasScaler.referenceResolution.x, touchAreaRootCanvasScaler.referenceResolution.y, match);
        }
        
        float screenSize = Mathf.Lerp(Screen.width, Screen.height, match);
        // Example: a reference of 1280, a screen width of 2560 and a match of 0 give a speed of
        // 0.5 × 1280 / 2560 = 0.25.
        speed = referenceSize / screenSize * speed;
    }


    void ResetCamera(NotificationCenter.Notification note)
    {
        nowAngle.y-=(int)(nowAngle.y/360)*360;
        angle = oldAngle;
        nowAngle = angle;
    }

    void Update()
    {
        xInput = CnControls.CnInputManager.GetAxis("TX");
        angle.y += xInput * speed * Time.deltaTime;
        angle.x -= CnControls.CnInputManager.GetAxis("TY") * speed * Time.deltaTime;
        angle.x = Mathf.Clamp(angle.x, verticalLimit.x, verticalLimit.y);

        if (Mathf.Abs(xInput) <= 0.1f)
        {
            angle.y += autoRotationSpeed * Time.deltaTime;
        }
        // A range of 360 degrees or more leaves yaw free. A narrower range makes auto-rotation
        // bounce: its sign flips once yaw passes the bound it moves toward, and the clamp pulls
        // yaw back inside.
        if (horizontalAngleLimit.y - horizontalAngleLimit.x < 360)
        {
            if (autoRotationSpeed < 0)
            {
                if (angle.y < horizontalAngleLimit.x)
                {
                    autoRotationSpeed *= -1;
                }
            }
            else
            {
                if (angle.y > horizontalAngleLimit.y)
                {
                    autoRotationSpeed *= -1;
                }
            }
            angle.y = Mathf.Clamp(angle.y, horizontalAngleLimit.x, horizontalAngleLimit.y);
        } 
        // The factor is 5 × deltaTime, so the view trails the target instead of snapping to it.
        nowAngle = Vector3.Lerp(nowAngle, angle, 5 * Time.deltaTime);
        transform.eulerAngles = nowAngle;
    }
}
