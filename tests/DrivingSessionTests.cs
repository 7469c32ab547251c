// The driving session: CarParkGameRule's start, its buttons, and the notifications and
// triggers that reach it, on the scene of tests/Scenes.cs; then the rules and seams they rest on.
using System;
using DarkTonic.MasterAudio;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// Each test builds a driving scene through Scenes, advances the engine host by frames or seconds,
/// and checks the rule, HUD, camera, saved user data and logged errors. Because GameTest's
/// constructor resets the world and saves before every test, values such as Money start from the
/// same balance in each one.
/// </summary>
public class DrivingSessionTests : GameTest
{
    /// <summary>A trigger box of the level (a zone, a sensor, a checkpoint) at the position.</summary>
    static T Zone<T>(Vector3 position, float size = 1f, Transform parent = null) where T : Component
    {
        // With a null name the object is named after the component type. It is parented without
        // keeping its world position, so the world position set next decides where it lies.
        T zone = Place<T>(null, parent);
        zone.transform.position = position;
        // The trigger box is what makes the component a zone, since overlaps with a trigger
        // collider raise trigger callbacks rather than collisions. The cube has an edge of size in
        // local units, so a size of 0.5 gives a half-unit cube under an unscaled parent.
        BoxCollider box = zone.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return zone;
    }

    /// <summary>
    /// Reads the saved user data afresh on every access, so an assert sees the balance after any
    /// payment made so far.
    /// </summary>
    static int Money { get { return Main.Sington().GetUserData().money; } }

    [Fact]
    public void D1_a_level_session_loads_its_level_sets_the_clock_plays_music_places_the_camera_and_observes()
    {
        DrivingScene s = Scenes.Driving(DriveMode.Level);
        // After one second the Level clock is expected between 89 and 90, which only fits a clock
        // counting down.
        EngineHost.RunFor(1f);
        Assert.Equal("Level1(Clone)", s.rule.levelCreator.name);
        Assert.InRange(s.rule.time, 89f, 90f);
        Assert.Equal("InGame", MasterAudio.OnlyPlaylistController.PlaylistName);
        Assert.Equal(0, s.missions.maxMissionNum);
        Assert.Equal("Camera1", s.camera.nowFollowData.name);
        Assert.Contains(EngineHost.Log, l => l.Contains("Interstitial shown"));
        // The notification switches the follow preset at once, with no frame run in between, and
        // the next assert relies on that.
        NotificationCenter.DefaultCenter.PostNotification(null, "SetRotationCamera");
        Assert.Equal("RotationCamera", s.camera.nowFollowData.name);
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(DriveMode.Career, "Level(Clone)")]
    [InlineData(DriveMode.Guide, "GuideLevel(Clone)")]
    [InlineData(DriveMode.Free, "LevelFreeGarage(Clone)")]
    public void The_other_modes_load_their_levels_and_their_clock_counts_up(DriveMode mode, string level)
    {
        DrivingScene s = Scenes.Driving(mode);
        EngineHost.RunFor(1f);
        Assert.Equal(level, s.rule.levelCreator.name);
        // The expected flag is derived from the mode, so one theory checks both that Guide sets
        // isInGuide and that the other modes clear it.
        Assert.Equal(mode == DriveMode.Guide, s.rule.isInGuide);
        // Here one second leaves the clock just under 101, unlike the Level countdown above.
        Assert.InRange(s.rule.time, 100.9f, 101f);
    }

    [Fact]
    public void D2_the_spawn_point_binds_the_players_bike_to_the_rule()
    {
        DrivingScene s = Scenes.Driving();
        // After a single frame the bike already exists and is bound to the rule, but it is not yet
        // controllable. The five seconds that follow are enough for control to be handed over.
        EngineHost.Frame();
        Assert.Equal("car1(Clone)", s.bike.name);
        Assert.False(s.bike.canControl);
        Assert.Same(s.rule.userCarDriverAnimator, s.rule.userPartyBus.target);
        Assert.Equal("FirstView", s.rule.motorDriverFirstView.name);
        EngineHost.RunFor(5f);
        Assert.True(s.bike.canControl);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void D3_the_level_clock_runs_while_the_player_drives_shows_the_star_times_and_fails_at_zero()
    {
        DrivingScene s = Scenes.Started(DriveMode.Level);
        Assert.Equal("1:00", s.hud.starTimeText.text);
        // While another controller drives, the clock must not move at all, so the assert uses
        // exact equality rather than a range.
        s.bike.controlByOther = true;
        float time = s.rule.time;
        EngineHost.RunFor(1f);
        Assert.Equal(time, s.rule.time);

        s.bike.controlByOther = false;
        // Starting from 0.5, a two-second run carries the clock past zero, which ends the level as
        // a timeout.
        s.rule.time = 0.5f;
        EngineHost.RunFor(2f);
        Assert.True(s.Tween("BestStar3").isShow && s.Tween("BestStar2").isShow && s.Tween("BestStar1").isShow);
        Assert.Equal("时间到!", s.hud.infoText.text);
        Assert.True(s.hud.failPanel.activeSelf);
        // The fail screen freezes the game scale and hides the banner toggle.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(s.rule.banenrToggle.gameObject.activeSelf);
    }

    [Fact]
    public void D4_leaving_the_area_blows_the_bike_up_and_shows_the_fail_screen()
    {
        DrivingScene s = Scenes.Started();
        // The zone is placed on the bike, so the overlap starts on the first physics step without
        // any driving.
        Zone<DeadZone>(s.bike.transform.position);
        // After 2.1 seconds the crash is under way: the Dead camera, half time scale, the bike
        // switched off and the explosion spawned. The fail panel only follows after a further 5.2
        // seconds.
        EngineHost.RunFor(2.1f);
        Assert.Equal("Dead", s.camera.nowFollowData.name);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(s.bike.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("fireExplosionBase(Clone)"));
        EngineHost.RunFor(5.2f);
        Assert.Equal(s.rule.crashInfo, s.hud.infoText.text);
        Assert.True(s.hud.failPanel.activeSelf);
    }

    [Fact]
    public void D5_the_final_bay_skids_the_bike_in_and_the_win_pays_stars_and_time_and_unlocks_the_next_level()
    {
        DrivingScene s = Scenes.Started(DriveMode.Level);
        ParkArea bay = Place<ParkArea>("FinalBay", new GameObject("Level1").transform);
        bay.finalPoint = true;
        // The half-size center trigger sits on the bike and there are no sides, so holding the
        // center alone is enough to park in this bay.
        bay.center = Zone<ParkTriger>(s.bike.transform.position, 0.5f, bay.transform);
        bay.Sides = new ParkTriger[0];
        bay.bar = Place<ParkInfo>("Bar", bay.transform);
        bay.bar.bar = bay.bar.gameObject.AddComponent<Image>();
        // Parking the final bay takes control away, forces a skid and switches to Camera2 within
        // 2.1 seconds.
        EngineHost.RunFor(2.1f);
        Assert.Equal("Camera2", s.camera.nowFollowData.name);
        Assert.False(s.bike.canControl);
        Assert.True(s.bike.skidAnyWay);

        EngineHost.RunFor(7.5f);
        // The clock is read after the win, so the expected payout uses the whole seconds left when
        // the clock stopped.
        int seconds = (int)s.rule.time;
        Assert.True(s.hud.winPanel.activeSelf);
        Assert.Equal(3, Main.Sington().GetNowLevelData(1).nowStars);
        Assert.True(Main.Sington().GetNowLevelData(2).isunlock);
        // The 500 is the starting balance, as D8's 300 reward leading to 800 also shows. Three
        // stars are worth 100 each and each remaining second 5, so with 80 seconds left the
        // expected total is 500 + 300 + 400 = 1200.
        Assert.Equal(500 + 3 * 100 + seconds * 5, Money);
        Assert.True(s.Tween("Star3").isShow && s.Tween("winOver").isShow && s.Tween("winOverButton").isShow);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void A_win_on_the_last_level_pays_and_next_level_stays_on_it_and_unfreezes()
    {
        // Level 5 is set before the scene is built, so the session starts on it.
        Main.Sington().GetUserData().nowlevel = 5;
        DrivingScene s = Scenes.Started(DriveMode.Level);
        // Posting MissionComplete wins the level directly, without a parking bay.
        NotificationCenter.DefaultCenter.PostNotification(null, "MissionComplete");
        EngineHost.RunFor(6f);
        // The payout is whatever the HUD shows as earned this game, on top of the starting 500.
        Assert.Equal(s.hud.nowGameGetMoney + 500, Money);
        Assert.True(s.Tween("winOverButton").isShow);
        Assert.Empty(EngineHost.Errors);

        // On this level, next level keeps nowlevel at 5, leaves auto level select off, and still
        // restores the time scale.
        s.rule.OnNextLevel();
        Assert.Equal(5, Main.Sington().GetUserData().nowlevel);
        Assert.False(CarParkGameRule.autoShowLevelSelect);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void D6_pause_stops_time_and_shows_the_panel_and_resume_undoes_it_but_not_while_the_player_cannot_steer()
    {
        DrivingScene s = Scenes.Started();
        s.rule.ShowPause();
        Assert.True(s.hud.pausePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(s.rule.banenrToggle.gameObject.activeSelf);
        s.rule.HidePause();
        Assert.False(s.hud.pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(s.rule.banenrToggle.gameObject.activeSelf);

        // A player who cannot steer cannot pause, so ShowPause leaves the panel hidden.
        s.bike.canControl = false;
        s.rule.ShowPause();
        Assert.False(s.hud.pausePanel.activeSelf);
    }

    [Fact]
    public void D7_the_scene_buttons_unfreeze_and_load_their_scene_through_the_loading_scene()
    {
        DrivingScene s = Scenes.Started();
        // The Loading factory puts a Loading component in the scene. Over the following frames it
        // moves on to the scene the button asked for.
        EngineHost.Scenes["Loading"] = () => Place<Loading>();
        var buttons = new (Action, string)[] { (s.rule.OnReset, "ingame"), (s.rule.OnMenu, "Cover"), (s.rule.OnLevelSelect, "Garage"), (s.rule.OnNextLevel, "Garage") };
        foreach (var (button, scene) in buttons)
        {
            // Each button starts from a frozen scale, so the next assert proves that the button
            // itself restores 1.
            TimeManager.scale = 0;
            button();
            Assert.Equal(1f, Time.timeScale);
            // Three frames cover the switch to Loading and then to the target scene.
            EngineHost.Frames(3);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
        Assert.Equal(2, Main.Sington().GetUserData().nowlevel);
        Assert.True(CarParkGameRule.autoShowLevelSelect);
        // The default of -1 separates a saved spawn index of 0 from a value that was never
        // written.
        Assert.Equal(0, PlayerPrefs.GetInt("CarSpawnPointIndex", -1));
    }

    [Fact]
    public void D8_the_mission_reward_panel_pauses_pays_the_reward_and_its_close_resumes_and_continues()
    {
        DrivingScene s = Scenes.Started();
        s.missions.currentMission = Place<MissionBaseNode>("Mission");
        s.missions.currentMission.missionReward = 300;
        // The people mission type decides the info text that the panel shows.
        s.missions.currentMission.type = typeId.people;
        s.rule.showGetRewardPanel();
        Assert.True(s.rule.rewardPanel.gameObject.activeSelf);
        Assert.True(s.rule.rewardPanel.continueMissionButton.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        EngineHost.RunFor(2.5f);
        Assert.Equal("目的地已到达", s.rule.rewardPanel.missionInfo.text);
        // The 300 reward on top of the starting 500, paid even though the panel froze the time
        // scale.
        Assert.Equal(800, Money);

        bool continued = false;
        // hideGetRewardPanel calls this hook synchronously, so the flag is already set by the next
        // assert.
        s.rule.continiuAction = () => continued = true;
        s.rule.hideGetRewardPanel();
        Assert.True(continued);
        Assert.Equal(1f, Time.timeScale);
        // The panel only deactivates about a second after hiding, once its closing has run.
        EngineHost.RunFor(1.1f);
        Assert.False(s.rule.rewardPanel.gameObject.activeSelf);
        Assert.True(s.rule.banenrToggle.gameObject.activeSelf);
    }

    [Fact]
    public void D9_the_camera_button_cycles_the_presets_through_the_first_view_and_a_zone_swaps_the_camera_while_inside()
    {
        DrivingScene s = Scenes.Started();
        PartyBus bus = s.rule.userPartyBus;
        // The first press switches to the zero-distance FirstView that follows the bus's
        // first-person camera and shows its cockpit object. The second press returns to Camera1 on
        // the bike and hides that object.
        s.rule.CameraNextChange();
        Assert.Equal("FirstView", s.camera.nowFollowData.name);
        Assert.Equal(0f, s.camera.nowFollowData.distance);
        Assert.Same(bus.FirstCamera.transform, s.camera.target);
        Assert.True(bus.FirstViewShowOBJ.activeSelf);
        s.rule.CameraNextChange();
        Assert.Equal("Camera1", s.camera.nowFollowData.name);
        Assert.Same(s.bike.transform, s.camera.target);
        Assert.False(bus.FirstViewShowOBJ.activeSelf);

        CameraTrigger zone = Zone<CameraTrigger>(s.bike.transform.position);
        zone.gameObject.AddComponent<MeshRenderer>();
        // One frame inside the zone applies its Cam2 preset. Moving the zone 100 units away
        // reverts the camera on the next frame.
        EngineHost.Frame();
        Assert.Equal("Cam2", s.camera.nowFollowData.name);
        zone.transform.position = new Vector3(100, 0, 0);
        EngineHost.Frame();
        Assert.Equal("Camera1", s.camera.nowFollowData.name);
    }

    [Fact]
    public void D10_the_bike_is_put_back_upright_above_the_nearest_road_along_it()
    {
        DrivingScene s = Scenes.Started();
        CurvySpline road = Place<CurvySpline>("Road");
        Place<CurvySplineSegment>("P0", road.transform);
        Place<CurvySplineSegment>("P1", road.transform).transform.position = new Vector3(100, 0, 0);
        TrafficCross cross = Place<TrafficCross>("Cross");
        cross.directions.Add(new TrafficCrossDirection { inConnectRoads = { road } });
        // The cross lists the road as an incoming road and is registered with the navigation,
        // which is how the reset finds the road.
        Place<TrafficNavigation>().crossList.Add(cross);
        // The bike is 10 units off the road, 3 units up and rolled 80 degrees, with some velocity.
        s.bike.transform.SetPositionAndRotation(new Vector3(20, 3, 10), Quaternion.Euler(0, 10, 80));
        s.bike.GetRigid.velocity = Vector3.one;
        s.rule.ResetCarToRoad(true);
        // The nearest road point to x = 20 is (20, 0, 0), which is raised by 0.5. A yaw of 90
        // degrees faces along +x, the road's direction from P0 to P1, and the velocity is cleared.
        Assert.Equal(new Vector3(20, 0.5f, 0), s.bike.transform.position);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 0), s.bike.transform.rotation) < 0.01f);
        Assert.Equal(Vector3.zero, s.bike.GetRigid.velocity);
    }

    [Fact]
    public void D11_the_HUD_slides_in_and_out_and_hiding_it_releases_the_throttle()
    {
        DrivingScene s = Scenes.Started();
        s.rule.showUI();
        Assert.True(s.Tween("AnimationCloseUI").isShow);
        // The throttle is held down before the HUD hides.
        EngineHost.SetButton("Vertical", true);
        EngineHost.Frame();
        s.rule.hideUI();
        Assert.True(s.Tween("AnimationCloseUI").isHide);
        // About 0.7 seconds after hiding, the held throttle reads as released.
        EngineHost.RunFor(0.7f);
        Assert.False(CrossPlatformInputManager.GetButton("Vertical"));
    }

    [Fact]
    public void D12_the_free_mode_button_enters_free_mode_where_checkpoints_pay_coins_and_a_crash_ends_on_the_exit_panel()
    {
        DrivingScene s = null;
        bool free = false;
        EngineHost.Scenes["Loading"] = () => Place<Loading>();
        // The factory records the mode flags as they are when the ingame scene loads, then builds
        // the Free scene.
        EngineHost.Scenes["ingame"] = () =>
        {
            free = ModeInfo.GetSington().IsInFreeMode && !ModeInfo.GetSington().IsInLevelMode;
            s = Scenes.Driving(DriveMode.Free);
        };
        ModeInfo.GetSington().IsInLevelMode = true;
        eeGames.Widget.WidgetManager.Instance.Push(eeGames.Widget.WidgetName.ModesSelectPanel, true, true);
        Button button = GameObject.Find("ModesSelectPanel/Free").GetComponent<Button>();
        // While free mode is locked the click loads nothing, so s stays null.
        button.OnPointerClick(null);
        EngineHost.Frames(3);
        Assert.Null(s);
        ModeInfo.GetSington().IsFreeModeUnlock = true;
        button.OnPointerClick(null);
        EngineHost.Frame();
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        EngineHost.Frames(2);
        // Free mode was switched on and Level mode off before ingame loaded.
        Assert.True(free);
        Scenes.RunUntilRiding();
        FreeModeRandomPoint checkpoints = Place<FreeModeRandomPoint>("Checkpoints");
        // Six candidate checkpoints, 5 units apart from x = 50, are placed away from the bike. The
        // totals and change count are set on the FreeModeRandomPoint component.
        checkpoints.totalPoints = 3;
        checkpoints.changePointsNumber = 2;
        for (int i = 0; i < 6; i++)
            checkpoints.points.Add(Zone<GuideNodeReward>(new Vector3(50 + 5 * i, 0, 0), 1f, checkpoints.transform).gameObject);
        checkpoints.points.ForEach(p => p.GetComponent<GuideNodeReward>().eatEffect = new GameObject("Effect"));
        EngineHost.Frame();
        // Each pass moves the first active checkpoint onto the bike for one frame and then puts it
        // back. That is three collections, worth 100 each: the balance goes from 500 to 800 and
        // the free-mode coins to 300.
        for (int i = 0; i < 3; i++)
        {
            Transform point = checkpoints.usingPoins[0].transform;
            Vector3 place = point.position;
            point.position = s.bike.transform.position;
            EngineHost.Frame();
            point.position = place;
        }
        Assert.Equal(800, Money);
        Assert.Equal(300, s.rule.freeModeCoins);
        Assert.Equal(2, checkpoints.usingPoins.Count);

        // A crash in free mode ends on the free-mode reward panel instead of the fail panel. The
        // coins were already paid per checkpoint, so the balance stays at 800.
        Zone<DeadZone>(s.bike.transform.position);
        EngineHost.RunFor(6f);
        Assert.True(s.rule.freeModePanel.gameObject.activeSelf);
        Assert.True(s.Tween("FreeModeRewardPanel").isShow);
        Assert.False(s.hud.failPanel.activeSelf);
        Assert.Equal("300", s.rule.freeModePanel.rewardText.text);
        Assert.Equal(800, Money);
    }

    [Fact]
    public void D13_a_bus_bay_held_fills_its_bar_reports_the_park_and_the_stops_people_board_then_the_ride_goes_on()
    {
        DrivingScene s = Scenes.Started();
        Vector3 at = s.bike.transform.position;
        Transform stop = new GameObject("BusStop").transform;
        ParkArea bay = Place<ParkArea>("Bay", stop);
        bay.center = Zone<ParkTriger>(at, 0.2f, bay.transform);
        // The two side triggers lie 0.9 units in front of and behind the bike, so the bike covers
        // the center and both sides at once.
        bay.Sides = new[] { Zone<ParkTriger>(at + Vector3.forward * 0.9f, 0.2f, bay.transform), Zone<ParkTriger>(at - Vector3.forward * 0.9f, 0.2f, bay.transform) };
        bay.bar = Place<ParkInfo>("Bar", bay.transform);
        bay.bar.bar = bay.bar.gameObject.AddComponent<Image>();
        bay.gameObject.AddComponent<BusRoadInfo>().list = new[] { stop };
        BusParkMission people = Place<BusParkMission>("People", stop);
        for (int i = 0; i < 6; i++) people.list.Add(Place<DancePeople>("Guy", people.transform));
        EngineHost.RunFor(1f);
        // After one second the bar is about half full, so a full hold takes about two seconds.
        Assert.InRange(bay.bar.bar.fillAmount, 0.45f, 0.55f);

        EngineHost.RunFor(1.1f);
        Assert.Equal(1f, bay.bar.bar.fillAmount);
        Assert.False(s.bike.canControl);
        Assert.Equal("Camera2", s.camera.nowFollowData.name);
        // The waiting passengers are scaled to zero once the park is reported.
        Assert.Equal(Vector3.zero, people.transform.localScale);

        // Two seconds per passenger plus one, which is 13 seconds for six.
        EngineHost.RunFor(2f * people.list.Count + 1f);
        // Unity's overloaded == reports a destroyed object as null. Assert.Null checks the C#
        // reference, which still exists, so it cannot be used here.
        Assert.True(stop == null);
        Assert.True(s.bike.canControl);
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(1, "Tip1(Clone)")]
    [InlineData(3, "Tip3(Clone)")]
    public void D14_the_early_levels_show_their_tip_once_the_engine_runs(int level, string tip)
    {
        // The level is set before the scene is built, because the tip that shows depends on it.
        Main.Sington().GetUserData().nowlevel = level;
        Scenes.Driving(DriveMode.Level);
        EngineHost.RunFor(6f);
        Assert.NotNull(GameObject.Find(tip));
        Assert.Equal(0f, Time.timeScale);
        // The tap closes the tip, and one frame later the time scale is back to 1.
        Scenes.TapTip(0.5f);
        EngineHost.Frame();
        Assert.Null(GameObject.Find(tip));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void D15_the_V_and_C_keys_get_into_and_out_of_a_vehicle_behind_a_fade()
    {
        RideTriger ride = Zone<RideTriger>(Vector3.zero, 4f);
        ride.car = Place<VehicleController>("Car").gameObject;
        // With no rider inside the trigger, V leaves the car unusable.
        EngineHost.PressKey(KeyCode.V);
        EngineHost.RunFor(1.2f);
        Assert.False(ride.car.GetComponent<VehicleController>().isCanUse);
        // A rider with a collider and rigidbody at the origin is inside the 4-unit trigger, so the
        // next V makes the car usable after the 1.2-second fade.
        Rigidbody rider = Place<BoxCollider>("Rider").gameObject.AddComponent<Rigidbody>();
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.V);
        EngineHost.RunFor(1.2f);
        Assert.True(ride.car.GetComponent<VehicleController>().isCanUse);
        // Moved 10 units out, the rider's C does nothing; back inside, C makes the car unusable
        // again.
        rider.transform.position = Vector3.right * 10;
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.C);
        EngineHost.RunFor(1.2f);
        Assert.True(ride.car.GetComponent<VehicleController>().isCanUse);
        rider.transform.position = Vector3.zero;
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.C);
        EngineHost.RunFor(1.2f);
        Assert.False(ride.car.GetComponent<VehicleController>().isCanUse);
    }

    [Fact]
    public void D16_the_dashboard_follows_speed_and_revs_the_lights_follow_night_brake_and_steering_and_a_hit_shakes_the_camera()
    {
        DrivingScene s = Scenes.Started();
        CarMachineCtrl machine = s.bike.GetComponent<CarMachineCtrl>();
        // The far-light assert shows that a time of 20 counts as night.
        LanvozaDayTimeSystem.GetSington().nowTime = 20;
        s.bike.Speed = 20;
        s.bike.EngineRPM = 1000;
        // Full reverse on Vertical lights both back lights.
        EngineHost.SetAxis("Vertical", -1);
        EngineHost.Frames(10);
        Assert.True(machine.farLight.activeSelf && machine.ui.NearLightUI.enabled);
        Assert.True(machine.leftBackLight.activeSelf && machine.rightBackLight.activeSelf);
        Assert.Equal("20", machine.ui.speedText.text);
        // localEulerAngles stays within 0 to 360, so the needle is compared as 360 minus its
        // angle, to two decimal places.
        Assert.Equal(360 - 35.357f, machine.ui.speedArrow.localEulerAngles.z, 2);
        Assert.Equal(344f, machine.ui.engineArrow.localEulerAngles.z, 2);

        EngineHost.SetAxis("Vertical", 0);
        // Steering right with no brake lights only the right back light and the right indicator.
        EngineHost.SetAxis("Horizontal", 1);
        EngineHost.Frame();
        Assert.True(machine.rightBackLight.activeSelf && machine.ui.RightLightUI.enabled);
        Assert.False(machine.leftBackLight.activeSelf);

        s.camera.nowFollowData.useShake = true;
        s.bike.GetRigid.velocity = new Vector3(10, 0, 0);
        // The bike moves at 10 along x toward a wall 0.6 units to its right, so one frame brings
        // the hit. The private shakeTime field is read by reflection.
        Place<BoxCollider>("Wall").transform.position = s.bike.transform.position + Vector3.right * 0.6f;
        EngineHost.Frame();
        Assert.True(Get<float>(s.camera, "shakeTime") > 0);
    }

    [Fact]
    public void D17_a_roadside_prop_is_knocked_by_a_vehicle_and_put_back_after_30_seconds()
    {
        DrivingScene s = Scenes.Started();
        RigdbodyAnimation prop = Place<RigdbodyAnimation>("Cone");
        prop.gameObject.AddComponent<BoxCollider>();
        prop.rigi = prop.gameObject.AddComponent<Rigidbody>();
        prop.isHit = true;
        prop.transform.position = new Vector3(0, 0, 5);
        EngineHost.Frame();
        // The bike crosses the prop at z = 5 in two steps while moving at 10 along z, and the prop
        // takes on that velocity.
        s.bike.GetRigid.velocity = new Vector3(0, 0, 10);
        s.bike.transform.position = new Vector3(0, 0, 2.8f);
        EngineHost.Frame();
        s.bike.transform.position = new Vector3(0, 0, 4.2f);
        EngineHost.Frame();
        Assert.Equal(new Vector3(0, 0, 10), prop.rigi.velocity);
        Assert.Contains(EngineHost.Log, l => l.Contains("Smash_WoodBreak05"));

        // The bike is moved well away, so nothing knocks the prop again while it waits to be put
        // back.
        s.bike.transform.position = new Vector3(0, 0, -20);
        prop.transform.SetPositionAndRotation(new Vector3(2, 0, 9), Quaternion.Euler(80, 0, 0));
        EngineHost.RunFor(30.1f);
        Assert.Equal(new Vector3(0, 0, 5), prop.transform.position);
        Assert.Equal(Quaternion.identity, prop.transform.rotation);
        // The reset also removes the Rigidbody that the test added.
        Assert.Null(prop.GetComponent<Rigidbody>());
    }

    [Fact]
    public void D18_the_double_reward_button_pays_the_level_coins_again_and_adds_them_to_the_counters()
    {
        DrivingScene s = Scenes.Started(DriveMode.Level);
        RewardMoneyScript doubler = Place<RewardMoneyScript>("Double", s.hud.winPanel.transform);
        doubler.Oextrat = s.hud.timeMoneyText.gameObject.AddComponent<TextChangeAnimation>();
        doubler.Totaltext = s.hud.totalMoneyText.gameObject.AddComponent<TextChangeAnimation>();
        NotificationCenter.DefaultCenter.PostNotification(null, "MissionComplete");
        EngineHost.RunFor(5f);
        // The amount won and the time-money counter are read after the win, before doubling.
        int won = s.hud.nowGameGetMoney, timeMoney = (int)doubler.Oextrat.GetNume();
        doubler.LevelRewardMultiply();
        EngineHost.RunFor(2f);
        // The win has already paid won once and doubling pays it again: with won = 900 the balance
        // becomes 500 + 1800 = 2300. The button scales itself to zero afterwards.
        Assert.Equal(500 + 2 * won, Money);
        Assert.Equal(2 * won, (int)doubler.Totaltext.GetNume());
        Assert.Equal(timeMoney + won, (int)doubler.Oextrat.GetNume());
        Assert.Equal(Vector3.zero, doubler.transform.localScale);
    }

    [Fact]
    public void The_end_of_a_get_off_with_no_passenger_seated_still_restores_control_and_completes_the_mission()
    {
        DrivingScene s = Scenes.Started();
        s.missions.currentMission = Place<MissionBaseNode>("Mission");
        s.bike.canControl = false;
        // With no passenger seated, the notification restores control synchronously and raises no
        // error.
        NotificationCenter.DefaultCenter.PostNotification(null, "MotorBikeEndGetOff");
        Assert.True(s.bike.canControl);
        Assert.Empty(EngineHost.Errors);
    }
}
