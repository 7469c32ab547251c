// Stand-in for Curvy's spline (FluffyUnderware.Curvy). A spline is its control points, the child
// CurvySplineSegment objects in sibling order, joined by straight lines. Positions, tangents and orientations
// are in the spline's local space (the callers turn them into world space, MotorDriverAnimator.cs:453-464).
// TF runs 0..1 over the whole length in proportion to distance. All is computed from the control points'
// current positions at each call, so Refresh and SetDirtyAll have nothing left to do.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
    public enum CurvyInterpolation { Linear }

    public class CurvySpline : MonoBehaviour
    {
        public CurvyInterpolation Interpolation { get; set; }

        public List<CurvySplineSegment> ControlPoints
        {
            get
            {
                List<CurvySplineSegment> points = new List<CurvySplineSegment>();
                foreach (Transform child in transform)
                {
                    CurvySplineSegment point = child.GetComponent<CurvySplineSegment>();
                    if (point != null) points.Add(point);
                }
                return points;
            }
        }

        // Every point of a straight-line spline is on the curve, so the first and last are visible.
        public CurvySplineSegment FirstVisibleControlPoint { get { List<CurvySplineSegment> p = ControlPoints; return p.Count > 0 ? p[0] : null; } }
        public CurvySplineSegment LastVisibleControlPoint { get { List<CurvySplineSegment> p = ControlPoints; return p.Count > 0 ? p[p.Count - 1] : null; } }

        public float Length { get { return LengthOf(Points()); } }

        public void Refresh() { }
        public void SetDirtyAll() { }

        public float DistanceToTF(float distance)
        {
            float length = Length;
            return length > 0f ? Mathf.Clamp01(distance / length) : 0f;
        }

        public Vector3 Interpolate(float tf)
        {
            Vector3[] p = Points();
            if (p.Length < 2) return p.Length == 1 ? p[0] : Vector3.zero;
            float f;
            int i = Locate(p, tf, out f);
            return Vector3.Lerp(p[i], p[i + 1], f);
        }

        // The direction of the line that holds tf; at a control point, the line that ends there.
        public Vector3 GetTangent(float tf)
        {
            Vector3[] p = Points();
            if (p.Length < 2) return Vector3.zero;
            float f;
            int i = Locate(p, tf, out f);
            return (p[i + 1] - p[i]).normalized;
        }

        public Quaternion GetOrientationFast(float tf)
        {
            Vector3 tangent = GetTangent(tf);
            return tangent == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(tangent);
        }

        // The TF of the point of the spline nearest to a point given in the spline's local space.
        public float GetNearestPointTF(Vector3 localPosition)
        {
            Vector3[] p = Points();
            float length = LengthOf(p), walked = 0f, best = float.MaxValue, bestDistance = 0f;
            for (int i = 0; i + 1 < p.Length; i++)
            {
                float segment = Vector3.Distance(p[i], p[i + 1]);
                float along = segment > 0f ? Mathf.Clamp(Vector3.Dot(localPosition - p[i], p[i + 1] - p[i]) / segment, 0f, segment) : 0f;
                float gap = Vector3.Distance(localPosition, Vector3.MoveTowards(p[i], p[i + 1], along));
                if (gap < best) { best = gap; bestDistance = walked + along; }
                walked += segment;
            }
            return length > 0f ? bestDistance / length : 0f;
        }

        // The control point that starts the line holding tf.
        public CurvySplineSegment TFToSegment(float tf)
        {
            List<CurvySplineSegment> points = ControlPoints;
            if (points.Count < 2) return points.Count == 1 ? points[0] : null;
            float f;
            return points[Locate(Points(), tf, out f)];
        }

        Vector3[] Points()
        {
            List<CurvySplineSegment> points = ControlPoints;
            Vector3[] p = new Vector3[points.Count];
            for (int i = 0; i < p.Length; i++) p[i] = points[i].transform.localPosition;
            return p;
        }

        static float LengthOf(Vector3[] p)
        {
            float length = 0f;
            for (int i = 0; i + 1 < p.Length; i++) length += Vector3.Distance(p[i], p[i + 1]);
            return length;
        }

        // The index of the line (from point i to i + 1) that holds tf, and the fraction f along it.
        // Lines of zero length are passed over.
        static int Locate(Vector3[] p, float tf, out float f)
        {
            float distance = Mathf.Clamp01(tf) * LengthOf(p);
            for (int i = 0; i + 1 < p.Length; i++)
            {
                float segment = Vector3.Distance(p[i], p[i + 1]);
                if (segment > 0f && distance <= segment) { f = distance / segment; return i; }
                distance -= segment;
            }
            f = 1f;
            return p.Length - 2;
        }
    }
}
