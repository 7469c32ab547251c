/*
 * Keeps one in-game and one mobile mini map and sends point additions and removals to every map in
 * miniMaps. Mission state changes arrive as a point on the mobile map and are copied to the
 * in-game map's point at the same list index. Start sorts the maps by type right away. Half a
 * second later it caches both point lists and tells missionCenter to start sending mission
 * messages. The index-based methods need those cached lists, so they only work after that delayed
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapControlCenter : MonoBehaviour {
    public MissionControlCenter missionCenter;
    public MissionMiniMap[] miniMaps;
    /// <summary>
    /// Set in Awake, so other scripts reach the instance through MapControlCenter.single; with
    /// several instances the last one to wake wins.
    /// </summary>
    public static MapControlCenter single;

    public MissionMiniMap ingameMap;
    public MissionMiniMap mobileMap;

    /// <summary>
    /// The two lists are read as parallel: index i in mobilePoints and index i in ingamePoints are
    /// treated as the same mission location.
    /// </summary>
    List<MapPoint> mobilePoints;
    List<MapPoint> ingamePoints;

    public mapType currentMap;

    public int MaxMissionNum;
	void Awake ()
    {
        single = this;
	}
	void Start ()
    {
        initMap();
        // Invoked by name after 0.5 s, so the point lists stay null until then and every lookup
        // through findIndexFromMobileMap must wait for it.
        Invoke("initMapPoints", 0.5f);
		
	}

    public void initMap()
    {
        for(int i=0;i< miniMaps.Length; i++)
        {
            // Any map whose type is not ingame becomes mobileMap; with several maps of one kind,
            // the last one in the array is kept.
            if(miniMaps[i].type == mapType.ingame)
            {
                ingameMap = miniMaps[i];
            }
            else
            {
                mobileMap = miniMaps[i];
            }
        }
    }

    public void initMapPoints()
    {
        mobilePoints = mobileMap.mapPoints;
        ingamePoints = ingameMap.mapPoints;

        missionCenter.StartSendMissionMessage();
    }

    public void addPoint(MiniMapPoint point)
    {
        for (int i = 0; i < miniMaps.Length; i++)
        {
            miniMaps[i].AddPoint(point);
        }
    }
    public void addTargetPoint(TargetMiniMapPoint point)
    {
        for (int i = 0; i < miniMaps.Length; i++)
        {
            miniMaps[i].addTargetPoint(point);
        }
    }
    public void removeTargetPoint(TargetMiniMapPoint point)
    {
        for (int i = 0; i < miniMaps.Length; i++)
        {
            miniMaps[i].removeTargetPoint(point);
        }
    }
    public void removePoint(MiniMapPoint point)
    {
        for (int i = 0; i < miniMaps.Length; i++)
        {
            miniMaps[i].RemovePoint(point);
        }
    }

    public int findIndexFromMobileMap(MapPoint point)
    {
        // List.IndexOf gives -1 for a point not on the mobile map, and indexing ingamePoints with
        // -1 then throws, so callers must pass a mobile-map point.
        return mobilePoints.IndexOf(point);
    }
    
    public void aotuDragMap(MapPoint point)
    {
        mobileMap.autoDragPosition(point);
    }

    public void receiveMissionPoint(MapPoint point)
    {
        // Example: a mobile point at index 3 updates ingamePoints[3] first, then the mobile point
        // itself.
        ingameMap.receiveMissionPoint(ingamePoints[findIndexFromMobileMap(point)]);
        mobileMap.receiveMissionPoint(point);
    }

    public void noSendMissionPoint(MapPoint point)
    {
        ingameMap.noSendMissionPoint(ingamePoints[findIndexFromMobileMap(point)]);
        mobileMap.noSendMissionPoint(point);
    }

    public void haveMissionNoIsReceived(MapPoint point)
    {
        ingameMap.haveMissionNoIsReceived(ingamePoints[findIndexFromMobileMap(point)]);
        mobileMap.haveMissionNoIsReceived(point);
    }

    public void giveUpMissionPoint(List<MissionBaseNode> missions)
    {
        // An empty list changes nothing; for each mission the mobile-side point is reset directly,
        // then its in-game twin through the index lookup.
        for(int i = 0; i < missions.Count; i++)
        {
            missions[i].mappingMapPoint.haveMissionNoIsReceived();
            ingameMap.haveMissionNoIsReceived(ingamePoints[findIndexFromMobileMap(missions[i].mappingMapPoint)]);
        }
    }

    public void autoDragPlayerPosition()
    {
        mobileMap.autoDragPlayerPosition();
    }
}
