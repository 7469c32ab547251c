// GPS time and route navigation, and the rules they rest on.
using System.Linq;
using eeGames.Widget;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds a small road network and a GPS HUD from scratch, then checks the GPS countdown, the ways
/// of adding time, what survives a restart, and how mission routes are built, drawn, rerouted,
/// moved between maps and measured. City and Lane lay out four crosses and eight one-way lanes, At
/// places bare points, Shop puts a mission behind an entrance, and Gps adds the HUD objects with
/// the fields GpsSystem is given. Most tests call Gps first, because it also builds the city. Each
/// test then advances the engine by frames or seconds (EngineHost.Frame, RunFor) before asserting.
/// Expected coordinates and distances come straight from the lane geometry below.
/// </summary>
public class GpsTests : GameTest
{
    /// <summary>The city's roads as the scene holds them: crosses at the corners of a 200 m square, C0 (0,0)
    /// C1 (200,0) C2 (200,200) C3 (0,200), joined by two-lane streets; each lane a spline from one cross to the
    /// next with a control point every 50 m, 2 m right of the street's middle line. Routes are drawn in the
    /// world under "Route" with one line item a part.</summary>
    static TrafficNavigation City()
    {
        // Route items are created under the "Route" object, which Drawn counts.
        TrafficNavigation navigation = Place<TrafficNavigation>("TrafficNavigation");
        navigation.worldNavigationItems.itemParent = new GameObject("Route").transform;
        navigation.worldNavigationItems.straightItemPrefab = new GameObject("RouteLine");
        // The Select index becomes crossIndex, so Cross0..Cross3 match C0..C3 and their order in
        // crossList.
        TrafficCross[] c = new[] { new Vector3(0, 0, 0), new Vector3(200, 0, 0), new Vector3(200, 0, 200), new Vector3(0, 0, 200) }.Select((p, i) =>
        {
            TrafficCross cross = Place<TrafficCross>("Cross" + i, navigation.transform);
            cross.crossIndex = i;
            cross.transform.position = p;
            navigation.crossList.Add(cross);
            return cross;
        }).ToArray();
        // The index (i + 1) % 4 closes the square: at i = 3 it joins C3 back to C0, so each cross
        // ends up with exactly two directions, one per neighbour.
        for (int i = 0; i < 4; i++)
        {
            TrafficCross a = c[i], b = c[(i + 1) % 4];
            CurvySpline ab = Lane(a, b), ba = Lane(b, a);
            // Each direction holds the lane leaving the cross and the lane arriving at it, so both
            // ends of a street refer to the same two splines with the roles swapped.
            a.directions.Add(new TrafficCrossDirection { cross = b, inConnectRoads = { ab }, outConnectRoads = { ba } });
            b.directions.Add(new TrafficCrossDirection { cross = a, inConnectRoads = { ba }, outConnectRoads = { ab } });
        }
        return navigation;
    }

    static CurvySpline Lane(TrafficCross from, TrafficCross to)
    {
        // Lanes hang under the navigation object, beside the crosses rather than under them.
        CurvySpline road = Place<CurvySpline>(from.name + "-" + to.name, from.transform.parent);
        Vector3 a = from.transform.position, b = to.transform.position, d = (b - a).normalized;
        // Five control points per 200 m side give one every 50 m. The offset (d.z, 0, -d.x) * 2
        // lies 2 m to the right of travel. For example, C0->C1 has d = (1,0,0), so its lane runs
        // at z = -2; C0->C3 has d = (0,0,1), so x = 2; C3->C2 gives z = 198; C1->C2 gives x = 202;
        // C2->C3 gives z = 202.
        for (int i = 0; i <= 4; i++)
            Place<CurvySplineSegment>("CP" + i, road.transform).transform.position = Vector3.Lerp(a, b, i / 4f) + new Vector3(d.z, 0, -d.x) * 2;
        return road;
    }

    static Transform At(float x, float z, Transform parent = null)
    {
        // The position is set after parenting and in world space, so the given x and z are world
        // coordinates even under a parent.
        Transform t = new GameObject("Point").transform;
        t.SetParent(parent, false);
        t.position = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>The GPS centre over the city's navigation, and the GPS button of the HUD with its time, its
    /// low-time warning and its add-time panel (tween "gps", the daily free button and its mask), and the
    /// forced-grant panel (tween "forcegpsPanel"); the time left is saved before the scene starts.</summary>
    static GpsSystem Gps(float savedTime = -1)
    {
        City();
        // The default of -1 writes nothing. After Restart this lets Gps() read whatever time the
        // earlier run saved.
        if (savedTime >= 0) PlayerPrefs.SetFloat("gpstime", savedTime);
        GpsControlCenter center = Place<GpsControlCenter>("GpsControlCenter");
        // The chained assignment hands the same GpsSystem to the centre's field and to the caller.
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
        // Time that the purchase adds only after a frame is still counted, because the difference
        // is read after EngineHost.Frame.
        float before = gps.gpsRemainTime;
        buy();
        EngineHost.Frame();
        return gps.gpsRemainTime - before;
    }

    /// <summary>
    /// First throws if no tween has the name. The tween must therefore exist, active or not, when
    /// this is called.
    /// </summary>
    static UITween Tween(string name) { return Object.FindObjectsOfType<UITween>().First(t => t.tweenName == name); }

    /// <summary>A shop's mission node inside its building at (100,100), whose entrance is at (100,190) by the
    /// street C2-C3.</summary>
    static MissionBaseNode Shop()
    {
        Transform building = At(100, 100);
        At(100, 190, building).name = "NavigationPoint";
        building.gameObject.AddComponent<TrafficNavigationSpecialArea>();
        MissionBaseNode mission = Place<MissionBaseNode>("Shop", building);
        mission.missionGrade = MissionGrade.high;
        return mission;
    }

    /// <summary>
    /// Only active children are counted, so route items that are hidden but kept do not count here.
    /// The test N3 checks childCount instead, to see that items are destroyed.
    /// </summary>
    static int Drawn() { return GameObject.Find("Route").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf); }

    /// <summary>A map of the HUD (the in-game map or the phone's) at scale 0.5, world origin at its centre.</summary>
    static MiniMap Map(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // The component is added while the object is inactive, and drager, map and mapImageRoot
        // are filled before SetActive(true), so the map wakes with them set.
        go.SetActive(false);
        MiniMap map = go.AddComponent<MiniMap>();
        map.type = mapType.ingame;
        map.drager = PlaceUI<ScrollRect>("Drag", go.transform);
        map.map = PlaceUI<Image>("Map", map.drager.transform).rectTransform;
        map.mapImageRoot = PlaceUI<Image>("MapImage", map.map).rectTransform;
        go.SetActive(true);
        return map;
    }

    static Vector3 V(float x, float z) { return new Vector3(x, 0, z); }

    /// <summary>The route's world points as "x,z" pairs (the height is 0).</summary>
    static string Line(TrafficNavigationPath path)
    {
        // Rounding makes the 2 m lane offsets compare as whole numbers, e.g. "2,60" for the point
        // beside the car at (5,60).
        return string.Join(" ", path.crossPath.worldPathPoints.Select(p => Mathf.Round(p.x) + "," + Mathf.Round(p.z)));
    }

    [Fact]
    public void N1_gps_time_counts_down_is_kept_and_the_gps_button_turns_the_route_off_and_on()
    {
        GpsSystem gps = Gps(45);
        GpsStateCheck state = Place<GpsStateCheck>();
        GameObject on = new GameObject("GpsOn"), off = new GameObject("GpsOff");
        state.gpsOnFlags.Add(on);
        state.gpsOffFlags.Add(off);
        Main.Sington().GetUserData().nowlevel = 2; // no tip pauses the countdown
        DrivingScene scene = Scenes.Driving();
        // (5,60) is 3 m beside lane C0->C3 (x = 2), the same start as the car in N3.
        scene.spawn.transform.position = V(5, 60);
        EngineHost.RunFor(5f);
        Assert.True(gps.isReleaseGps && on.activeSelf && !off.activeSelf);
        // 45 s saved minus 5 s run leaves 40, both in PlayerPrefs and on the clock text.
        Assert.Equal(40f, PlayerPrefs.GetFloat("gpstime"), 0);
        Assert.Equal("00:40", gps.gpsTimeText.text);
        GpsControlCenter center = GpsControlCenter.single;
        MissionBaseNode mission = Shop();
        center.changeNavigationPoint(mission, scene.bike.transform, mission.transform);
        center.currentNavigationPath = mission.path;
        // The route has 7 points (2,60 up to 100,198 as in N3), which gives 6 line items.
        Assert.Equal(6, Drawn());

        gps.openGpsPanel();
        EngineHost.RunFor(2f);
        Assert.True(!gps.isReleaseGps && !on.activeSelf && off.activeSelf);
        Assert.Equal(0, Drawn());
        // With the GPS off for 2 s the time stays at 40: the countdown is paused and the route is
        // hidden.
        Assert.Equal(40f, gps.gpsRemainTime, 0);

        gps.openGpsPanel();
        EngineHost.RunFor(2f);
        Assert.Equal(6, Drawn());
        // Switched back on, 2 s pass, so 40 - 2 = 38.
        Assert.Equal(38f, gps.gpsRemainTime, 0);
        Assert.False(gps.gpsLess.activeSelf);
        EngineHost.RunFor(10f);
        // The warning is still hidden at 38 s but shows at 28 s left.
        Assert.True(gps.gpsLess.activeSelf);

        EngineHost.RunFor(40f);
        Assert.False(gps.isReleaseGps);
        Assert.Equal(0, Drawn());
        // 28 s left plus 40 s run reaches zero. The GPS goes off, the route is cleared and the
        // saved time is 0.
        Assert.Equal(0f, PlayerPrefs.GetFloat("gpstime"));
    }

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
        // 1200 - 200 shows the 300 s cost 1000 coins.
        Assert.Equal(200, Main.Sington().nowCoins);
        Assert.True(gps.isReleaseGps && Tween("gps").isHide);
        Assert.Contains("AnalyticsEvent: UnlockItemSuccess Gps ByCoins", EngineHost.Log);
        EngineHost.RunFor(1f);
        Assert.False(gps.gpsAddTimePanelRoot.activeSelf);

        Assert.Equal(300, Adds(gps, gps.clickWatchAD), 0);
        // The daily free grant adds 500 s; the ad and the forced grant add 300 s each.
        Assert.Equal(500, Adds(gps, gps.freeOpenGPS), 0);
        Assert.True(gps.dailyFreeButtonMask.activeSelf && !gps.dailyFreeButton.activeSelf);
        Assert.Equal(300, Adds(gps, gps.forceOpenGPS), 0);
        Assert.True(Tween("forcegpsPanel").isHide);

        gps.clickBuyRealMoney();
        // An unpaid purchase changes nothing. Only after SetPaidForTest marks buyGPSKEY paid does
        // the permanent flag get saved and the time panel hide.
        Assert.Contains("Unibiller: purchase of buyGPSKEY not paid", EngineHost.Log);
        Assert.Equal(0, PlayerPrefs.GetInt("isAlwaysGPS"));
        Unibiller.SetPaidForTest("buyGPSKEY", PurchaseType.NonConsumable);
        gps.clickBuyRealMoney();
        Assert.Equal(1, PlayerPrefs.GetInt("isAlwaysGPS"));
        Assert.False(gps.gpsTimePanel.activeSelf);
    }

    [Fact]
    public void N3_the_mission_route_is_built_drawn_rerouted_and_deleted_to_the_buildings_entrance()
    {
        Gps(600);
        TrafficNavigation navigation = TrafficNavigation.GetInstance();
        MiniMap map = Map("IngameMap"), phone = Map("MobileMap");
        navigation.mapNavigationItems.map = map;
        navigation.mapNavigationItems.straightItemPrefab = PlaceUI<Image>("MapRouteLine");
        Transform car = At(5, 60);
        MissionBaseNode mission = Shop();
        EngineHost.Frame();

        // Accepting the mission routes the car to it (MissionControlCenter.cs:445-452); GPS is on.
        GpsControlCenter center = GpsControlCenter.single;
        center.changeNavigationPoint(mission, car, mission.transform);
        center.currentNavigationPath = mission.path;
        TrafficNavigationPath path = mission.path;
        // The route starts at the car's point on lane C0->C3 and follows its control points to C3
        // at (2,200). It crosses to (0,198), the start of lane C3->C2, and ends at (100,198), the
        // lane point beside the entrance at (100,190).
        Assert.Equal("2,60 2,100 2,150 2,200 0,198 50,198 100,198", Line(path));
        Transform route = navigation.worldNavigationItems.itemParent;
        Assert.Equal(6, Drawn());
        // The first world item sits at the middle of the first segment, (2,60)-(2,100).
        Assert.True(route.GetChild(0).position == V(2, 80));
        Assert.Equal(4f, route.GetChild(0).localScale.z, 3);
        RectTransform mapRoute = map.NavigationItemParent();
        Assert.Equal(6, mapRoute.childCount);
        // At map scale 0.5 the world point (2,80) maps to (1,40); at scale 1 it becomes (2,80).
        Assert.Equal(new Vector2(1, 40), ((RectTransform)mapRoute.GetChild(0)).anchoredPosition);
        map.scale = 1;
        EngineHost.Frame();
        Assert.Equal(new Vector2(2, 80), ((RectTransform)mapRoute.GetChild(0)).anchoredPosition);

        // The car drives on along its lane, then turns onto the lane C1->C2: the route follows.
        car.position = V(5, 120);
        EngineHost.Frame();
        // Moving ahead on the same lane only drops the points already passed.
        Assert.Equal("2,120 2,150 2,200 0,198 50,198 100,198", Line(path));
        car.position = V(205, 60);
        EngineHost.Frame();
        // From (205,60) on lane C1->C2 (x = 202) the route rounds C2 onto lane C2->C3 (z = 202)
        // and ends beside the entrance. That is 8 points, hence 7 items.
        Assert.Equal("202,60 202,100 202,150 202,200 200,202 150,202 100,202 100,198", Line(path));
        Assert.Equal(7, Drawn());
        center.changeNavigationPoint(mission, car, mission.transform);
        // Asking again for the same mission reuses its existing path object.
        Assert.Same(path, mission.path);

        center.changeNavigationMap(phone);
        EngineHost.Frame();
        Assert.Equal(0, mapRoute.childCount);
        // Changing maps moves the drawn items: the in-game map is left empty and the phone gets
        // all 7.
        Assert.Equal(7, phone.NavigationItemParent().childCount);

        center.deletenavigationPath(mission);
        EngineHost.Frame();
        Assert.Null(mission.path);
        Assert.Empty(navigation.targetNavigationList);
        Assert.Equal(0, route.childCount + phone.NavigationItemParent().childCount);
        // No run of crosses leaves the route empty, not broken.
        path.CaculatePath(null);
        Assert.False(path.CheckPointCrossError());
    }

    [Fact]
    public void N4_the_road_distance_runs_along_the_lanes_through_the_crosses_and_leaves_no_route()
    {
        Gps(0);
        TrafficNavigation navigation = TrafficNavigation.GetInstance();
        // From the lane C0->C1 at x 60 round C1 and C2 to the lane C2->C3 at x 60.
        float distance = GpsControlCenter.single.getNavigationDistance(At(60, -5), At(60, 205));
        // 140 m along z = -2 to C1, 2√2 m across to (202,0), 200 m up x = 202, 2√2 m across to
        // (200,202), and 140 m back to x = 60. Total: 480 + 4√2.
        Assert.Equal(480 + 4 * Mathf.Sqrt(2), distance, 2);
        // Measuring a distance registers no navigation target.
        Assert.Empty(navigation.targetNavigationList);
    }

    [Fact]
    public void GPS_a_running_countdown_is_not_doubled_by_the_button_nor_switches_off_permanent_gps()
    {
        GpsSystem gps = Gps(40);
        Scenes.Driving();
        EngineHost.Frame();
        gps.openGpsPanel();
        gps.openGpsPanel();
        EngineHost.RunFor(2f);
        // The second call inside the same frame must not leave the countdown running twice: 40 - 2
        // = 38.
        Assert.Equal(38f, gps.gpsRemainTime, 0);

        gps.gpsRemainTime = 1;
        Unibiller.SetPaidForTest("buyGPSKEY", PurchaseType.NonConsumable);
        gps.clickBuyRealMoney();
        EngineHost.RunFor(3f);
        // Permanent GPS bought with 1 s left keeps the GPS and navigation on after the 3 s that
        // would have used up the time.
        Assert.True(gps.isReleaseGps && GpsControlCenter.single.isOpenNavigation);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void GPS_at_zero_stays_on_until_the_mission_in_hand_ends()
    {
        GpsSystem gps = Gps(2);
        DrivingScene scene = Scenes.Driving();
        scene.missions.doingMisson = true;
        EngineHost.RunFor(4f);
        // At zero the GPS stays on while doingMisson is set; 0.2 s after it clears, both the GPS
        // and navigation are off.
        Assert.True(gps.isReleaseGps);
        Assert.Equal(0f, gps.gpsRemainTime);
        scene.missions.doingMisson = false;
        EngineHost.RunFor(0.2f);
        Assert.False(gps.isReleaseGps || GpsControlCenter.single.isOpenNavigation);
    }

    [Fact]
    public void GPS_time_left_the_days_free_claim_and_permanent_gps_are_kept_across_a_restart()
    {
        GpsSystem gps = Gps(100);
        EngineHost.Frame();
        gps.freeOpenGPS();
        EngineHost.RunFor(1f);
        Restart();
        gps = Gps();
        EngineHost.Frame();
        Assert.True(gps.isReleaseGps);
        // 100 saved plus 500 daily, minus 1 s run, gives 599, read back by Gps() without writing a
        // time.
        Assert.Equal(599f, gps.gpsRemainTime, 0);
        // The mask still shows after the restart, so the day's claim is remembered.
        Assert.True(gps.dailyFreeButtonMask.activeSelf && !gps.dailyFreeButton.activeSelf);

        PlayerPrefs.SetInt("isAlwaysGPS", 1);
        Restart();
        gps = Gps(0);
        EngineHost.Frame();
        Assert.True(gps.isReleaseGps);
        // With isAlwaysGPS saved, the GPS is on even at 0 s and the time panel hides.
        Assert.False(gps.gpsTimePanel.activeSelf);
    }

    [Fact]
    public void GPS_without_the_coins_the_shop_opens_and_no_time_is_added()
    {
        GpsSystem gps = Gps(0);
        EngineHost.Frame();
        gps.clickBuyCoins();
        // The coins stay at 500 and no time is added; the test expects the "ShopPanle" object to
        // be found instead.
        Assert.Equal(500, Main.Sington().nowCoins);
        Assert.Equal(0f, gps.gpsRemainTime);
        Assert.NotNull(GameObject.Find("ShopPanle"));
    }

    [Fact]
    public void N4_a_point_behind_on_the_same_lane_is_reached_by_turning_across_and_the_nearer_cross_is_kept()
    {
        Gps(0);
        GpsControlCenter center = GpsControlCenter.single;
        // 80 m back along the lane C1->C0 with the 4 m crossings at both ends.
        Assert.Equal(88f, center.getNavigationDistance(At(140, -5), At(60, -5)), 2);
        // The street C0-C1 joins both crosses of the path C1-C0; C0 is the nearer, so the route turns at once.
        Assert.Equal(164 + 2 * Mathf.Sqrt(2), center.getNavigationDistance(At(60, -5), At(5, 100)), 2);
    }
}
