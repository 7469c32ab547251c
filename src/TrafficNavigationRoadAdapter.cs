/*
 * Empty subclass of Curvy's CurvySplineAdapter that adds no members.
 */
using FluffyUnderware.Curvy;
using UnityEngine;

public class TrafficNavigationRoadAdapter : CurvySplineAdapter
{
}
