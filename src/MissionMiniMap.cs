/*
 * Draws a UI marker for each registered world point and each target point. It keeps
 * points/mapPoints and targetpoints/targetMapPoints as index-aligned pairs, which the add and
 * remove methods grow and shrink together. Each frame, Update places every marker by taking the
 * world x and z, adding centeroffset and multiplying by scale. It then sets the marker's rotation,
 * clamps alwaysShow markers on the mobile map to the map edges or a circle, and hides far markers
 * on the closed map. The Player marker sets the rotation that other markers copy and, while
 * following is on, the map's offset and counter-rotation. CloseBigMap tweens back to the closed
 * layout, and the drag helpers tween the draggable content toward a marker.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core.Enums;
using System.Collections.Generic;
using eeGames.Widget;

public class MissionMiniMap : MiniMap
{
    /// <summary>
    /// Fallback prefab that GetMapPointPrefab returns when no entry in missionMapPointPrefabs
    /// matches the node's type.
    /// </summary>
    public GameObject mapPointPrefab;
    /// <summary>
    /// Index i is the marker for points[i]; every loop here reads both lists with the same index,
    /// so they must change together.
    /// </summary>
    public List<MapPoint> mapPoints;

    /// <summary>
    /// Index-aligned with targetMapPoints in the same way; addTargetPoint and removeTargetPoint
    /// keep the two lists in step.
    /// </summary>
    public List<TargetMiniMapPoint> targetpoints;
    public List<TargetMapPoint> targetMapPoints;

    /// <summary>
    /// Pairs a marker prefab with the mission node types that use it; GetMapPointPrefab takes the
    /// first entry, in list order, whose types contain the node's type.
    /// </summary>
    [System.Serializable]
    public class SpecialMissionMapPointPrefab
    {
        public GameObject mapPointPrefab;
        public List<typeId> missionTypes = new List<typeId>();
    }

    public List<SpecialMissionMapPointPrefab> missionMapPointPrefabs = new List<SpecialMissionMapPointPrefab>();

    /// <summary>
    /// Marker of the most recently added Player point; it is null until one is added, and
    /// autoDragPlayerPosition and AddPoint read it without a check.
    /// </summary>
    MapPoint player;

    public GameObject targetMapPointPrefab;


    /// <summary>
    /// Player marker rotation from the latest FreashPoints pass; on the closed mobile map, other
    /// markers and target markers copy it.
    /// </summary>
    Vector3 playerEulerAngles = Vector3.zero;

    /// <summary>
    /// Player points and points without a mission node skip the search and get the default prefab.
    /// Example: if entries 0 and 1 both list a node's type, entry 0's prefab is returned.
    /// </summary>
    public GameObject GetMapPointPrefab(MiniMapPoint miniPoint)
    {
        if (miniPoint.type != MiniMapPoint.MiniPointType.Player && miniPoint.missionBaseNode != null)
        {
            typeId nodeType = miniPoint.missionBaseNode.type;

            // 遍历特殊 Prefab 列表，匹配 type
            for (int i = 0; i < missionMapPointPrefabs.Count; i++)
            {
                if (missionMapPointPrefabs[i].missionTypes.Contains(nodeType))
                {
                    return missionMapPointPrefabs[i].mapPointPrefab;
                }
            }
        }

        // 否则用默认 prefab
        return mapPointPrefab;
    }

    /// <summary>
    /// Regular points are refreshed first because freashTargetPoints reads the playerEulerAngles
    /// value that this pass has just written.
    /// </summary>
    void Update()
    {
        FreashPoints();
        freashTargetPoints();
    }

    /// <summary>
    /// Returns at once while inTweening is set; the anchor tween below completes with
    /// CloseBigMapOver.
    /// </summary>
    public override void CloseBigMap()
    {
        if (inTweening)
        {
            return;
        }
        inTweening = true;
        // Running tweens on center, the rect and this are killed so an unfinished open animation
        // cannot keep changing the same values.
        center.DOKill();
        GetRectTransform.DOKill();

        this.DOKill();
        // SetUpdate(true) on this tween and the ones below runs them on unscaled time, so they
        // advance even when the game time scale is zero.
        DOTween.To(() => scale, x => scale = x, closeMapScale, tweenDuration)
            .SetUpdate(true);
        // Restores the angle-follow mode kept in oldAngleFollowPlayer.
        isAngleFollowPlayer = oldAngleFollowPlayer;
        drager.enabled = false;
        isOpen = false;
        GetRectTransform.DOSizeDelta(closeMapSize, tweenDuration).SetUpdate(true);
        GetRectTransform.DOAnchorPos(closeMapAnchorPosition, tweenDuration)
            .OnComplete(CloseBigMapOver).SetUpdate(true);
        map.anchoredPosition = Vector2.zero;
        center.anchoredPosition = Vector2.zero;

        if (isAngleFollowPlayer)
        {
            // Relies on points and mapPoints sharing indices to find the Player's marker; center
            // turns to cancel that marker's rotation.
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].type == MiniMapPoint.MiniPointType.Player)
                {
                    center.DORotate(-mapPoints[i].transform.localEulerAngles, tweenDuration)
                        .SetUpdate(true);
                }
            }
        }
        else
        {
            center.DORotate(Vector3.zero, tweenDuration)
                .SetUpdate(true);
        }
        // With followPlayer set, FreashPoints recentres the map on the Player marker every frame.
        followPlayer = true;
        if (closeButton != null)
        {
            closeButton.gameObject.SetActive(false);
        }
        TimeManager.UnFreezeTime(gameObject);
        ToggleCloseFlag(isOpen);
    }

    /// <summary>
    /// Uses the same placement as FreashPoints. Example: a target at world x 10, z -4, with
    /// centeroffset (2, 3) and scale 0.5, gets local position (6, -0.5).
    /// </summary>
    public void freashTargetPoints()
    {
        for (int i = 0; i < targetpoints.Count; i++)
        {
            positionSave.x = targetpoints[i].transform.position.x;
            positionSave.y = targetpoints[i].transform.position.z;
            targetMapPoints[i].transform.localPosition = (centeroffset + positionSave) * scale;
            // Rotation is reset every frame, then set to the player's angle on the closed mobile
            // map.
            targetMapPoints[i].transform.localRotation = Quaternion.identity;

            if (!isOpen && type == mapType.mobileMap)
            {
                targetMapPoints[i].transform.localEulerAngles = playerEulerAngles;
            }

            // With the map open or no range in use, the world position is clamped into the box
            // whose top, bottom, left and right come from limits[0] to limits[3]. Otherwise it is
            // pulled onto a circle of radius range around center; with range 100, a marker 150
            // units out lands 100 out in the same direction.
            if (targetpoints[i].alwaysShow && type == mapType.mobileMap)
            {
                vec3Save = targetMapPoints[i].transform.position;
                if (!useRange || isOpen)
                {
                    if (vec3Save.y > limits[0].position.y)
                        vec3Save.y = limits[0].position.y;
                    if (vec3Save.y < limits[1].position.y)
                        vec3Save.y = limits[1].position.y;
                    if (vec3Save.x < limits[2].position.x)
                        vec3Save.x = limits[2].position.x;
                    if (vec3Save.x > limits[3].position.x)
                        vec3Save.x = limits[3].position.x;
                }
                else
                {
                    if (Vector3.Distance(vec3Save, center.position) > range)
                    {
                        vec3Save = center.position + (vec3Save - center.position).normalized * range;
                    }
                }
                targetMapPoints[i].transform.position = vec3Save;
            }

            // Only markers without alwaysShow on the closed map can hide, and only once they are
            // farther than twice range from center; every other case is shown.
            if (!targetpoints[i].alwaysShow && disactiveOutRangePoints && !isOpen)
            {
                vec3Save = targetMapPoints[i].transform.position;
                bool isHide = Vector3.Distance(vec3Save, center.position) > 2 * range;
                ToggleMiniMapPointMapViewItem(targetMapPoints[i], !isHide);
            }
            else
            {
                ToggleMiniMapPointMapViewItem(targetMapPoints[i], true);
            }
        }

    }

    protected override void FreashPoints()
    {
        // Range and panel size are refreshed and the map image is scaled by scale before markers
        // are placed, so the image and the markers share one scale.
        FreshRange();
        mapImageRoot.localScale = Vector3.one * scale;
        FreshMapPanelSize();
        for (int i = 0; i < points.Count; i++)
        {
            positionSave.x = points[i].transform.position.x;
            positionSave.y = points[i].transform.position.z;
            mapPoints[i].transform.localPosition = (centeroffset + positionSave) * scale;

            if (points[i].type == MiniMapPoint.MiniPointType.Player)
            {
                // The world yaw is negated so the marker turns on screen the same way the player
                // turns as seen from above.
                mapPoints[i].transform.localEulerAngles = new Vector3(0f, 0f, -points[i].transform.eulerAngles.y);
                playerEulerAngles = mapPoints[i].transform.localEulerAngles;
            }
            else if (!isOpen)
            {
                if (type == mapType.mobileMap)
                {
                    // Copies the Player marker's rotation set earlier in this loop; if the Player
                    // comes later in points, the value is from the previous frame.
                    mapPoints[i].transform.localEulerAngles = playerEulerAngles;
                }
            }
            else
            {
                // On the open big map, non-player markers stay upright.
                mapPoints[i].transform.localEulerAngles = Vector3.zero;
            }

            if (points[i].alwaysShow && type == mapType.mobileMap)
            {
                vec3Save = mapPoints[i].transform.position;
                if (!useRange || isOpen)
                {
                    if (vec3Save.y > limits[0].position.y)
                        vec3Save.y = limits[0].position.y;
                    if (vec3Save.y < limits[1].position.y)
                        vec3Save.y = limits[1].position.y;
                    if (vec3Save.x < limits[2].position.x)
                        vec3Save.x = limits[2].position.x;
                    if (vec3Save.x > limits[3].position.x)
                        vec3Save.x = limits[3].position.x;
                }
                else
                {
                    if (Vector3.Distance(vec3Save, center.position) > range)
                    {
                        vec3Save = center.position + (vec3Save - center.position).normalized * range;
                    }
                }
                mapPoints[i].transform.position = vec3Save;
            }

            // Reads alwaysShow from the marker, where AddPoint copied it once, not from points[i].
            if (!mapPoints[i].alwaysShow && disactiveOutRangePoints && !isOpen)
            {
                vec3Save = mapPoints[i].transform.position;
                bool isHide = Vector3.Distance(vec3Save, center.position) > 2 * range;
                ToggleMiniMapPointMapViewItem(mapPoints[i], !isHide);
            }
            else
            {
                ToggleMiniMapPointMapViewItem(mapPoints[i], true);
            }

            if (followPlayer && points[i].type == MiniMapPoint.MiniPointType.Player)
            {
                // Shifts the map by the negated Player position so the Player sits at the map's
                // origin; a Player at (6, -0.5) gives (-6, 0.5).
                map.anchoredPosition = -mapPoints[i].transform.localPosition;
            }

            if (isAngleFollowPlayer && points[i].type == MiniMapPoint.MiniPointType.Player)
            {
                // Counter-rotates center by the Player marker's angle so the map turns around the
                // player.
                center.localEulerAngles = -mapPoints[i].transform.localEulerAngles;
            }
        }
    }

    /// <summary>
    /// Duplicates are ignored. The scale is reset after SetParent because SetParent keeps the world
    /// transform by default, which changes the local scale under a scaled parent.
    /// </summary>
    public void addTargetPoint(TargetMiniMapPoint point)
    {
        if (targetpoints.Contains(point))
            return;

        TargetMapPoint mapPoint = Instantiate(targetMapPointPrefab).GetComponent<TargetMapPoint>();
        mapPoint.gameObject.name = point.name;
        mapPoint.transform.SetParent(MissionItemParent());
        mapPoint.transform.localScale = Vector3.one;
        targetpoints.Add(point);
        targetMapPoints.Add(mapPoint);
    }

    public void removeTargetPoint(TargetMiniMapPoint point)
    {
        if (targetpoints.Count <= 0 || !targetpoints.Contains(point))
            return;

        // Found before Remove so the marker at the same index can be destroyed and removed.
        int index = targetpoints.IndexOf(point, 0, targetpoints.Count);

        targetpoints.Remove(point);
        Destroy(targetMapPoints[index].gameObject);
        targetMapPoints.RemoveAt(index);
    }

    /// <summary>
    /// Unknown points are ignored; otherwise the same index is removed from both lists so they stay
    /// aligned.
    /// </summary>
    public override void RemovePoint(MiniMapPoint miniPoint)
    {
        int index = points.IndexOf(miniPoint);
        if (index < 0)
            return;

        points.RemoveAt(index);
        Destroy(mapPoints[index].gameObject);
        mapPoints.RemoveAt(index);
    }

    /// <summary>
    /// Points already present are ignored. The marker is built from the point's sprite, colour,
    /// size and type, parented, then added to both lists at the same index.
    /// </summary>
    public override void AddPoint(MiniMapPoint miniPoint)
    {
        if (points.Contains(miniPoint))
            return;

        // 获取对应的 Prefab（根据节点类型）
        GameObject selectedPrefab = GetMapPointPrefab(miniPoint);
        MapPoint mapPoint = Instantiate(selectedPrefab).GetComponent<MapPoint>();

        mapPoint.gameObject.name = miniPoint.gameObject.name;
        mapPoint.miniPointType = miniPoint.type;
        mapPoint.pointImg.sprite = miniPoint.pointSptite;

        //任务点需要调整图片的 pivot（中心点）
        if (miniPoint.type != MiniMapPoint.MiniPointType.Player && miniPoint.missionBaseNode != null)
        {
            // 根据当前 pivot 值计算百分比
            Vector2 spritePivotPercent = GetSpritePivotPercent(miniPoint.pointSptite);
            // Mission markers take the sprite's own pivot, so the sprite's pivot pixel sits on the
            // point's location.
            mapPoint.pointImg.rectTransform.pivot = spritePivotPercent;
            mapPoint.pointImg.rectTransform.anchoredPosition = Vector2.zero;
        }

        // The Player marker goes directly under map; every other marker goes under
        // MissionItemParent.
        mapPoint.transform.SetParent(miniPoint.type == MiniMapPoint.MiniPointType.Player ? map : MissionItemParent());
        mapPoint.alwaysShow = miniPoint.alwaysShow;
        mapPoint.pointImg.rectTransform.sizeDelta = new Vector2(miniPoint.width, miniPoint.height);

        if (type == mapType.mobileMap)
        {
            // Markers on the mobile map are shrunk to 70 percent.
            mapPoint.transform.localScale = Vector3.one * 0.7f;
        }
        else
        {
            mapPoint.transform.localScale = Vector3.one;
        }

        mapPoint.pointImg.SetNativeSize();
        mapPoint.pointImg.color = miniPoint.uiColor;
        // Player and reward markers hide receiveImg. Other markers need a missionBaseNode, are
        // linked to it on the mobile map, and start in the not-sent state.
        if (miniPoint.type == MiniMapPoint.MiniPointType.Player)
        {
            mapPoint.receiveImg.enabled = false;
            player = mapPoint;
            mapPoint.transform.SetAsLastSibling();
        }
        else if (miniPoint.type == MiniMapPoint.MiniPointType.rewardPoint)
        {
            mapPoint.receiveImg.enabled = false;
        }
        else
        {
            if (type == mapType.mobileMap)
            {
                miniPoint.missionBaseNode.mappingMapPoint = mapPoint;
            }
            mapPoint.NoIsSendedMission();
        }

        points.Add(miniPoint);
        mapPoints.Add(mapPoint);
        // Once there are more than MaxMissionNum points, the Player marker is moved to the end of
        // its siblings again so it draws above them; player must be set by then.
        if (points.Count > MapControlCenter.single.MaxMissionNum)
        {
            player.transform.SetAsLastSibling();
        }
    }


    private static Vector2 GetSpritePivotPercent(Sprite sprite)
    {
        // Pixel pivot divided by rect size gives the normalized pivot; a 64 by 128 sprite with
        // pivot (32, 0) yields (0.5, 0), the bottom centre.
        return new Vector2(sprite.pivot.x / sprite.rect.size.x, sprite.pivot.y / sprite.rect.size.y);
    }



    /// <summary>
    /// Mobile map only. The earlier "AutoDrag" tween is killed so repeated calls don't stack, then
    /// the drag content moves by the negated marker position over 0.3 seconds of unscaled time.
    /// </summary>
    public void autoDragPosition(MapPoint point)
    {
        if (type == mapType.mobileMap)
        {
            DOTween.Kill("AutoDrag");
            Vector2 p = point.transform.localPosition;
            point.ToggleMapPointTween(true);
            drager.content.DOLocalMove(new Vector3(-p.x, -p.y, 0), 0.3f).SetUpdate(true).SetId("AutoDrag");
        }
    }

    /// <summary>
    /// Same as autoDragPosition, but for the Player marker and with no map-type check.
    /// </summary>
    public void autoDragPlayerPosition()
    {
        DOTween.Kill("AutoDrag");
        Vector2 p = player.transform.localPosition;
        drager.content.DOLocalMove(new Vector3(-p.x, -p.y, 0), 0.3f).SetUpdate(true).SetId("AutoDrag");
    }

    /// <summary>
    /// Marks the chosen marker received and resets every other non-player marker, so only one shows
    /// as received; target markers are not touched.
    /// </summary>
    public void receiveMissionPoint(MapPoint point)
    {
        point.isReceived();
        for (int i = 0; i < mapPoints.Count; i++)
        {
            if (MiniMapPoint.MiniPointType.Player != mapPoints[i].miniPointType
                && mapPoints[i] != point)
                mapPoints[i].noIsReceivedMission();
        }
    }

    public void noSendMissionPoint(MapPoint point)
    {
        point.NoIsSendedMission();
    }

    public void haveMissionNoIsReceived(MapPoint point)
    {
        point.haveMissionNoIsReceived();
    }
}
