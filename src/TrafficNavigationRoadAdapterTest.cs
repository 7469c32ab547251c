/*
 * MonoBehaviour with inspector fields for a point, a spline and nearest-point results; Start does
 * nothing.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public class TrafficNavigationRoadAdapterTest : MonoBehaviour
{
	public Transform targetPoint;
	public CurvySpline path;

	public float nearstTf;
	public CurvySplineSegment segmentPoint;

	public int segmentCount = 8;
	public Vector3 nearstPoint = Vector3.zero;

	private void Start()
	{
	}
}
