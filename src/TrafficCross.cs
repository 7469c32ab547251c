using System;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;

/// <summary>
/// One street leaving a cross: the neighbouring cross it leads to and its roads (Curvy splines, one
/// a lane), those that start here and run to that cross and those that come from it and end here.
/// </summary>
[Serializable]
public class TrafficCrossDirection
{
	public TrafficCross cross;
	//路段的开始点(In)连接本Cross
	public List<CurvySpline> inConnectRoads = new List<CurvySpline>();
	//路段的结束点(Out)连接本Cross
	public List<CurvySpline> outConnectRoads = new List<CurvySpline>();
}

/// <summary>
/// A junction of roads. Each direction is a street to a neighbouring cross (a dead end has one
/// direction); a road starts at one cross and ends at the next, and the lane beside it on the same
/// street runs the other way.
/// </summary>
public class TrafficCross : MonoBehaviour
{
	public int crossIndex;
	public List<TrafficCrossDirection> directions = new List<TrafficCrossDirection>();

	//路段从本Cross出发
	public bool IsPointInConnect(CurvySpline road)
	{
		return directions.Exists(direction => direction.inConnectRoads.Contains(road));
	}

	//路段到达本Cross
	public bool IsPointOutConnect(CurvySpline road)
	{
		return directions.Exists(direction => direction.outConnectRoads.Contains(road));
	}

	/// <summary>
	/// The first lane of the same street running the other way, or null on a one-way street.
	/// </summary>
	public CurvySpline GetInverseConnectedRoad(CurvySpline road)
	{
		TrafficCrossDirection direction = GetDirection(road);
		if (direction == null)
		{
			return null;
		}

		List<CurvySpline> inverseRoads = direction.inConnectRoads.Contains(road) ? direction.outConnectRoads : direction.inConnectRoads;
		return inverseRoads.Count > 0 ? inverseRoads[0] : null;
	}

	//路段是否连接本Cross与nextCross
	public bool ConnectedCross(TrafficCross nextCross, CurvySpline road)
	{
		TrafficCrossDirection direction = GetDirection(road);
		return direction != null && direction.cross == nextCross;
	}

	//路段另一端的Cross
	public TrafficCross ConnectedCross(CurvySpline road)
	{
		TrafficCrossDirection direction = GetDirection(road);
		return direction != null ? direction.cross : null;
	}

	public bool ConnectedCross(TrafficCross cross)
	{
		return GetDirection(cross) != null;
	}

	/// <summary>
	/// True when both roads are lanes of one street at this cross (or the same road).
	/// </summary>
	public bool ConnectedCross(CurvySpline road1, CurvySpline road2)
	{
		TrafficCrossDirection direction = GetDirection(road1);
		return direction != null && direction == GetDirection(road2);
	}

	/// <summary>
	/// A street with lanes both ways joins the two crosses, so a point on it could be reached from
	/// either.
	/// </summary>
	public bool AmbiguousConnectedCross(TrafficCross cross)
	{
		TrafficCrossDirection direction = GetDirection(cross);
		return direction != null && direction.inConnectRoads.Count > 0 && direction.outConnectRoads.Count > 0;
	}

	//从本Cross驶向cross的路段
	public List<CurvySpline> ConnectedRoads(TrafficCross cross)
	{
		List<CurvySpline> roads = new List<CurvySpline>();
		ConnectedRoads(cross, ref roads);
		return roads;
	}

	/// <summary>
	/// Adds the roads running from this cross to the other one, or with forward false those coming
	/// from it.
	/// </summary>
	public void ConnectedRoads(TrafficCross cross, ref List<CurvySpline> roads, bool forward = true)
	{
		TrafficCrossDirection direction = GetDirection(cross);
		if (direction != null)
		{
			roads.AddRange(forward ? direction.inConnectRoads : direction.outConnectRoads);
		}
	}

	TrafficCrossDirection GetDirection(TrafficCross cross)
	{
		return directions.Find(direction => direction.cross == cross);
	}

	TrafficCrossDirection GetDirection(CurvySpline road)
	{
		return directions.Find(direction => direction.inConnectRoads.Contains(road) || direction.outConnectRoads.Contains(road));
	}
}
