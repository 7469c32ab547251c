using System;
using System.Collections.Generic;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The route manager of the city: it holds the crosses of the road graph and the routes asked for.
/// A route is built at once when added or changed (its ends projected onto the nearest roads, the
/// crosses between found along the roads' direction, then TrafficWorldPath lays the points), drawn
/// in the world and on a map as its option says, and rebuilt when an end moves.
/// </summary>
public class TrafficNavigation : MonoBehaviour
{
	//相同坐标的距离阈值
	public static float staticDistanceThreshold = 1f;
	//起点投影到目标路段
	public static bool staticUseInveRoadPoint = false;
	//绘制建筑(区块)到道路的连线
	public static bool staticShowBlockToRoadPath = false;
	public static float staticLaneWidth = 4f;
	//掉头判断的角度
	public static float staticCullInverseThreshold = 135f;

	static TrafficNavigation instance;

	public List<TrafficCross> crossList = new List<TrafficCross>();
	public List<TrafficNavigationPath> targetNavigationList = new List<TrafficNavigationPath>();
	//新路线的绘制设置(预制体、父物体、地图)
	public TrafficWorldNavigationItems worldNavigationItems = new TrafficWorldNavigationItems();
	public TrafficMapNavigationItems mapNavigationItems = new TrafficMapNavigationItems();

	/// <summary>
	/// The scene's navigation, looked up again once the one found before is destroyed; null when the
	/// scene holds none.
	/// </summary>
	public static TrafficNavigation GetInstance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<TrafficNavigation>();
		}
		return instance;
	}

	/// <summary>
	/// Rebuilds a route whose end moved past its offset, and redraws its map items after a zoom.
	/// </summary>
	void Update()
	{
		for (int i = 0; i < targetNavigationList.Count; i++)
		{
			TrafficNavigationPath path = targetNavigationList[i];
			if (path.IsNullPoint())
			{
				continue;
			}

			if (path.sourcePoint.CheckPositionChange() || path.targetPoint.CheckPositionChange())
			{
				CaculateNavigation(path);
			}
			else if (path.mapNavigation.MapScaleChange())
			{
				path.FreshPathNavigation_Map();
			}
		}
	}

	public TrafficNavigationPath AddNavigation(Transform source, Transform target, NavigationOption option = NavigationOption.None)
	{
		TrafficNavigationPath path = new TrafficNavigationPath(source, target);
		path.navigationOption = option;
		path.worldNavigation = new TrafficWorldNavigationItems(worldNavigationItems);
		path.mapNavigation = new TrafficMapNavigationItems(mapNavigationItems);
		FindSpecialArea(path);
		targetNavigationList.Add(path);
		CaculateNavigation(path);
		return path;
	}

	public TrafficNavigationPath ChangeNavigationPoint(TrafficNavigationPath path, Transform source, Transform target)
	{
		path.sourcePoint = new TrafficNavigationPoint(source);
		path.targetPoint = new TrafficNavigationPoint(target);
		FindSpecialArea(path);
		CaculateNavigation(path);
		return path;
	}

	//删除路线和它绘制的内容
	public void DeleteNavigation(TrafficNavigationPath path)
	{
		if (path != null)
		{
			path.ClearNavigationPath();
			targetNavigationList.Remove(path);
		}
	}

	public void ClearNavigations()
	{
		while (targetNavigationList.Count > 0)
		{
			DeleteNavigation(targetNavigationList[0]);
		}
	}

	//路线改画到另一张地图上
	public void ChangeNavigationMapParent(TrafficNavigationPath path, MiniMap map)
	{
		ClampNavigationPathItems(0, ref path.mapNavigation.straightItems, true, true);
		ClampNavigationPathItems(0, ref path.mapNavigation.dotItems, false, true);
		path.mapNavigation.map = map;
		path.FreshPathNavigation_Map();
	}

	/// <summary>
	/// Projects both ends onto their roads; a new cross at either end (or one that no longer matches
	/// the path) takes a new run of crosses, otherwise the road segments are rebuilt.
	/// </summary>
	void CaculateNavigation(TrafficNavigationPath path)
	{
		FreshPoint(path.sourcePoint, true);
		FreshPoint(path.targetPoint, false);

		if (path.CheckNavigationCrossChange() || path.CheckPointCrossError())
		{
			path.CaculatePath(FindCrossPath(path.sourcePoint.nearstCross, path.targetPoint.nearstCross), true);
		}
		else
			path.CaculatePath(path.CheckNavigationRoadChange());

		path.sourcePoint.FreshInfo();
		path.targetPoint.FreshInfo();
	}

	/// <summary>
	/// The nearest road, its control point, tf and world point; the cross is the one the road leads
	/// to for the source and the one it comes from for the target.
	/// </summary>
	void FreshPoint(TrafficNavigationPoint point, bool source)
	{
		point.nearstRoad = GetNearstRoad(crossList, point.navigationPosition, ref point.nearstWorldPosition, ref point.tf);
		point.nearstControlPoint = point.nearstRoad == null ? null : GetNearestPoint(point.nearstRoad, point.navigationPosition, out point.nearstWorldPosition, out point.tf);
		point.nearstCross = crossList.Find(cross => source ? cross.IsPointOutConnect(point.nearstRoad) : cross.IsPointInConnect(point.nearstRoad));
	}

	//目标在特殊区域(建筑)里时，导航到区域的导航点(入口)
	static void FindSpecialArea(TrafficNavigationPath path)
	{
		foreach (TrafficNavigationPoint point in new TrafficNavigationPoint[] { path.sourcePoint, path.targetPoint })
		{
			TrafficNavigationSpecialArea area = point.point.GetComponentInParent<TrafficNavigationSpecialArea>();
			if (area != null && area.navigationPoint == null)
			{
				area.GetNavigationPoint();
			}
			point.specialArea = area != null && area.navigationPoint != null ? area : null;
		}
	}

	/// <summary>
	/// The shortest run of crosses from source to target along the roads' own direction, weighed by
	/// road length; empty when an end has no cross or no road leads there.
	/// </summary>
	static TrafficWorldPath FindCrossPath(TrafficCross source, TrafficCross target)
	{
		List<TrafficCross> path = new List<TrafficCross>();
		Dictionary<TrafficCross, float> distance = new Dictionary<TrafficCross, float>();
		Dictionary<TrafficCross, TrafficCross> previous = new Dictionary<TrafficCross, TrafficCross>();
		List<TrafficCross> open = new List<TrafficCross>();
		if (source != null && target != null)
		{
			distance[source] = 0;
			open.Add(source);
		}

		while (open.Count > 0)
		{
			TrafficCross cross = open[0];
			foreach (TrafficCross other in open)
			{
				if (distance[other] < distance[cross])
				{
					cross = other;
				}
			}
			open.Remove(cross);
			if (cross == target)
			{
				for (; cross != source; cross = previous[cross])
				{
					path.Insert(0, cross);
				}
				path.Insert(0, source);
				break;
			}

			foreach (TrafficCrossDirection direction in cross.directions)
			{
				if (direction.cross == null || direction.inConnectRoads.Count == 0)
				{
					continue;
				}
				float length = distance[cross] + direction.inConnectRoads[0].Length;
				if (!distance.ContainsKey(direction.cross) || length < distance[direction.cross])
				{
					distance[direction.cross] = length;
					previous[direction.cross] = cross;
					if (!open.Contains(direction.cross))
					{
						open.Add(direction.cross);
					}
				}
			}
		}

		return new TrafficWorldPath(path);
	}

	//Cross路径沿道路的长度
	public static float GetPathLenght(List<TrafficCross> crossPath)
	{
		float length = 0;
		for (int i = 0; i + 1 < crossPath.Count; i++)
		{
			length += crossPath[i].ConnectedRoads(crossPath[i + 1])[0].Length;
		}
		return length;
	}

	public static float GetPathLenght(List<Vector3> points)
	{
		float length = 0;
		for (int i = 0; i + 1 < points.Count; i++)
		{
			length += Vector3.Distance(points[i], points[i + 1]);
		}
		return length;
	}

	public static CurvySplineSegment GetNearestPoint(CurvySpline road, Vector3 position, out Vector3 worldNearest, out float tf)
	{
		return CurvySplineAdapter.GetNearestPoint(road, position, out worldNearest, out tf);
	}

	/// <summary>
	/// The road passing nearest the position (every road starts at a cross), with its nearest world
	/// point and tf; null with no road.
	/// </summary>
	public static CurvySpline GetNearstRoad(List<TrafficCross> crosses, Vector3 position, ref Vector3 worldNearest, ref float tf)
	{
		CurvySpline nearestRoad = null;
		float nearestDistance = float.MaxValue;
		foreach (TrafficCross cross in crosses)
		{
			foreach (TrafficCrossDirection direction in cross.directions)
			{
				foreach (CurvySpline road in direction.inConnectRoads)
				{
					Vector3 roadNearest;
					float roadTf;
					GetNearestPoint(road, position, out roadNearest, out roadTf);
					if (Vector3.Distance(position, roadNearest) < nearestDistance)
					{
						nearestDistance = Vector3.Distance(position, roadNearest);
						nearestRoad = road;
						worldNearest = roadNearest;
						tf = roadTf;
					}
				}
			}
		}
		return nearestRoad;
	}

	/// <summary>
	/// Adds the road's control points from one index to another, backwards when from is larger; -1
	/// stands for the last point. A missing road (a one-way street has no inverse) adds nothing.
	/// </summary>
	public static void AddPointToList(ref List<CurvySplineSegment> list, CurvySpline road, int from, int to)
	{
		if (road == null)
		{
			return;
		}

		List<CurvySplineSegment> points = road.ControlPoints;
		from = from < 0 ? points.Count - 1 : from;
		to = to < 0 ? points.Count - 1 : to;
		for (int i = from; ; i += from <= to ? 1 : -1)
		{
			if (i >= 0 && i < points.Count)
			{
				list.Add(points[i]);
			}
			if (i == to)
			{
				break;
			}
		}
	}

	//与上一个点重合的点不再添加(路段在Cross处首尾相接)
	public static void AddPointToList(ref List<Vector3> list, Vector3 point)
	{
		if (list.Count == 0 || list[list.Count - 1] != point)
		{
			list.Add(point);
		}
	}

	public static void AddPointToList(ref List<Vector3> list, List<CurvySplineSegment> points)
	{
		foreach (CurvySplineSegment point in points)
		{
			AddPointToList(ref list, point.transform.position);
		}
	}

	/// <summary>
	/// Cuts the turn-backs of a route: where it runs on along a lane, turns at the road's end and comes
	/// back along the lane beside it, passing within laneWidth of a point it left going the other way
	/// (more than threshold degrees apart), the points between go and the route crosses over there.
	/// Walked from the start and then from the end; a direct link has none.
	/// </summary>
	public static void CullInversePoint(ref List<Vector3> points, float laneWidth, float threshold, bool directLink, Vector3 start, Vector3 end)
	{
		if (directLink)
		{
			return;
		}

		for (int pass = 0; pass < 2; pass++)
		{
			for (int i = 0; i + 1 < points.Count; i++)
			{
				for (int j = points.Count - 2; j > i + 1; j--)
				{
					Vector3 back = points[j + 1] - points[j];
					Vector3 crossing = points[j] + back * Mathf.Clamp01(Vector3.Dot(points[i] - points[j], back) / back.sqrMagnitude);
					if (Vector3.Distance(points[i], crossing) <= laneWidth && Vector3.Angle(points[i + 1] - points[i], back) > threshold)
					{
						points.RemoveRange(i + 1, j - i);
						if (crossing != points[i + 1])
						{
							points.Insert(i + 1, crossing);
						}
						break;
					}
				}
			}
			points.Reverse();
		}
	}

	/// <summary>
	/// Lays world items along the points under parent: a straight item on each part between two
	/// points, turned along it and stretched to its length (the prefab is unit long), or a dot every
	/// unit. Items are reused; those left over are hidden.
	/// </summary>
	public static void DrawNavigationPathItems(List<Vector3> points, Transform parent, ref List<GameObject> items, GameObject prefab, float unit, bool straight)
	{
		List<GameObject> list = items;
		int count = LayItems(points, unit, straight, (i, position, part) =>
		{
			if (i == list.Count)
			{
				list.Add(Instantiate(prefab, parent));
			}
			list[i].SetActive(true);
			list[i].transform.position = position;
			list[i].transform.rotation = Quaternion.LookRotation(part);
			if (straight)
			{
				list[i].transform.localScale = new Vector3(1, 1, part.magnitude / unit);
			}
		});
		ClampNavigationPathWorldItems(count, ref items, straight);
	}

	/// <summary>
	/// The same on a map, in its navigation group: the points at the map's scale (or at scale 1),
	/// straight items as wide as their part, dots every unit of the map.
	/// </summary>
	public static void DrawNavigationPathItems(List<Vector3> points, MiniMap map, bool useMapScale, ref List<Image> items, GameObject prefab, float unit, bool straight)
	{
		List<Image> list = items;
		List<Vector3> mapPoints = points.ConvertAll(point => map.WorldToMapPosition(point, useMapScale ? map.scale : 1));
		int count = LayItems(mapPoints, unit, straight, (i, position, part) =>
		{
			if (i == list.Count)
			{
				list.Add(Instantiate(prefab, map.NavigationItemParent()).GetComponent<Image>());
			}
			list[i].gameObject.SetActive(true);
			list[i].rectTransform.anchoredPosition = position;
			list[i].rectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(part.y, part.x) * Mathf.Rad2Deg);
			if (straight)
			{
				list[i].rectTransform.sizeDelta = new Vector2(part.magnitude, list[i].rectTransform.sizeDelta.y);
			}
		});
		ClampNavigationPathItems(count, ref items, straight);
	}

	//超出长度的内容隐藏，destroy时删除
	public static void ClampNavigationPathWorldItems(int length, ref List<GameObject> items, bool straight, bool destroy = false)
	{
		ClampItems(length, items, destroy, item => item);
	}

	public static void ClampNavigationPathItems(int length, ref List<Image> items, bool straight, bool destroy = false)
	{
		ClampItems(length, items, destroy, item => item.gameObject);
	}

	static void ClampItems<T>(int length, List<T> items, bool destroy, Func<T, GameObject> itemObject)
	{
		for (int i = items.Count - 1; i >= length; i--)
		{
			if (destroy)
			{
				Destroy(itemObject(items[i]));
				items.RemoveAt(i);
			}
			else
				itemObject(items[i]).SetActive(false);
		}
	}

	/// <summary>
	/// Calls place(index, position, part) for each item along the points: one at the middle of each
	/// part for straight items, else one every unit from the first point; returns the count.
	/// </summary>
	static int LayItems(List<Vector3> points, float unit, bool straight, Action<int, Vector3, Vector3> place)
	{
		int count = 0;
		float along = 0;
		for (int i = 0; i + 1 < points.Count; i++)
		{
			Vector3 part = points[i + 1] - points[i];
			if (straight)
			{
				place(count++, points[i] + part / 2, part);
				continue;
			}
			for (; along <= part.magnitude; along += unit)
			{
				place(count++, points[i] + part.normalized * along, part);
			}
			along -= part.magnitude;
		}
		return count;
	}
}
