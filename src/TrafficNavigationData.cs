/*
 * Keeps the data for navigation between two tracked transforms over a road network of Curvy
 * splines joined at TrafficCross objects. Each TrafficNavigationPoint caches its nearest cross,
 * road, control point and projected tf. FreshInfo snapshots these values so that callers can
 * detect a change before they recompute. TrafficNavigationPath pairs a source point and a target
 * point with a TrafficWorldPath, has that path rebuild its point list, and then draws or trims the
 * world and minimap marker items from that list. TrafficWorldPath extends the ordered cross list
 * of TrafficCrossPath: it prunes crosses near both ends, gathers control points for the start,
 * middle and end legs, and joins them into worldPathPoints.
 */
using System;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tracked end of a navigation path. Apart from FreshInverRoadInfo, nothing in this class sets
/// the nearst* fields, so they must be filled in from outside before the cross, road and index
/// members are used.
/// </summary>
[Serializable]
public class TrafficNavigationPoint
{
	//检测位置
	public Transform point;
	/// <summary>
	/// Transform position at the last FreshInfo call. CheckPositionChange measures movement from
	/// here against moveOffset.
	/// </summary>
	public Vector3 prePosition;

	public TrafficNavigationSpecialRoads specialRoad;
	public TrafficNavigationSpecialArea specialArea;

	public TrafficCross nearstCross;
	/// <summary>
	/// Snapshot taken by FreshInfo, which CheckNavigationCrossChange compares against nearstCross.
	/// FreshInverRoadInfo leaves it alone.
	/// </summary>
	public TrafficCross oldNearstCross;
	public CurvySpline nearstRoad;
	/// <summary>
	/// Snapshot taken by FreshInfo. FreshInverRoadInfo also moves it to the new spline when it
	/// still equalled nearstRoad.
	/// </summary>
	public CurvySpline oldNearstRoad;
	/// <summary>
	/// Segment whose ControlPointIndex drives pointIndexBackward, and through it pointIndexForward.
	/// Both throw while this is null.
	/// </summary>
	public CurvySplineSegment nearstControlPoint;
	/// <summary>
	/// Projection of the point onto nearstRoad. CaculatePath uses it as the first or last route
	/// point whenever the route is not a direct link.
	/// </summary>
	public Vector3 nearstWorldPosition;
	//投影Tf
	public float tf;
	//易中心点最短投影距离
	public List<TrafficCross> nearRangeCrossList = new List<TrafficCross>();
	//路径坐标移动偏移阈值
	public float moveOffset = 1f;

	public TrafficNavigationPoint(Transform pointTransform)
    {
		this.point = pointTransform;
	}

	public Vector3 PointPosition
    {
		get { return this.point.position; }
	}

	/// <summary>
	/// A set specialArea replaces the transform with its navigationPoint. CaculatePath uses this
	/// position for the too-close test and for the direct-link endpoints.
	/// </summary>
	public Vector3 navigationPosition
	{
		get
		{
			if (specialArea != null)
			{
				return specialArea.navigationPoint.position;
			}
			else
				return PointPosition;
		}
	}

	//上游方向预测点
	public int pointIndexForward { get { return pointIndexBackward + 1; } }

	//下游方向预测点
	public int pointIndexBackward { get { return nearstControlPoint.ControlPointIndex; } }

	/// <summary>
	/// A null nearstCross counts as a change, so an unprojected point keeps requesting
	/// recomputation. Otherwise this is true only when the cross differs from the FreshInfo
	/// snapshot.
	/// </summary>
	public bool CheckNavigationCrossChange()
    {
		return nearstCross == null || nearstCross != oldNearstCross;
	}

	/// <summary>
	/// Same rule as the cross check: a null road, or a road that differs from the FreshInfo
	/// snapshot, means a change.
	/// </summary>
	public bool CheckNavigationRoadChange()
	{
		return nearstRoad == null || nearstRoad != oldNearstRoad;
	}

	/// <summary>
	/// With a null transform this returns false. Without nearstRoad or nearstControlPoint it
	/// returns true. Otherwise it is true only when the transform moved more than moveOffset since
	/// FreshInfo. Example: with moveOffset 1 and prePosition at the origin, (0,0,0.8) gives false
	/// and (0,0,1.5) gives true.
	/// </summary>
	public bool CheckPositionChange()
    {
		bool result = true;

		if (this.point == null)
        {
			result = false;
		}

		if (result && nearstRoad != null)
		{
			if (nearstControlPoint != null)
			{
				if (Vector3.Distance(prePosition,point.position) <= moveOffset)
				{
					result = false;
				}
			}			
		}

		return result;
    }

	/// <summary>
	/// This and the following four members forward to nearstCross with nearstRoad, so both must be
	/// set first.
	/// </summary>
	public bool IsPointInConnect()
    {
		return nearstCross.IsPointInConnect(nearstRoad);
	}

	public bool IsPointOutConnect()
	{
		return nearstCross.IsPointOutConnect(nearstRoad);
	}

	public CurvySpline GetInverseConnectedRoad()
    {
		return nearstCross.GetInverseConnectedRoad(nearstRoad);
	}

	public bool ConnectedCross(TrafficCross nextCross)
    {
		return nearstCross.ConnectedCross(nextCross, nearstRoad);
	}

	public TrafficCross ConnectedCross()
    {
		return nearstCross.ConnectedCross(nearstRoad);
	}

	/// <summary>
	/// Takes the snapshot that the three Check methods compare against. Calling it after a
	/// recompute means the next check reports only later changes. It reads point.position, so the
	/// transform must exist.
	/// </summary>
	public void FreshInfo()
    {
		oldNearstCross = nearstCross;
		oldNearstRoad = nearstRoad;
		prePosition = point.position;
	}

	/// <summary>
	/// Moves this point's projection onto the spline of the given segment. The segment, road, world
	/// position and tf are replaced together, so pointIndex* and tf keep describing the same road.
	/// </summary>
	public void FreshInverRoadInfo(CurvySplineSegment nearstPoint, Vector3 worldNearstPoint, float targetTf)
    {
		nearstControlPoint = nearstPoint;
		// If no road change was pending, the snapshot follows the new road as well, so this
		// re-projection alone does not make CheckNavigationRoadChange true. A change that was
		// already pending stays pending.
		if (oldNearstRoad == nearstRoad)
        {
			oldNearstRoad = nearstPoint.Spline;
		}

		nearstRoad = nearstPoint.Spline;
		nearstWorldPosition = worldNearstPoint;
		tf = targetTf;
	}
}

/// <summary>
/// Settings for scene-space markers plus the pools of spawned straight and dot items.
/// FreshPathNavigation_World fills and trims these pools by ref.
/// </summary>
[Serializable]
public class TrafficWorldNavigationItems
{
	public Transform itemParent;
	public GameObject straightItemPrefab;
	public GameObject dotItemPrefab;
	public float itemUnit = 10;
	public List<GameObject> straightItems = new List<GameObject>();
	public List<GameObject> dotItems = new List<GameObject>();

	public TrafficWorldNavigationItems()
	{
	}

	/// <summary>
	/// Copies only the settings. The item lists start empty, so each copy keeps its own spawned
	/// objects.
	/// </summary>
	public TrafficWorldNavigationItems(TrafficWorldNavigationItems prefab)
    {
		this.itemUnit = prefab.itemUnit;
		this.itemParent = prefab.itemParent;
		this.straightItemPrefab = prefab.straightItemPrefab;
		this.dotItemPrefab = prefab.dotItemPrefab;
	}
}

/// <summary>
/// Settings for minimap markers plus the pools of straight and dot images. FreshPathNavigation_Map
/// fills and trims these pools.
/// </summary>
[Serializable]
public class TrafficMapNavigationItems
{
	public MiniMap map;
	/// <summary>
	/// map.scale as it was at the last map draw. It starts at 0, so the first MapScaleChange
	/// against a non-zero scale returns true.
	/// </summary>
	private float old_mapScale;

	public Image straightItemPrefab;
	public Image dotItemPrefab;
	public float itemUnit = 10;

	public bool useMapScale = true;

	public List<Image> straightItems = new List<Image>();
	public List<Image> dotItems = new List<Image>();

	public TrafficMapNavigationItems()
	{
	}

	public TrafficMapNavigationItems(TrafficMapNavigationItems prefab)
	{
		this.itemUnit = prefab.itemUnit;
		this.map = prefab.map;
		this.useMapScale = prefab.useMapScale;
		this.straightItemPrefab = prefab.straightItemPrefab;
		this.dotItemPrefab = prefab.dotItemPrefab;
	}

	/// <summary>
	/// Without a map this is always false.
	/// </summary>
	public bool MapScaleChange()
    {
		bool result = false;
		if (map != null)
        {
			if (map.scale != old_mapScale)
			{
				result = true;
			}
		}

		return result;
    }

	public void FreshMapScale()
    {
		if (map != null)
        {
			old_mapScale = map.scale;
		}
    }
}

[Serializable]
public class TrafficNavigationPath
{
	//游戏对象跟踪点
	public TrafficNavigationPoint sourcePoint;
	public TrafficNavigationPoint targetPoint;

	/// <summary>
	/// Read by CaculatePath. When set, legs may run against the road's point order; otherwise they
	/// detour through the road returned by GetInverseConnectedRoad.
	/// </summary>
	[HideInInspector]
	public bool supportInverse = false;
	//采用道路方向进行Cross方向的组合（现已不使用）
	public bool useForwardDirection = false;
	//删除操蛋一样的偏点
	public bool cullInversePointFlag = true;

	//2个point所处路段重叠导致的法线导航不清晰
	//AI导航路线生成部分
	public TrafficWorldPath crossPath = new TrafficWorldPath();
	//匹配预测路段的点个数
	public int matchPathCount = 5;
	//匹配预测的路段
	public List<TrafficWorldPath> matchPaths = new List<TrafficWorldPath>();

	//默认的导航方式
	public NavigationOption navigationOption;
	//World Navigation Items
	public TrafficWorldNavigationItems worldNavigation;
	//Map Navigation Items
	public TrafficMapNavigationItems mapNavigation;

	/// <summary>
	/// Only the two points are created here. worldNavigation and mapNavigation are left unset, and
	/// the Fresh and Clear methods read their fields.
	/// </summary>
	public TrafficNavigationPath(Transform sourceTransform, Transform targetTransform)
    {
		this.sourcePoint = new TrafficNavigationPoint(sourceTransform);
		this.targetPoint = new TrafficNavigationPoint(targetTransform);
	}

	/// <summary>
	/// True when either end reports a cross change, so one moving end is enough to trigger a new
	/// cross path.
	/// </summary>
	public bool CheckNavigationCrossChange()
    {
		return sourcePoint.CheckNavigationCrossChange() || targetPoint.CheckNavigationCrossChange();
	}

	public bool CheckNavigationRoadChange()
	{
		return sourcePoint.CheckNavigationRoadChange() || targetPoint.CheckNavigationRoadChange();
	}

	//检测point的投影Cross是否与道路Cross不匹配
	public bool CheckPointCrossError()
    {
		// Example: a stored path A→B→C is an error when the source's nearest cross is B or the
		// target's is not C.
		bool result = false;

		//路径Cross为Empty时，认为没有错误
		if (crossPath.path.Count > 0)
        {
			if (sourcePoint.nearstCross != crossPath.path[0] || targetPoint.nearstCross != crossPath.path[crossPath.path.Count - 1])
			{
				result = true;
			}
		}

		return result;
    }

	/// <summary>
	/// The cross path is stored before the empty check, so an empty or null path still replaces the
	/// current one; null is stored as an empty path.
	/// </summary>
	public void CaculatePath(TrafficWorldPath targetCrossPath, bool caculateRoad = false)
    {
		this.crossPath = targetCrossPath ?? new TrafficWorldPath();

		if (targetCrossPath == null || targetCrossPath.path.Count == 0)
        {
			Debug.LogError("Empty Cross Path");
			return;
		}

		// With caculateRoad the stored crosses are turned into road legs and points before
		// drawing. Without it, only the markers are redrawn from the given path's existing
		// worldPathPoints.
		if (caculateRoad)
        {
			CaculatePath(true);
        }
		else
			FreshPathNavigation();
    }

	//导航路线构建
	public void CaculatePath(bool roadPathChanged = false)
    {
		// Rebuilds worldPathPoints of the current crossPath and then redraws. Passing true also
		// re-prunes the crosses and rebuilds the middle leg.
		crossPath.CaculatePath(this, roadPathChanged);
		FreshPathNavigation();
	}

	//绘制导航的内容

	//刷新导航路线信息
	//导航路线的绘制
	public void FreshPathNavigation()
    {
		// World markers are handled first and map markers second. Each side decides on its own
		// whether to draw or clear.
		FreshPathNavigation_World();
		FreshPathNavigation_Map();
    }

	//导航路线的绘制
	public void FreshPathNavigation_World()
    {
		//World Navigation
		if ((navigationOption & NavigationOption.World) != 0 && worldNavigation.itemParent != null && worldNavigation.straightItemPrefab != null)
		{
			// This draw runs only when the World flag is set and both a parent and a straight
			// prefab exist; otherwise the else branch clamps both pools to length 0. Without a dot
			// prefab, only the dot pool is clamped.
			TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, worldNavigation.itemParent, ref worldNavigation.straightItems, worldNavigation.straightItemPrefab, worldNavigation.itemUnit, true);
			if (worldNavigation.dotItemPrefab != null)
			{
				TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, worldNavigation.itemParent, ref worldNavigation.dotItems, worldNavigation.dotItemPrefab, worldNavigation.itemUnit, false);
			}
			else
				TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.dotItems, false);
		}
		else
		{
			TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.straightItems, true);
			TrafficNavigation.ClampNavigationPathWorldItems(0, ref worldNavigation.dotItems, false);
		}
	}

	public void FreshPathNavigation_Map()
    {
		//Map NavigationItem
		if ((navigationOption & NavigationOption.Map) != 0 && mapNavigation.map != null && mapNavigation.straightItemPrefab != null)
		{
			// The scale is recorded before drawing, so MapScaleChange stays false until the map
			// scale changes again.
			mapNavigation.FreshMapScale();
			TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, mapNavigation.map, mapNavigation.useMapScale, ref mapNavigation.straightItems, mapNavigation.straightItemPrefab.gameObject, mapNavigation.itemUnit, true);
			if (mapNavigation.dotItemPrefab != null)
			{
				TrafficNavigation.DrawNavigationPathItems(crossPath.worldPathPoints, mapNavigation.map, mapNavigation.useMapScale, ref mapNavigation.dotItems, mapNavigation.dotItemPrefab.gameObject, mapNavigation.itemUnit, false);
			}
			else
				TrafficNavigation.ClampNavigationPathItems(0, ref mapNavigation.dotItems, false);
		}
		else
		{
			TrafficNavigation.ClampNavigationPathItems(0, ref mapNavigation.straightItems, true);
			TrafficNavigation.ClampNavigationPathItems(0, ref mapNavigation.dotItems, false);
		}
	}

	//删除多余的导航路线
	public void ClearNavigationPath()
    {
		// Unlike the trims in the Fresh methods, these clamps pass an extra true. They cover both
		// world and map pools whatever navigationOption holds.
		int length = 0;
		TrafficNavigation.ClampNavigationPathWorldItems(length, ref worldNavigation.straightItems, true, true);
		TrafficNavigation.ClampNavigationPathWorldItems(length, ref worldNavigation.dotItems, false, true);

		TrafficNavigation.ClampNavigationPathItems(length, ref mapNavigation.straightItems, true, true);
		TrafficNavigation.ClampNavigationPathItems(length, ref mapNavigation.dotItems, false, true);
	}

	public bool IsNullPoint()
    {
		return sourcePoint.point == null || targetPoint.point == null;
	}
}

[Serializable]
public class TrafficCrossPath
{
	//AI导航路线生成部分
	public List<TrafficCross> path = new List<TrafficCross>();
	//提示信息，原来为了做导航提示，后来没有使用(废弃)
	[SerializeField]
	private float crossPathLength = -1;

	/// <summary>
	/// -1 marks the cached length as not computed. GetCrossPathLength treats any value &lt;= 0 as
	/// stale.
	/// </summary>
	public TrafficCrossPath()
    {
		this.crossPathLength = -1;
	}

	/// <summary>
	/// The caller's list is stored itself, not a copy, and its length is computed at once.
	/// </summary>
	public TrafficCrossPath(List<TrafficCross> list)
    {
		this.crossPathLength = -1;
		this.path = list;
		GetCrossPathLength();
	}

	public TrafficCrossPath(TrafficCrossPath crossTargetPath)
    {
		ResetToPresetPath(crossTargetPath);
	}

	public TrafficCross startCross
    {
		get
        {
			return path.Count > 0 ? path[0] : null;
        }
    }

	public TrafficCross endCross
    {
		get
        {
			return path.Count > 0 ? path[path.Count - 1] : null;
        }
    }

	/// <summary>
	/// The value is recomputed only when forced or when the cache is &lt;= 0, so a path of length 0
	/// is recomputed on every call.
	/// </summary>
	public float GetCrossPathLength(bool forceCaculate = false)
	{
		if (forceCaculate || crossPathLength <= 0)
		{
			crossPathLength = TrafficNavigation.GetPathLenght(path);
		}

		return crossPathLength;
	}

	/// <summary>
	/// Clear runs first, so this object keeps its own list and takes copies of the crosses. On a
	/// TrafficWorldPath, Clear also empties the segment lists and the point list.
	/// </summary>
	public void ResetToPresetPath(TrafficCrossPath crossTargetPath)
    {
		Clear();
		path.AddRange(crossTargetPath.path);
		this.crossPathLength = crossTargetPath.crossPathLength;
	}

	//预计算参与计算的Cross列表是否与预期一致
	public bool CheckTrafficPath(TrafficCross sourceTraffic, TrafficCross targetTraffic)
    {
		bool result = false;

		if (path.Count >= 1 && path[0] == sourceTraffic && path[path.Count - 1] == targetTraffic)
		{
			result = true;
		}

		return result;
	}

	public virtual void Clear()
    {
		crossPathLength = -1;
		path.Clear();
    }

	/// <summary>
	/// Every crossIndex, the last included, is followed by " --&gt;". An empty path returns
	/// string.Empty.
	/// </summary>
	public string GetCrossPathString()
    {
		string result = string.Empty;

		for (int i = 0; i < path.Count; i++)
        {
			result += path[i].crossIndex + " -->";
        }

		return result;
    }
}

/// <summary>
/// Cross path plus the road geometry built from it. availableCrossList is the pruned subset of path
/// that the legs are actually routed through.
/// </summary>
[Serializable]
public class TrafficWorldPath : TrafficCrossPath
{
	//AI导航路线生成部分
	//记录可用的Cross --- 重要的路径节点
	public List<TrafficCross> availableCrossList = new List<TrafficCross>();
	//记录开始路径的路段路径
	public List<CurvySplineSegment> startSegmentPath = new List<CurvySplineSegment>();
	//记录中间路径的路段路径
	public List<CurvySplineSegment> middleSegmentPath = new List<CurvySplineSegment>();
	//存储预测结束路径的路段路径
	public List<CurvySplineSegment> endSegmentPath = new List<CurvySplineSegment>();
	//可用路径上的点
	public List<Vector3> worldPathPoints = new List<Vector3>();
	//提示信息，原来为了做导航提示，后来没有使用(废弃)
	[SerializeField]
	private float pathLength = -1;

	public TrafficWorldPath() : base()
    {
		this.pathLength = -1;
	}

	public TrafficWorldPath(List<TrafficCross> list) : base(list)
	{
		this.pathLength = -1;
	}

	/// <summary>
	/// Prefers the length along worldPathPoints and falls back to the cross length while no points
	/// exist. Only Clear resets this cache; CaculatePath does not, so pass forceCaculate after a
	/// rebuild.
	/// </summary>
	public float GetWorldPathLength(bool forceCaculate = false)
    {
		if (forceCaculate || pathLength <= 0)
		{
			if (worldPathPoints.Count > 0)
			{
				pathLength = TrafficNavigation.GetPathLenght(worldPathPoints);
			}
			else
				pathLength = GetCrossPathLength();
		}

		return pathLength;
	}

	/// <summary>
	/// Resets everything, both length caches included, through the base Clear and the lists
	/// declared here.
	/// </summary>
	public override void Clear()
    {
		base.Clear();

		availableCrossList.Clear();

		startSegmentPath.Clear();
		middleSegmentPath.Clear();
		endSegmentPath.Clear();

		worldPathPoints.Clear();
		pathLength = -1;
	}
	
	//导航路线构建
	static List<CurvySpline> tempRoads = new List<CurvySpline>();
	/// <summary>
	/// Static scratch shared by every instance. CaculatePath clears tempRoads and resets this flag
	/// for each cross pair before use.
	/// </summary>
	static bool inverseRoad = false;
	/// <summary>
	/// Needs nearstRoad, nearstCross, nearstControlPoint and tf set on both points. When
	/// roadPathChanged is false, availableCrossList from the previous call is reused as it stands.
	/// </summary>
	public void CaculatePath(TrafficNavigationPath navigation, bool roadPathChanged = false)
    {
		TrafficNavigationPoint start = navigation.sourcePoint;
		TrafficNavigationPoint target = navigation.targetPoint;

		//如果开始与结束点的坐标相等，则不进行任何Path的计算
		if (Vector3.Distance(start.navigationPosition, target.navigationPosition) < TrafficNavigation.staticDistanceThreshold)
		{
			startSegmentPath.Clear();
			endSegmentPath.Clear();
			middleSegmentPath.Clear();
			availableCrossList.Clear();

			worldPathPoints.Clear();

			return;
		}

		//Source和Target的最近的路段
		CurvySpline sourceNearestRoad = start.nearstRoad, targetNearestRoad = target.nearstRoad;

		//最近邻的路段随着切换会与道路路径cross的路口不一致，可能会是一个新的路段
		bool supportInverse = navigation.supportInverse;

		bool singlePointInConnect = start.IsPointOutConnect();//start为开始路段的In的话，则Out必定为Start;
		bool singlePointOutConnect = target.IsPointInConnect();//end为结束路段的Out的话，则In必定为End

		// A path with fewer than two crosses is never treated as ambiguous. An ambiguous first or
		// last pair forces the pruning below even when the caller passed false.
		bool firstCrossConflict = (path.Count < 2) ? false : path[0].AmbiguousConnectedCross(path[1]);
		bool lastCrossConflict = (path.Count < 2) ? false : path[path.Count - 1].AmbiguousConnectedCross(path[path.Count - 2]);

		if (firstCrossConflict || lastCrossConflict)
        {
			roadPathChanged = true;
		}

		///
		/// 1.处理路口Cross
		/// 2.处理路况的起始和结束处理(特别是结束)

		/// <summary>
		/// 重新修正路段的路口Cross
		/// </summary>
		if (roadPathChanged)
		{
			// Pruning starts from a copy of the whole cross path and drops crosses that the ends
			// can get past without them.
			availableCrossList.Clear();
			availableCrossList.AddRange(path);

			//Cross1 -- Cross2 -- Cross3 -- Cross1(loop)
			if (availableCrossList.Count > 2)
            {
				// When the first cross is connected to the last cross, and it also satisfies
				// ConnectedCross(sourceNearestRoad, targetNearestRoad), only the first and last
				// crosses are kept.
				if (availableCrossList[0].ConnectedCross(availableCrossList[availableCrossList.Count - 1]))
                {
					if (availableCrossList[0].ConnectedCross(sourceNearestRoad, targetNearestRoad))
                    {
						// i++, i-- leaves i at 1, so each pass removes the new second item until
						// two remain. Example: A,B,C,D loses B, then C, leaving A,D.
						for (int i = 1; i < availableCrossList.Count - 1; i++, i--)
						{
							availableCrossList.RemoveAt(i);
						}
					}
                }

			}

			//单点Cross的路段分布 -- 1.则Cross作用，2.Cross不起作用
			if (availableCrossList.Count == 1)
            {
				TrafficCross singleCross = availableCrossList[0];

				// A lone cross that passes ConnectedCross(sourceNearestRoad, targetNearestRoad) is
				// dropped, and the Count == 0 branch below builds the route.
				if (singleCross.ConnectedCross(sourceNearestRoad, targetNearestRoad))
				{
					availableCrossList.Remove(singleCross);
				}
			}

			/// 两点Cross的处理分析(1.先通过In/Out进行排除，2.通过权重获得最优解) 
			/// 其他距离起始点与结束点更近的Cross
			/// 1.Start不匹配，End匹配1，start不匹配，end不匹配
			/// 2.Start匹配，End匹配1，start不匹配，end不匹配
			/// 3.Start匹配，End不匹配1，start不匹配，end不匹配
			else if(availableCrossList.Count == 2 && availableCrossList[0].AmbiguousConnectedCross(availableCrossList[1]))
            {
				// middleRoad[0] needs ConnectedRoads to return at least one road for this pair.
				List<CurvySpline> middleRoad = availableCrossList[0].ConnectedRoads(availableCrossList[1]);
				// Both crosses are dropped when cross 0 passes this test and also
				// ConnectedCross(sourceNearestRoad, middleRoad[0]), or when the gap between the
				// two tf values is no longer than the rest of the source road plus the middle
				// road. Example: tf 0.2 and 0.5 on a 100 m road with a 40 m middle road gives 30
				// <= 70 + 40, so both go.
				if (availableCrossList[0].ConnectedCross(sourceNearestRoad, targetNearestRoad))
                {
					if (availableCrossList[0].ConnectedCross(sourceNearestRoad, middleRoad[0]))
                    {
						availableCrossList.Clear();
					}
					else
					{ 
						//中心路网距离比计算
						if (Mathf.Abs(start.tf - target.tf) * sourceNearestRoad.Length <= (1 - Mathf.Abs(start.tf - target.tf)) * sourceNearestRoad.Length + middleRoad[0].Length)
                        {
							availableCrossList.Clear();
                        }
					}
                }
                else
                {
					// dis1 holds distances from each end along its own road toward cross 0, and
					// dis2 toward cross 1. The side used depends on whether that cross is the
					// road's out or in connection. Example: a 100 m source road, start.tf 0.8 and
					// an out connection give st_dis1 = 20.
					float st_dis1 = 0, et_dis1 = 0, st_dis2 = 0, et_dis2 = 0;

					if(availableCrossList[0].IsPointOutConnect(sourceNearestRoad))
                    {
						st_dis1 = (1 - start.tf) * sourceNearestRoad.Length;
					}
					else
						st_dis1 = start.tf * sourceNearestRoad.Length;

					if (availableCrossList[0].IsPointInConnect(targetNearestRoad))
					{
						et_dis1 = target.tf * targetNearestRoad.Length;
					}
					else
						et_dis1 = (1 - target.tf) * targetNearestRoad.Length;

					if (availableCrossList[1].IsPointOutConnect(sourceNearestRoad))
					{
						st_dis2 = (1 - start.tf) * sourceNearestRoad.Length;
					}
					else
						st_dis2 = start.tf * sourceNearestRoad.Length;

					if (availableCrossList[1].IsPointInConnect(targetNearestRoad))
					{
						et_dis2 = target.tf * targetNearestRoad.Length;
					}
					else
						et_dis2 = (1 - target.tf) * targetNearestRoad.Length;

					// The cross with the smaller total is kept and the other is removed, but only
					// when cross 0 also passes the ConnectedCross check against the middle road.
					if (st_dis1 + et_dis1 < st_dis2 + et_dis2)
                    {
						if (availableCrossList[0].ConnectedCross(targetNearestRoad, middleRoad[0]))
                        {
							availableCrossList.RemoveAt(1);
						}
                    }
                    else
                    {
						if (availableCrossList[0].ConnectedCross(sourceNearestRoad, middleRoad[0]))
						{
							availableCrossList.RemoveAt(0);
						}
					}
                }
            }
			//当第一个Cross只与Start投影路段出于同一条道路上
			else if(availableCrossList.Count == 2 && availableCrossList[0].directions.Count == 1)
            {
				availableCrossList.RemoveAt(0);
			}
			//其他情况，并且当availableCrossList.count >= 2 则default做处理
			else if(availableCrossList.Count >= 2)
            {	
				//适应相隔两个点所在的路段被一个Cross分割开的情况(分割的Cross没有滤除，现在开始修正)
				//最后一个Cross与目标Cross干扰，第一个Cross和初始Cross也会一样存在这种情况(注：2个以上Cross存在)
				TrafficCross targetLast = availableCrossList[availableCrossList.Count - 2];
				TrafficCross sourceFirst = availableCrossList[1];

				bool weightRemove = false;
				if (target.ConnectedCross(targetLast))
				{
					// The last cross is dropped at once when targetLast and the target's cross are
					// not ambiguous, or when the target already lies on their first joining road.
					if (!targetLast.AmbiguousConnectedCross(target.nearstCross) || target.nearstRoad == targetLast.ConnectedRoads(target.nearstCross)[0])
                    {
						weightRemove = true;
					}

					if (!weightRemove)
                    {
						//计算路段权重
						float tlen1 = 0;
						if(availableCrossList[availableCrossList.Count - 1].IsPointInConnect(targetNearestRoad))
						{
							tlen1 = target.tf * targetNearestRoad.Length;
						}
						else
							tlen1 = (1 - target.tf) * targetNearestRoad.Length;

						CurvySpline middleRoad1 = targetLast.ConnectedRoads(target.nearstCross)[0];

						// Weight test: the part of the target road beyond the projection, compared
						// with tlen1 plus the joining road. Example: a 100 m road with a 20 m
						// joining road keeps the cross at tlen1 30 (70 < 50 is false) and drops it
						// at tlen1 60 (40 < 80).
						if (targetNearestRoad.Length - tlen1 < tlen1 + middleRoad1.Length)
                        {
							weightRemove = true;

						}
					}
				}

				if (weightRemove)
				{
					availableCrossList.Remove(availableCrossList[availableCrossList.Count - 1]);
				}

				bool weightRemove2 = false;
				if (start.ConnectedCross(sourceFirst))
				{
					// Mirror of the target test, on the source side; it removes the first cross
					// instead of the last.
					if (!start.nearstCross.AmbiguousConnectedCross(sourceFirst) || start.nearstRoad == start.nearstCross.ConnectedRoads(sourceFirst)[0])
                    {
						weightRemove2 = true;
					}

					if (!weightRemove2)
					{
						//计算路段权重
						float tlen1 = 0;
						
						if (availableCrossList[0].IsPointOutConnect(sourceNearestRoad))
						{
							tlen1 = (1 - start.tf) * sourceNearestRoad.Length;
						}
						else
                        {
							tlen1 = start.tf * sourceNearestRoad.Length;
						}

						CurvySpline middleRoad1 = sourceFirst.ConnectedRoads(start.nearstCross)[0];

						if (sourceNearestRoad.Length - tlen1 < tlen1 + middleRoad1.Length)
						{
							weightRemove2 = true;

						}
					}
				}

				if (weightRemove2)
				{
					availableCrossList.Remove(availableCrossList[0]);
				}
			}
		}

		//构建Path
		//source绘制起始点导航路径
		startSegmentPath.Clear();
		endSegmentPath.Clear();

		if (availableCrossList.Count < 2)
		{
			middleSegmentPath.Clear();
		}

		//当availableCrossList.Count = 0
		//则当前start和end在同一路段或者两个路段
		if (availableCrossList.Count == 0)
		{
			//when the check in flag in source is equal to check in flag in target
			//when the check out flag in source is equal to check out flag in target
			if (start.IsPointInConnect() == start.nearstCross.IsPointInConnect(targetNearestRoad))
			{
				//选择跟踪点最近路网的方式
				Vector3 worldNearstPoint = Vector3.zero;
				// No cross remains, so both ends are routed by road alone. When the start's
				// in-flag on its cross matches the target road's, the start is projected onto the
				// target road if that road differs. targetTf keeps start.tf for the same-road
				// case.
				float targetTf = start.tf;

				//参考 availableCrossList.Count == 1 的导航路段构建方式
				CurvySplineSegment finalNearestPoint = start.nearstControlPoint;

				if (sourceNearestRoad != targetNearestRoad)
				{
					// With staticUseInveRoadPoint the start point itself is moved onto the target
					// road, which also changes start.nearstWorldPosition, the first route point
					// added below.
					finalNearestPoint = TrafficNavigation.GetNearestPoint(targetNearestRoad, start.navigationPosition, out worldNearstPoint, out targetTf);
					if (TrafficNavigation.staticUseInveRoadPoint)
					{
						start.FreshInverRoadInfo(finalNearestPoint, worldNearstPoint, targetTf);
					}
				}

				// 导航点更新，防止导航错误
				if (targetTf <= target.tf)
                {
					// The start is behind the target on the road: the range runs from the segment
					// after the start's to the target's segment. Example: start on segment 2 and
					// target on segment 5 pass 3 to 5.
					if (finalNearestPoint.ControlPointIndex + 1 <= target.pointIndexBackward)
                    {
						TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, finalNearestPoint.ControlPointIndex + 1, target.pointIndexBackward);
					}
				}
                else
                {
					//ControlPointIndex == pointIndexBackward
					//          i             i + 1 
					//     ====== x. ======= x. ==========
					//  end.tf ----- start.tf
					if (supportInverse)
                    {
						// The start is ahead of the target. With supportInverse the range runs
						// down from the start's segment to target.pointIndexForward. Otherwise the
						// leg leaves along the start road, crosses the road from
						// GetInverseConnectedRoad, and enters the target road at index 0.
						if (finalNearestPoint.ControlPointIndex >= target.pointIndexForward)
                        {
							TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, finalNearestPoint.ControlPointIndex, target.pointIndexForward);
						}
                    }
					else
                    {
						TrafficNavigation.AddPointToList(ref startSegmentPath, start.nearstRoad, start.pointIndexForward, -1);
						TrafficNavigation.AddPointToList(ref startSegmentPath, start.GetInverseConnectedRoad(), 0, -1);
						TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, 0, target.pointIndexBackward);
					}
				}
			}
            else
            {
				// 原来通过收集trafficCross路口数据发现导线错误，这里对多车道下的道路不同方向进行区分
				if (supportInverse)
				{
					// The ends lie on opposite sides of the cross. With supportInverse the same
					// projection and range choice applies, except that a start ahead of the target
					// only adds a range when indices allow.
					Vector3 worldNearstPoint = Vector3.zero;
					float targetTf = start.tf;
					CurvySplineSegment finalNearestPoint = TrafficNavigation.GetNearestPoint(targetNearestRoad, start.navigationPosition, out worldNearstPoint, out targetTf);

					if (TrafficNavigation.staticUseInveRoadPoint)
					{
						start.FreshInverRoadInfo(finalNearestPoint, worldNearstPoint, targetTf);
					}

					if (targetTf <= target.tf)
					{
						if (finalNearestPoint.ControlPointIndex + 1 <= target.pointIndexBackward)
						{
							TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, finalNearestPoint.ControlPointIndex + 1, target.pointIndexBackward);
						}
					}
                    else 
					if(target.pointIndexForward <= finalNearestPoint.ControlPointIndex)
                    {
						TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, finalNearestPoint.ControlPointIndex, target.pointIndexForward);
					}
				}
				//存在2个路口(非掉头道路)或者更多的路口时，则不采用|找到距离较近的导航点
				else
                {
					// Without supportInverse, the leg leaves the source road forward and enters
					// the target road from index 0.
					TrafficNavigation.AddPointToList(ref startSegmentPath, sourceNearestRoad, start.pointIndexForward, -1);
					TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, 0, target.pointIndexBackward);
				}
				
			}

		}
		//当availableCrossList.Count = 1
		//则当前的路径的起点或者终点为Cross
		else if (availableCrossList.Count == 1)
		{
			// With one cross, each leg depends only on whether that cross is the source road's out
			// connection and the target road's in connection.
			singlePointInConnect = availableCrossList[0].IsPointOutConnect(sourceNearestRoad);
			singlePointOutConnect = availableCrossList[0].IsPointInConnect(targetNearestRoad);

			//先将起始路段的节点正确导航到Cross处的路段节点
			if (singlePointInConnect)
			{
				TrafficNavigation.AddPointToList(ref startSegmentPath, sourceNearestRoad, start.pointIndexForward, -1);
			}
			else if (supportInverse)
			{
				// The cross lies at the other end of the source road. supportInverse walks back
				// from the start's segment to index 0; otherwise the leg goes forward and turns
				// around through the inverse connected road.
				TrafficNavigation.AddPointToList(ref startSegmentPath, sourceNearestRoad, start.pointIndexBackward, 0);
			}
			else
			{
				TrafficNavigation.AddPointToList(ref startSegmentPath, sourceNearestRoad, start.pointIndexForward, -1);
				TrafficNavigation.AddPointToList(ref startSegmentPath, start.GetInverseConnectedRoad(), 0, -1);
			}

			//将Cross处的路段节点跳跃到结束路段对应的点
			if (singlePointOutConnect)
			{
				TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, 0, target.pointIndexBackward);
			}
			else if (supportInverse)
			{
				// Target-side counterpart: supportInverse ends on the target road at
				// pointIndexForward, and the other case arrives through the inverse connected road
				// from index 0.
				TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, -1, target.pointIndexForward);
			}
			else
            {
				TrafficNavigation.AddPointToList(ref startSegmentPath, target.GetInverseConnectedRoad(), 0, -1);
				TrafficNavigation.AddPointToList(ref startSegmentPath, targetNearestRoad, 0, target.pointIndexBackward);
			}
		}
		else if (availableCrossList.Count >= 2)
		{
			// With two or more crosses, the first cross shapes startSegmentPath and the last
			// shapes endSegmentPath, using the same three cases as the single-cross branch.
			TrafficCross headCross = availableCrossList[0];

			if (headCross.IsPointOutConnect(sourceNearestRoad))
			{
				TrafficNavigation.AddPointToList(ref startSegmentPath, sourceNearestRoad, start.pointIndexForward, -1);
			}
			else if (supportInverse)
			{
				TrafficNavigation.AddPointToList(ref startSegmentPath, sourceNearestRoad, start.pointIndexBackward, 0);
			}
			else
			{ 
				TrafficNavigation.AddPointToList(ref startSegmentPath, sourceNearestRoad, start.pointIndexForward, -1);
				TrafficNavigation.AddPointToList(ref startSegmentPath, headCross.GetInverseConnectedRoad(sourceNearestRoad), 0, -1);
			}
				
			TrafficCross endCross = availableCrossList[availableCrossList.Count - 1];

			if (endCross.IsPointInConnect(targetNearestRoad))
			{
				TrafficNavigation.AddPointToList(ref endSegmentPath, targetNearestRoad, 0, target.pointIndexBackward);
			}
			else if (supportInverse)
			{
				TrafficNavigation.AddPointToList(ref endSegmentPath, targetNearestRoad, -1, target.pointIndexForward);
			}
				
			else
			{
				TrafficNavigation.AddPointToList(ref endSegmentPath, endCross.GetInverseConnectedRoad(targetNearestRoad), 0, -1);
				TrafficNavigation.AddPointToList(ref endSegmentPath, targetNearestRoad, 0, target.pointIndexBackward);
			}
				
		}

		//路段偶然改变，重新绘制中间的路段
		if (roadPathChanged)
		{
			middleSegmentPath.Clear();
			// For each consecutive pair of kept crosses, the first joining road is added whole:
			// range 0,-1 for a road found by the first lookup, and -1,0 for one found only in
			// reverse.
			for (int i = 0; i < availableCrossList.Count; i++)
			{
				//如果不是path的最后一个Cross
				if (i != availableCrossList.Count - 1)
				{
					inverseRoad = false;
					tempRoads.Clear();
					availableCrossList[i].ConnectedRoads(availableCrossList[i + 1], ref tempRoads);

					//当下一个Cross为逆向路段
					if (supportInverse && tempRoads.Count == 0)
                    {
						// Retried with false only when supportInverse is set and no road was
						// found. A road found here marks the pair as reversed.
						availableCrossList[i].ConnectedRoads(availableCrossList[i + 1], ref tempRoads, false);
						inverseRoad = true;
                    }

					if (tempRoads.Count == 0)
                    {
						// A pair with no joining road logs an error and adds nothing, leaving a
						// gap between the neighbouring legs.
						Debug.LogError(availableCrossList[i].gameObject.name + " --> " + availableCrossList[i + 1].gameObject.name + " --> Error Cross Direction", availableCrossList[i].gameObject);
					}
                    else
                    {
						CurvySpline nextRoad = tempRoads[0];
						
						if (inverseRoad)
						{
							TrafficNavigation.AddPointToList(ref middleSegmentPath, nextRoad, -1, 0);
						}
                        else
                        {
							TrafficNavigation.AddPointToList(ref middleSegmentPath, nextRoad, 0, -1);
						}
					}
				}
			}
		}

		// Order of points: start navigation position (optional), start projection, start leg,
		// middle leg, end leg, target projection, target navigation position (optional).
		worldPathPoints.Clear();

		//允许start和end直接连接
		bool directlyLinkStartAndTarget = true;

		// A direct start-to-target link is used only when all three legs are empty and the two
		// road projections lie within staticDistanceThreshold. Only the two navigation positions
		// are then added.
		if (startSegmentPath.Count > 0 || middleSegmentPath.Count > 0 || endSegmentPath.Count > 0
			|| Vector3.Distance(start.nearstWorldPosition, target.nearstWorldPosition) > TrafficNavigation.staticDistanceThreshold)
		{
			//默认情况下，直接链接start和target：只有当存在可用的crossList和totalSegmentPath记录的路段点时，才不进行直接链接
			directlyLinkStartAndTarget = false;
		}

		//不绘制直接导航的路线(这里绘制的话不是点对点，会出现选择点的导航效果)
		if (TrafficNavigation.staticShowBlockToRoadPath || directlyLinkStartAndTarget)
		{
			worldPathPoints.Add(start.navigationPosition);
		}

		if (!directlyLinkStartAndTarget)
        {
			TrafficNavigation.AddPointToList(ref worldPathPoints, start.nearstWorldPosition);
		}	

		if (startSegmentPath.Count > 0)
		{
			TrafficNavigation.AddPointToList(ref worldPathPoints, startSegmentPath);
		}

		if (middleSegmentPath.Count > 0)
		{
			TrafficNavigation.AddPointToList(ref worldPathPoints, middleSegmentPath);
		}

		if (endSegmentPath.Count > 0)
		{
			TrafficNavigation.AddPointToList(ref worldPathPoints, endSegmentPath);
		}

		if (!directlyLinkStartAndTarget)
        {
			TrafficNavigation.AddPointToList(ref worldPathPoints, target.nearstWorldPosition);
		}

		//不绘制直接导航的路线
		if (TrafficNavigation.staticShowBlockToRoadPath || directlyLinkStartAndTarget)
		{
			TrafficNavigation.AddPointToList(ref worldPathPoints, target.navigationPosition);
		}

		//对导航点进行优化 --- 默认启用对导航点的优化，如果没有使用对路的车流行驶的TrafficUnit车辆，那么可以关闭优化
		if (navigation.cullInversePointFlag)
        {
			// Runs last over the finished list. It gets the lane width, the threshold, the
			// direct-link flag and both navigation positions.
			TrafficNavigation.CullInversePoint(ref worldPathPoints, TrafficNavigation.staticLaneWidth, TrafficNavigation.staticCullInverseThreshold, directlyLinkStartAndTarget, start.navigationPosition, target.navigationPosition);
		}
	}
}
