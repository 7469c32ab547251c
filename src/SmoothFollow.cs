using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's follow camera. It keeps named presets (followDatas) and follows target with the
/// current one, nowFollowData: distance * distanceScale behind the followed point (the target's
/// position plus positionOffset in the target's space), turned like the target plus angleOffset.
/// Each frame it eases the distance, each rotation axis and, with usePositionDamping, each axis of the
/// followed point toward their goals by their damping rates. A preset may also turn (useLineRotate)
/// or drift (useLineMove) the camera at a steady speed, keep it in front of walls on cullLayer
/// (isDetectWall) and let it shake (useShake).
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public List<SmoothFollowData> followDatas = new List<SmoothFollowData>();
    public SmoothFollowData nowFollowData { get; private set; }

    private Vector3 nowPoint;
    private Vector3 nowAngle;
    private float nowDistance;
    private Vector3 lineAngle;
    private Vector3 lineMove;
    private float shakeTime, shakeDuration, shakeStrength;
    private int shakeVibrato, shakeStep;
    private Vector3 shakeOffset;
    private string fadeCameraName;

    void Awake()
    {
        nowFollowData = followDatas.Count > 0 ? followDatas[0] : new SmoothFollowData();
    }

    void LateUpdate()
    {
        UpdateCamera(false);
    }

    /// <summary>
    /// Switches to the preset of that name; immediate places the camera at once instead of easing it
    /// there. An unknown name keeps the camera as it is.
    /// </summary>
    public void ChangeCameraByName(string cameraName, bool immediate = false)
    {
        SmoothFollowData data = followDatas.Find(d => d.name == cameraName);
        if (data == null)
        {
            Debug.LogWarning("SmoothFollow has no camera named " + cameraName);
            return;
        }
        nowFollowData = data;
        lineAngle = Vector3.zero;
        lineMove = Vector3.zero;
        if (immediate)
            UpdateCamera(true);
    }

    /// <summary>
    /// Switches while the screen is black: FadeEffect fades over fadeTime, holds holdTime and clears.
    /// </summary>
    public void ChangeCameraByNameWithFade(string cameraName, float fadeTime, float holdTime)
    {
        fadeCameraName = cameraName;
        FadeEffect.DoFade(fadeTime, gameObject, "ChangeToFadeCamera", holdTime);
    }

    void ChangeToFadeCamera()
    {
        ChangeCameraByName(fadeCameraName, true);
    }

    /// <summary>
    /// Puts data in place of the preset of its name, or adds it, so that switching to that name uses
    /// it; the current preset of that name is replaced at once.
    /// </summary>
    public void OverrideCamera(SmoothFollowData data)
    {
        int index = followDatas.FindIndex(d => d.name == data.name);
        if (index >= 0)
            followDatas[index] = data;
        else
            followDatas.Add(data);
        if (nowFollowData.name == data.name)
            nowFollowData = data;
    }

    /// <summary>
    /// Jolts the camera vibrato times (at most once a frame) over duration, by up to strength, dying
    /// away; only a preset with useShake shakes.
    /// </summary>
    public void ShakeCamera(float duration, float strength, int vibrato)
    {
        if (!nowFollowData.useShake)
            return;
        shakeTime = shakeDuration = duration;
        shakeStrength = strength;
        shakeVibrato = vibrato;
        shakeStep = -1;
    }

    /// <summary>
    /// Moves the camera one frame toward the preset's pose, or, immediate, onto it.
    /// </summary>
    public void UpdateCamera(bool immediate)
    {
        if (target == null)
            return;
        SmoothFollowData data = nowFollowData;
        if (!immediate && data.useLineRotate)
            lineAngle += data.rotateSpeed * Time.deltaTime;
        if (!immediate && data.useLineMove)
            lineMove += data.lineMoveSpeed * Time.deltaTime;
        Vector3 point = target.position + target.rotation * data.positionOffset;
        Vector3 angle = target.eulerAngles + data.angleOffset + lineAngle;
        float distance = data.distance * data.distanceScale;
        if (immediate)
        {
            nowPoint = point;
            nowAngle = angle;
            nowDistance = distance;
        }
        else
        {
            nowPoint = data.usePositionDamping ? Ease(nowPoint, point, data.positionDamping, false) : point;
            nowAngle = Ease(nowAngle, angle, data.rotationVec3Damping * data.singleRotationDamping, true);
            nowDistance = Mathf.Lerp(nowDistance, distance, data.distanceDamping * Time.deltaTime);
        }
        Quaternion rotation = Quaternion.Euler(nowAngle);
        Vector3 position = nowPoint + rotation * (lineMove - Vector3.forward * nowDistance);
        RaycastHit hit;
        if (data.isDetectWall && Physics.Linecast(nowPoint, position, out hit, data.cullLayer))
            position = hit.point;
        if (!immediate && shakeTime > 0f)
        {
            shakeTime -= Time.deltaTime;
            int step = (int)((1f - shakeTime / shakeDuration) * shakeVibrato);
            if (step != shakeStep)
            {
                shakeStep = step;
                shakeOffset = Random.insideUnitSphere * shakeStrength * Mathf.Max(shakeTime, 0f) / shakeDuration;
            }
            position += shakeOffset;
        }
        transform.position = position;
        transform.rotation = rotation;
    }

    static Vector3 Ease(Vector3 from, Vector3 to, Vector3 rate, bool angles)
    {
        Vector3 t = rate * Time.deltaTime;
        if (angles)
            return new Vector3(Mathf.LerpAngle(from.x, to.x, t.x), Mathf.LerpAngle(from.y, to.y, t.y), Mathf.LerpAngle(from.z, to.z, t.z));
        return new Vector3(Mathf.Lerp(from.x, to.x, t.x), Mathf.Lerp(from.y, to.y, t.y), Mathf.Lerp(from.z, to.z, t.z));
    }
}
