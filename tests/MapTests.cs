// Maps: the in-game map and the phone map with their markers, open/close, zoom, area tiles,
// mission marker states, delivery targets and the 3-D mission arrow; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds the driving scene's two mission maps in code and checks how world points become markers:
/// placed, turned, held at the panel edge, hidden out of range, joining and leaving, zoomed, under
/// area tiles, coloured by mission state, as delivery targets, and the 3-D mission arrow. Scene
/// assembles the maps, the map centre, the mission centre and a bike with two shops, while Map
/// builds one panel. Wake fills fields on an inactive object before activating it, so each
/// component wakes configured. Marker pairs a world point with its marker by index, which needs
/// each map's points and mapPoints kept in the same order.
/// </summary>
public class MapTests : GameTest
{
    /// <summary>
    /// Filled by Scene; tests that build their own map leave these unset.
    /// </summary>
    MapControlCenter centre;
    MissionMiniMap ingame, phone;
    MiniMapPoint car, shopA, shopB;

    /// <summary>A component whose inspector fields are set before it wakes, as a scene loads it.</summary>
    static T Wake<T>(GameObject go, Action<T> fields) where T : Component
    {
        // Deactivating first holds back the new component's Awake and OnEnable until fields has
        // run; reactivating then wakes it with them set.
        go.SetActive(false);
        T c = go.AddComponent<T>();
        fields(c);
        go.SetActive(true);
        return c;
    }

    static RectTransform Rect(string name, Transform parent, float x = 0, float y = 0)
    {
        // anchoredPosition is taken from the parent's anchors; the limits use it to sit 80 off the
        // panel's middle.
        RectTransform r = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
        r.SetParent(parent, false);
        r.anchoredPosition = new Vector2(x, y);
        return r;
    }

    /// <summary>A map panel 160x160 (drag surface, centre, map, map image; limits 80 from the middle).</summary>
    static T Map<T>(mapType type, string name, Action<T> fields = null) where T : MiniMap
    {
        // No parent, so the panel is a root UI object; 160 by 160 with limits at ±80 puts each
        // limit on an edge.
        RectTransform panel = Rect(name, null);
        panel.sizeDelta = new Vector2(160, 160);
        ScrollRect drager = PlaceUI<ScrollRect>("Drager", panel);
        // Map, nested in Center, is the ScrollRect content; the map moves Map to centre the player
        // and turns Center with the heading, as P1 reads both.
        RectTransform centre = Rect("Center", drager.transform), map = Rect("Map", centre);
        drager.content = map;
        return Wake<T>(panel.gameObject, m =>
        {
            m.type = type;
            m.drager = drager;
            m.center = centre;
            m.map = map;
            m.mapImageRoot = Rect("MapImage", map);
            // Top, Bottom, Left, Right in that order; a marker beyond them is held at the edge, as
            // P1 shows with the phone marker at x 80.
            m.limits = new Transform[] { Rect("Top", panel, 0, 80), Rect("Bottom", panel, 0, -80), Rect("Left", panel, -80), Rect("Right", panel, 80) };
            m.closeButton = PlaceUI<Button>("Close", panel);
            m.openFlags = new[] { Rect("OpenFlag", panel).gameObject };
            m.closeFlags = new[] { Rect("CloseFlag", panel).gameObject };
            // Points farther than 100 from the player hide only on maps with
            // disactiveOutRangePoints set.
            m.range = 100;
            // Runs last, so a test can override any value set above.
            if (fields != null) fields(m);
        });
    }

    static GameObject MarkerPrefab<T>() where T : MapPoint
    {
        // A scene object used as the prefab each map copies for a point.
        T p = PlaceUI<T>(typeof(T).Name);
        p.pointImg = PlaceUI<Image>("Point", p.transform);
        p.receiveImg = PlaceUI<Image>("Receive", p.transform);
        // One colour per mission state, so P5 can read the state from a marker's two images.
        p.isReceivedPointColor = Color.green;
        p.isReceivedColor = Color.yellow;
        p.NoSendPointColor = Color.grey;
        p.IsReceivedByOtherPointColor = Color.red;
        p.NoReceivedColor = Color.white;
        return p.gameObject;
    }

    static MiniMapPoint Point(string name, float x, float z, MiniMapPoint.MiniPointType type = MiniMapPoint.MiniPointType.Other)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, z);
        // Every point but the player carries a medium mission node, which gives the shops mission
        // states and mapping markers.
        if (type != MiniMapPoint.MiniPointType.Player) go.AddComponent<MissionBaseNode>().missionGrade = MissionGrade.medium;
        MiniMapPoint p = go.AddComponent<MiniMapPoint>();
        p.type = type;
        return p;
    }

    /// <summary>
    /// The driving scene's maps: the map centre, the in-game map (follows and turns with the player, hides far
    /// points) and the phone map, the mission centre whose mission list gives the icons, the player's bike
    /// at (10, 0, 20) heading east and two shops, A pinned (alwaysShow) at x 400, B not pinned at x 600.
    /// </summary>
    void Scene()
    {
        // Marks ingame as the loaded scene before any component wakes.
        UnityEngine.SceneManagement.SceneManager.SetLoadedScene("ingame");
        GameObject marker = MarkerPrefab<MapPoint>(), target = MarkerPrefab<TargetMapPoint>();
        // Only the in-game map follows and turns with the player and hides far points; the phone
        // map keeps the defaults.
        ingame = Map<MissionMiniMap>(mapType.ingame, "IngameMap", m => { m.mapPointPrefab = marker; m.targetMapPointPrefab = target; m.followPlayer = m.isAngleFollowPlayer = m.disactiveOutRangePoints = true; });
        phone = Map<MissionMiniMap>(mapType.mobileMap, "PhoneMap", m => { m.mapPointPrefab = marker; m.targetMapPointPrefab = target; });
        centre = Place<MapControlCenter>();
        centre.miniMaps = new[] { ingame, phone };
        // The mission centre needs a spawn root and at least one icon; one empty sprite is enough.
        centre.missionCenter = Wake<MissionControlCenter>(new GameObject("MissionControlCenter"), m => { m.spawnPoints = new GameObject("SpawnPoints"); m.missionIconList.Add(new Sprite()); });
        Place<Missions>();
        car = Point("Bike", 10, 20, MiniMapPoint.MiniPointType.Player);
        // Yaw 90 turns the bike to face +x.
        car.transform.eulerAngles = new Vector3(0, 90, 0);
        shopA = Point("ShopA", 400, 0);
        shopB = Point("ShopB", 600, 0);
        // Of the two shops, only B can be hidden by range on the in-game map.
        shopB.alwaysShow = false;
    }

    /// <summary>
    /// IndexOf returns −1 for a point the map no longer holds, and the indexer then throws.
    /// </summary>
    static MapPoint Marker(MissionMiniMap map, MiniMapPoint point) { return map.mapPoints[map.points.IndexOf(point)]; }

    [Fact]
    public void P1_markers_follow_turn_clamp_and_hide_with_the_world_points()
    {
        Scene();
        // Two frames before reading, so the markers are created and placed.
        EngineHost.Frames(2);
        MapPoint bike = Marker(ingame, car);
        // At a map scale of 0.5 the bike at world (10, 20) sits at (5, 10), and the map is moved
        // by the opposite, (−5, −10), to keep the bike centred.
        Assert.Equal(new Vector3(5, 10, 0), bike.transform.localPosition);
        // Heading 90 gives the marker a z of 270 (−90), while the centre turns 90 to keep the
        // heading up.
        Assert.Equal(270f, bike.transform.localEulerAngles.z, 3);
        Assert.Equal(new Vector2(-5, -10), ingame.map.anchoredPosition);
        Assert.Equal(90f, ingame.center.localEulerAngles.z, 3);
        // Shop B is 590 from the bike, past the range of 100, so it hides; shop A shows at 400 ×
        // 0.5 = 200.
        Assert.False(Marker(ingame, shopB).gameObject.activeSelf);
        Assert.Equal(new Vector3(200, 0, 0), Marker(ingame, shopA).transform.localPosition);

        // On the phone map shop A's marker is held at the Right limit, world x 80.
        MapPoint a = Marker(phone, shopA);
        Assert.Equal(80f, a.transform.position.x, 3);
        Assert.Equal(270f, a.transform.localEulerAngles.z, 3);

        // Now exactly 100 away, equal to the range, and the marker shows again.
        car.transform.position = new Vector3(500, 0, 0);
        EngineHost.Frame();
        Assert.True(Marker(ingame, shopB).gameObject.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Points_hidden_shown_or_destroyed_leave_and_rejoin_both_maps_in_step()
    {
        Scene();
        EngineHost.Frames(2);
        MapPoint a = Marker(ingame, shopA);
        // Hiding drops the point and destroys its marker by the next frame; the lists close up so
        // indices still pair.
        shopA.HidePoint();
        EngineHost.Frame();
        Assert.True(a == null);
        Assert.Equal(new[] { "Bike", "ShopB" }, ingame.mapPoints.ConvertAll(p => p.name));
        // Shop B at 600 × 0.5 = 300 on the phone map, which does not follow the player.
        Assert.Equal(new Vector3(300, 0, 0), Marker(phone, shopB).transform.localPosition);

        shopA.ShowPoint();
        // Destroying only the MiniMapPoint component is enough for both maps to drop the point.
        UnityEngine.Object.Destroy(shopB);
        EngineHost.Frame();
        Assert.Equal(new[] { "Bike", "ShopA" }, phone.mapPoints.ConvertAll(p => p.name));
        Assert.Equal(2, ingame.mapPoints.Count);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void P2_a_tap_opens_the_big_map_with_time_frozen_and_the_close_button_closes_it()
    {
        // A map of its own with no player or points, set to stop time while open.
        MissionMiniMap map = Map<MissionMiniMap>(mapType.closemap, "Map", m => m.setTimeScale = true);
        RectTransform panel = map.GetComponent<RectTransform>();
        EngineHost.Frame();
        // A press on the closed panel opens it; 0.6 s lets the size and position animation end.
        map.OnPointerDown(new PointerEventData(null));
        EngineHost.RunFor(0.6f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(map.openMapSize, panel.sizeDelta);
        Assert.Equal(map.openMapAnchorPosition, panel.anchoredPosition);
        Assert.Equal(map.openMapScale, map.scale);
        Assert.True(map.drager.enabled && map.closeButton.gameObject.activeSelf && map.closeFlags[0].activeSelf);
        Assert.False(map.openFlags[0].activeSelf);

        // Closing restores time, the 160 by 160 size and the close scale, and swaps the flags
        // back.
        map.closeButton.OnPointerClick(null);
        EngineHost.RunFor(0.6f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new Vector2(160, 160), panel.sizeDelta);
        Assert.Equal(map.closeMapScale, map.scale);
        Assert.False(map.drager.enabled || map.closeButton.gameObject.activeSelf || map.closeFlags[0].activeSelf);
        Assert.True(map.openFlags[0].activeSelf);
    }

    [Fact]
    public void P3_zoom_is_clamped_shown_on_the_buttons_and_kept_per_map_across_a_restart()
    {
        Scene();
        Button zoomIn = PlaceUI<Button>("ZoomIn"), zoomOut = PlaceUI<Button>("ZoomOut");
        // The buttons in the close-map zoom configuration show whether zooming further in or out
        // is still possible.
        ingame.closeMapScaleZoomConfiguration.zoomInButtons.Add(zoomIn);
        ingame.closeMapScaleZoomConfiguration.zoomOutButtons.Add(zoomOut);
        EngineHost.Frame();
        // The big-map zoom leaves the closed map's scale alone; the close-map step brings it to
        // its lower bound of 0.2, where only zooming in remains possible.
        ingame.ZoomBigMap(1);
        ingame.ZoomCloseMap(-2);
        EngineHost.Frame();
        Assert.Equal(0.2f, ingame.scale, 4);
        // The scale is applied to the map image root, not to the panel.
        Assert.Equal(Vector3.one * 0.2f, ingame.mapImageRoot.localScale);
        Assert.True(zoomIn.interactable);
        Assert.False(zoomOut.interactable);

        // After a restart the in-game map comes back at its stored 0.2 while the phone map keeps
        // 0.5, so zoom is stored for each map.
        Restart();
        Scene();
        Assert.Equal(0.2f, ingame.scale, 4);
        Assert.Equal(0.5f, phone.scale, 4);
    }

    [Fact]
    public void P4_an_area_tile_is_drawn_once_under_the_points_and_goes_with_its_object()
    {
        // A plain MiniMap; the tile needs no mission setup.
        MiniMap map = Map<MiniMap>(mapType.closemap, "Map");
        GameObject park = new GameObject("Park");
        park.transform.position = new Vector3(30, 0, 40);
        park.transform.eulerAngles = new Vector3(0, 45, 0);
        // Woken with its colour set; the tile takes the object's place and yaw.
        Wake<MiniMapKuai>(park, k => k.uiColor = Color.green);
        EngineHost.Frame();
        Func<List<Transform>> tiles = () => map.map.transform.Cast<Transform>().Where(t => t.name == "Park").ToList();
        Transform tile = Assert.Single(tiles());
        // Sibling index 0 puts the tile first under Map, so markers added after it draw over it.
        Assert.Equal(0, tile.GetSiblingIndex());
        // World (x, z) = (30, 40) becomes local (30, 40) at this map's scale; yaw 45 becomes z 315
        // (−45).
        Assert.Equal(new Vector3(30, 40, 0), tile.localPosition);
        Assert.Equal(315f, tile.localEulerAngles.z, 3);
        Assert.Equal(new Vector2(130, 130), ((RectTransform)tile).sizeDelta);
        Assert.Equal(Color.green, tile.GetComponent<Image>().color);

        // Deactivating the object removes its tile after a frame.
        park.SetActive(false);
        EngineHost.Frame();
        Assert.Empty(tiles());
    }

    [Fact]
    public void P5_mission_states_colour_the_twin_markers_and_the_chosen_one_bobs_and_is_scrolled_to()
    {
        Scene();
        // 0.6 s for the mission nodes to get their mapping markers.
        EngineHost.RunFor(0.6f);
        // a and b are the mission nodes' own markers, distinct from the in-game markers read next.
        MapPoint a = shopA.missionBaseNode.mappingMapPoint, b = shopB.missionBaseNode.mappingMapPoint;
        MapPoint inA = Marker(ingame, shopA), inB = Marker(ingame, shopB);
        // Not yet sent: grey point and receive image off.
        Assert.Equal(Color.grey, inA.pointImg.color);
        Assert.False(inA.receiveImg.enabled);

        // Both shops have unreceived missions; receiving A paints A green and yellow, and B red on
        // both images as taken by another.
        centre.haveMissionNoIsReceived(a);
        centre.haveMissionNoIsReceived(b);
        centre.receiveMissionPoint(a);
        Assert.Equal(new[] { Color.green, Color.yellow, Color.red, Color.red }, new[] { inA.pointImg.color, inA.receiveImg.color, inB.pointImg.color, inB.receiveImg.color });
        Assert.Equal(Color.green, a.pointImg.color);

        // Giving up A turns its receive image white; not sending B turns it grey and hides its
        // receive image.
        centre.giveUpMissionPoint(new List<MissionBaseNode> { shopA.missionBaseNode });
        centre.noSendMissionPoint(b);
        Assert.Equal(new[] { Color.green, Color.white, Color.grey }, new[] { inA.pointImg.color, inA.receiveImg.color, inB.pointImg.color });
        Assert.False(inB.receiveImg.enabled);

        // The phone content moves to (−5, −10), centring the bike at (10, 20) × 0.5.
        centre.autoDragPlayerPosition();
        EngineHost.RunFor(0.4f);
        Assert.Equal(new Vector3(-5, -10, 0), phone.drager.content.localPosition);
        // Then to (−300, 0) for shop B at 600 × 0.5; B's point image bobs, so its local y lies
        // between 1 and 10.
        centre.aotuDragMap(b);
        EngineHost.RunFor(0.4f);
        Assert.InRange(b.pointImg.transform.localPosition.y, 1f, 10f);
        Assert.Equal(new Vector3(-300, 0, 0), phone.drager.content.localPosition);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void P6_a_delivery_target_has_a_marker_on_both_maps_while_it_is_active()
    {
        Scene();
        EngineHost.Frame();
        // Built inactive so alwaysShow is off before the target point wakes.
        GameObject house = new GameObject("House");
        house.SetActive(false);
        house.transform.position = new Vector3(40, 0, -60);
        house.AddComponent<TargetMiniMapPoint>().alwaysShow = false;
        house.SetActive(true);
        EngineHost.Frame();
        TargetMapPoint marker = Assert.Single(ingame.targetMapPoints);
        // Target markers go under a MissionItemGroup child.
        Assert.Equal("MissionItemGroup", marker.transform.parent.name);
        // (40, −60) × 0.5 = (20, −30).
        Assert.Equal(new Vector3(20, -30, 0), marker.transform.localPosition);
        Assert.True(marker.gameObject.activeSelf);

        // Far from the bike the in-game marker hides by range, while the phone keeps its marker
        // shown.
        house.transform.position = new Vector3(1000, 0, 0);
        EngineHost.Frame();
        Assert.False(marker.gameObject.activeSelf);
        Assert.True(phone.targetMapPoints[0].gameObject.activeSelf);

        // Deactivating the target destroys its markers on both maps after a frame.
        house.SetActive(false);
        EngineHost.Frame();
        Assert.True(marker == null);
        Assert.Empty(ingame.targetMapPoints);
        Assert.Empty(phone.targetMapPoints);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void P7_the_arrow_points_from_the_bike_to_the_target_and_its_button_puts_the_bike_there()
    {
        // A full driving scene, for a bike with a rigidbody.
        DrivingScene s = Scenes.Started();
        Button quickMove = PlaceUI<Button>("QuickMove");
        quickMove.gameObject.SetActive(false);
        MissionArrow arrow = Place<MissionArrow>();
        arrow.target = s.bike.transform;
        arrow.userCarQuickMoveButton = quickMove;
        // Registered on the rule, so addTarget is reached through it as in the game.
        s.rule.missionArrow = arrow;
        EngineHost.Frame();
        // With no target the arrow is scaled to zero.
        Assert.Equal(Vector3.zero, arrow.transform.localScale);

        Transform shop = new GameObject("Shop").transform;
        shop.position = s.bike.transform.position + new Vector3(100, 5, 0);
        s.rule.missionArrow.addTarget(shop);
        EngineHost.Frame();
        // The arrow sits on the bike and faces +x, toward the shop 100 to the east.
        Assert.Equal(s.bike.transform.position, arrow.transform.position);
        Assert.Equal(Vector3.one, arrow.transform.localScale);
        Assert.True(Vector3.Dot(arrow.transform.forward, Vector3.right) > 0.9f);

        s.bike.GetRigid.velocity = new Vector3(0, 0, 10);
        quickMove.gameObject.SetActive(true);
        // A click puts the bike 2 above the target and stops it; a frame later the arrow is scaled
        // to zero again.
        quickMove.OnPointerClick(null);
        Assert.Equal(shop.position + Vector3.up * 2, s.bike.transform.position);
        Assert.Equal(Vector3.zero, s.bike.GetRigid.velocity);
        EngineHost.Frame();
        Assert.Equal(Vector3.zero, arrow.transform.localScale);
    }
}
