// Stand-in for Curvy's control point (FluffyUnderware.Curvy.CurvySplineSegment): a child object of its
// CurvySpline; the segment it starts is the straight line to the next control point.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public class CurvySplineSegment : MonoBehaviour
    {
        public CurvySpline Spline { get { return transform.parent != null ? transform.parent.GetComponent<CurvySpline>() : null; } }

        public int ControlPointIndex { get { return Spline.ControlPoints.IndexOf(this); } }

        // A straight segment has one direction, so localF changes nothing. The last control point, which
        // starts no segment, answers with the segment that ends at it. In the spline's local space.
        public Vector3 GetTangent(float localF)
        {
            List<CurvySplineSegment> points = Spline.ControlPoints;
            int i = Mathf.Min(points.IndexOf(this), points.Count - 2);
            if (i < 0) return Vector3.zero;
            return (points[i + 1].transform.localPosition - points[i].transform.localPosition).normalized;
        }
    }
}
