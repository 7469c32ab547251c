using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// Helpers on a road spline, and the base of the road adapters.
/// </summary>
public class CurvySplineAdapter : MonoBehaviour
{
    /// <summary>
    /// The point of the spline nearest to worldPosition: its control segment, its world position
    /// and its TF along the whole spline.
    /// </summary>
    public static CurvySplineSegment GetNearestPoint(CurvySpline spline, Vector3 worldPosition, out Vector3 worldNearestPoint, out float tf)
    {
        tf = spline.GetNearestPointTF(spline.transform.InverseTransformPoint(worldPosition));
        worldNearestPoint = spline.transform.TransformPoint(spline.Interpolate(tf));
        return spline.TFToSegment(tf);
    }
}
