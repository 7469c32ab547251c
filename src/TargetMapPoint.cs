using UnityEngine;

/// <summary>
/// Map marker type for target points, kept distinct from ordinary map points.
/// </summary>
public class TargetMapPoint : MapPoint
{
    // Use this for initialization
    void Start()
    {

    }

}
