/*
 * Scene-wide singleton that wraps a TrafficNavigation instance. It creates, reroutes and deletes
 * navigation paths for missions, measures route lengths, and switches how paths are displayed when
 * GPS is turned on or off. Awake publishes the instance through single, so other components should
 * read it from Start onward. In openNavigationSystem, only the path equal to currentNavigationPath
 * that starts at the user's car keeps the active option; every other path is set to None.
 */
using UnityEngine;

/// <summary>
/// GPS系统的全局控制
/// </summary>
public class GpsControlCenter : MonoBehaviour
{

    [SerializeField]
    private TrafficNavigation _navigation;

    /// <summary>
    /// If nothing was assigned in the inspector, the getter fetches TrafficNavigation.GetInstance
    /// on first read and caches it.
    /// </summary>
    public TrafficNavigation navigation
    {
        set { _navigation = value; }
        get
        {
            if (_navigation == null)
            {
                _navigation = TrafficNavigation.GetInstance();
            }
            return _navigation;
        }
    }

    /// <summary>
    /// 单例
    /// </summary>
    public static GpsControlCenter single;
    /// <summary>
    /// 当前导航设置（无导航无显示；只有路径线；箭头导航？）
    /// </summary>
    public NavigationOption currentNavigationOption;
    /// <summary>
    /// 导航系统，负责gps按钮显示等
    /// </summary>
    public GpsSystem gpsSystem;
    /// <summary>
    /// The display option applied when GPS is switched on; currentNavigationOption holds the option
    /// in use right now.
    /// </summary>
    public NavigationOption targetNavigationOption = NavigationOption.Both;
    /// <summary>
    /// 导航是否开启
    /// </summary>
    public bool isOpenNavigation;

    public TrafficNavigationPath currentNavigationPath;

    void Awake()
    {
        single = this;
    }

    void Start()
    {
        navigation = TrafficNavigation.GetInstance();

        if (navigation == null)
        {
            return;
        }

        ClearNavigations();
    }

    private void ClearNavigations()
    {
        if (navigation != null)
        {
            // i-- followed by i++ leaves i at 0, so every pass deletes whatever path is currently
            // first in the list.
            for (int i = 0; i < navigation.targetNavigationList.Count; i--, i++)
            {
                navigation.DeleteNavigation(navigation.targetNavigationList[i]);
            }
        }
    }

    public float getNavigationDistance(Transform startpoint, Transform targetPoint)
    {

        // A temporary path is built only to read its length, then deleted so it does not stay in
        // the navigation list.
        TrafficNavigationPath path = navigation.AddNavigation(startpoint, targetPoint);

        float trackLength = getPathDistance(path);

        navigation.DeleteNavigation(path);

        return trackLength;
    }

    // 场景跳转时更换minimap父物体
    public void changeNavigationMap(MiniMap map)
    {
        for (int i = 0; i < navigation.targetNavigationList.Count; i++)
        {
            navigation.ChangeNavigationMapParent(navigation.targetNavigationList[i], map);
        }
    }


    public void changeNavigationPoint(MissionBaseNode mission, Transform startpoint, Transform targetPoint)
    {
        Debug.Log("changeNavigationPoint " + (mission.path == null) + " --> Time " + Time.time);
        // A new path is created if the mission has none or its path is no longer in the navigation
        // list; otherwise the existing path is rerouted.
        if (mission.path == null || !navigation.targetNavigationList.Contains(mission.path))
        {

            mission.path = navigation.AddNavigation(startpoint, targetPoint, currentNavigationOption);
        }
        else
        {
            changeNavigationPoint(mission.path, startpoint, targetPoint);


        }
    }

    public void changeNavigationPoint(TrafficNavigationPath navigationPath, Transform startpoint, Transform targetPoint)
    {
        // The current option is copied onto the path first, so the rerouted path uses the present
        // GPS display setting.
        navigationPath.navigationOption = currentNavigationOption;
        navigationPath = navigation.ChangeNavigationPoint(navigationPath, startpoint, targetPoint);
    }

    public void deletenavigationPath(MissionBaseNode mission)
    {
        if (mission == null)
        {
            Debug.LogError("Null Target Mission", gameObject);

            return;
        }
        else if (mission.path == null)
        {
            // A missing path only logs an error; deletion is still attempted and mission.path is
            // then cleared.
            Debug.LogError("Null Target Mission Path ", mission.gameObject);
        }

        deletenavigationPath(mission.path);

        mission.path = null;
    }
    public void deletenavigationPath(TrafficNavigationPath navigationPath)
    {

        navigation.DeleteNavigation(navigationPath);
    }

    public float getPathDistance(TrafficNavigationPath path)
    {
        return path.crossPath.GetWorldPathLength(false);
    }

    public void openNavigationSystem(bool isopen)
    {

        isOpenNavigation = isopen;

        if (isopen)
        {
            currentNavigationOption = targetNavigationOption;
        }
        else
        {
            currentNavigationOption = NavigationOption.None;
        }

        // Only the path equal to currentNavigationPath whose source is the user's car gets the new
        // option and a refresh; all others get None, even when GPS is on.
        for (int i = 0; i < navigation.targetNavigationList.Count; i++)
        {
            if (navigation.targetNavigationList[i] == currentNavigationPath && navigation.targetNavigationList[i].sourcePoint.point == CarParkGameRule.instanse.userCar.transform)
            {
                Debug.Log("currentNavigationPath Index :" + i + " --> Target Option: " + currentNavigationOption + " --> Time " + Time.time, gameObject);

                navigation.targetNavigationList[i].navigationOption = currentNavigationOption;
                navigation.targetNavigationList[i].FreshPathNavigation();
            }
            else
            {
                navigation.targetNavigationList[i].navigationOption = NavigationOption.None;
            }
        }

    }

}
