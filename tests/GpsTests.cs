// GPS time and route navigation (JOBS.md part N), and the rules they rest on.
using System.Linq;
using eeGames.Widget;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GpsTests : GameTest
{
    /// <summary>The city's roads as the scene holds them: crosses at the corners of a 200 m square, C0 (0,0)
    /// C1 (200,0) C2 (200,200) C3 (0,200), joined by two-lane streets; each lane a spline from one cross to the
    /// next with a control point every 50 m, 2 m right of the street's middle line.</summary>
    static TrafficNavigation City()
    {
        TrafficNavigation navigation = Place<TrafficNavigation>("TrafficNavigation");
        TrafficCross[] c = new[] { new Vector3(0, 0, 0), new Vector3(200, 0, 0), new Vector3(200, 0, 200), new Vector3(0, 0, 200) }.Select((p, i) =>
        {
            TrafficCross cross = Place<TrafficCross>("Cross" + i, navigation.transform);
            cross.crossIndex = i;
            cross.transform.position = p;
            navigation.crossList.Add(cross);
            return cross;
        }).ToArray();
        for (int i = 0; i < 4; i++)
        {
            TrafficCross a = c[i], b = c[(i + 1) % 4];
            CurvySpline ab = Lane(a, b), ba = Lane(b, a);
            a.directions.Add(new TrafficCrossDirection { cross = b, inConnectRoads = { ab }, outConnectRoads = { ba } });
            b.directions.Add(new TrafficCrossDirection { cross = a, inConnectRoads = { ba }, outConnectRoads = { ab } });
        }
        return navigation;
    }

    static CurvySpline Lane(TrafficCross from, TrafficCross to)
    {
        CurvySpline road = Place<CurvySpline>(from.name + "-" + to.name, from.transform.parent);
        Vector3 a = from.transform.position, b = to.transform.position, d = (b - a).normalized;
        for (int i = 0; i <= 4; i++)
            Place<CurvySplineSegment>("CP" + i, road.transform).transform.position = Vector3.Lerp(a, b, i / 4f) + new Vector3(d.z, 0, -d.x) * 2;
        return road;
    }

    static Transform At(float x, float z, Transform parent = null)
    {
        Transform t = new GameObject("Point").transform;
        t.SetParent(parent, false);
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>The GPS centre over the city's navigation, and the GPS button of the HUD with its time, its
    /// low-time warning and its add-time panel (tween "gps", the daily free button and its mask), and the
    /// forced-grant panel (tween "forcegpsPanel"); the time left is saved before the scene starts.</summary>
    static GpsSystem Gps(float savedTime)
    {
        City();
        PlayerPrefs.SetFloat("gpstime", savedTime);
        GpsControlCenter center = Place<GpsControlCenter>("GpsControlCenter");
        GpsSystem gps = center.gpsSystem = Place<GpsSystem>("GpsSystem", center.transform);
        Transform ui = gps.transform;
        gps.gpsButton = PlaceUI<Image>("GpsButton", ui);
        gps.on = PlaceUI<Text>("On", ui);
        gps.off = PlaceUI<Text>("Off", ui);
        gps.gpsTimePanel = PlaceUI<Image>("TimePanel", ui).gameObject;
        gps.gpsTimeText = PlaceUI<Text>("Time", gps.gpsTimePanel.transform);
        gps.gpsLess = PlaceUI<Image>("Less", ui).gameObject;
        UITween panel = PlaceUI<UITween>("AddTimePanel", ui);
        panel.tweenName = "gps";
        gps.gpsAddTimePanelRoot = panel.gameObject;
        gps.dailyFreeButton = PlaceUI<Button>("DailyFree", panel.transform).gameObject;
        gps.dailyFreeButtonMask = PlaceUI<Image>("DailyFreeMask", panel.transform).gameObject;
        PlaceUI<UITween>("ForcePanel", ui).tweenName = "forcegpsPanel";
        return gps;
    }

    /// <summary>The GPS time a purchase adds, a frame after it.</summary>
    static float Adds(GpsSystem gps, System.Action buy)
    {
        float before = gps.gpsRemainTime;
        buy();
        EngineHost.Frame();
        return gps.gpsRemainTime - before;
    }

    static UITween Tween(string name) { return Object.FindObjectsOfType<UITween>().First(t => t.tweenName == name); }

    [Fact]
    public void N2_gps_time_is_bought_with_coins_an_ad_real_money_and_given_daily_and_by_the_forced_grant()
    {
        GpsSystem gps = Gps(0);
        EngineHost.Frame();
        Assert.False(gps.isReleaseGps);
        Main.Sington().nowCoins = 1200;

        gps.openGpsPanel();
        Assert.True(gps.gpsAddTimePanelRoot.activeSelf && Tween("gps").isShow);
        Assert.Equal(300, Adds(gps, gps.clickBuyCoins), 0);
        Assert.Equal(200, Main.Sington().nowCoins);
        Assert.True(gps.isReleaseGps && Tween("gps").isHide);
        Assert.Contains("AnalyticsEvent: UnlockItemSuccess Gps ByCoins", EngineHost.Log);
        EngineHost.RunFor(1f);
        Assert.False(gps.gpsAddTimePanelRoot.activeSelf);

        Assert.Equal(300, Adds(gps, gps.clickWatchAD), 0);
        Assert.Equal(500, Adds(gps, gps.freeOpenGPS), 0);
        Assert.True(gps.dailyFreeButtonMask.activeSelf && !gps.dailyFreeButton.activeSelf);
        Assert.Equal(300, Adds(gps, gps.forceOpenGPS), 0);
        Assert.True(Tween("forcegpsPanel").isHide);

        gps.clickBuyRealMoney();
        Assert.Contains("Unibiller: purchase of buyGPSKEY not paid", EngineHost.Log);
        Assert.Equal(0, PlayerPrefs.GetInt("isAlwaysGPS"));
        Unibiller.SetPaidForTest("buyGPSKEY", PurchaseType.NonConsumable);
        gps.clickBuyRealMoney();
        Assert.Equal(1, PlayerPrefs.GetInt("isAlwaysGPS"));
        Assert.False(gps.gpsTimePanel.activeSelf);
    }

    /// <summary>A map of the HUD (the in-game map or the phone's) at scale 0.5, world origin at its centre.</summary>
    static MiniMap Map(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        MiniMap map = go.AddComponent<MiniMap>();
        map.type = mapType.ingame;
        map.drager = PlaceUI<ScrollRect>("Drag", go.transform);
        map.map = PlaceUI<Image>("Map", map.drager.transform).rectTransform;
        map.mapImageRoot = PlaceUI<Image>("MapImage", map.map).rectTransform;
        go.SetActive(true);
        return map;
    }

    [Fact]
    public void N3_the_mission_route_is_built_drawn_rerouted_and_deleted_to_the_buildings_entrance()
    {
        GpsSystem gps = Gps(600);
        TrafficNavigation navigation = TrafficNavigation.GetInstance();
        navigation.worldNavigationItems.itemParent = new GameObject("Route").transform;
        navigation.worldNavigationItems.straightItemPrefab = new GameObject("RouteLine");
        MiniMap map = Map("IngameMap"), phone = Map("MobileMap");
        navigation.mapNavigationItems.map = map;
        navigation.mapNavigationItems.straightItemPrefab = PlaceUI<Image>("MapRouteLine");
        Transform building = At(100, 100), car = At(5, 60);
        At(100, 190, building).name = "NavigationPoint";
        building.gameObject.AddComponent<TrafficNavigationSpecialArea>();
        MissionBaseNode mission = Place<MissionBaseNode>("Shop", building);
        mission.missionGrade = MissionGrade.high;
        EngineHost.Frame();

        // Accepting the mission routes the car to it (MissionControlCenter.cs:445-452); GPS is on.
        GpsControlCenter center = GpsControlCenter.single;
        center.changeNavigationPoint(mission, car, mission.transform);
        center.currentNavigationPath = mission.path;
        TrafficNavigationPath path = mission.path;
        Assert.Equal("2,60 2,100 2,150 2,200 0,198 50,198 100,198", Line(path));
        Transform route = navigation.worldNavigationItems.itemParent;
        Assert.Equal(6, route.childCount);
        Assert.True(route.GetChild(0).position == V(2, 80));
        Assert.Equal(4f, route.GetChild(0).localScale.z, 3);
        RectTransform mapRoute = map.NavigationItemParent();
        Assert.Equal(6, mapRoute.childCount);
        Assert.Equal(new Vector2(1, 40), ((RectTransform)mapRoute.GetChild(0)).anchoredPosition);

        // The car turns onto the lane C1->C2: the route is built again from there.
        car.position = V(205, 60);
        EngineHost.Frame();
        Assert.Equal("202,60 202,100 202,150 202,200 200,202 150,202 100,202 100,198", Line(path));
        Assert.Equal(7, route.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        center.changeNavigationPoint(mission, car, mission.transform);
        Assert.Same(path, mission.path);

        center.changeNavigationMap(phone);
        EngineHost.Frame();
        Assert.Equal(0, mapRoute.childCount);
        Assert.Equal(7, phone.NavigationItemParent().childCount);

        center.deletenavigationPath(mission);
        EngineHost.Frame();
        Assert.Null(mission.path);
        Assert.Empty(navigation.targetNavigationList);
        Assert.Equal(0, route.childCount + phone.NavigationItemParent().childCount);
    }

    static Vector3 V(float x, float z) { return new Vector3(x, 0, z); }

    /// <summary>The route's world points as "x,z" pairs (the height is 0).</summary>
    static string Line(TrafficNavigationPath path)
    {
        return string.Join(" ", path.crossPath.worldPathPoints.Select(p => Mathf.Round(p.x) + "," + Mathf.Round(p.z)));
    }

    [Fact]
    public void N4_the_road_distance_runs_along_the_lanes_through_the_crosses_and_leaves_no_route()
    {
        Gps(0);
        TrafficNavigation navigation = TrafficNavigation.GetInstance();
        // From the lane C0->C1 at x 60 round C1 and C2 to the lane C2->C3 at x 60.
        float distance = GpsControlCenter.single.getNavigationDistance(At(60, -5), At(60, 205));
        Assert.Equal(480 + 4 * Mathf.Sqrt(2), distance, 2);
        Assert.Empty(navigation.targetNavigationList);
    }
}
