/// <summary>
/// The motion kind stored with a camera preset (SmoothFollowData.motionType); no kind is named yet.
/// </summary>
public enum CameraMotionType
{
}
