// The rider and the passenger: MotorDriverAnimator and its walk-on, MotorPassagerAnimator,
// PassagerSoundEffectTrigger, PasserFinalIK and MotorSkidPath, on the player's bike of the driving scene.
using FluffyUnderware.Curvy;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the player's bike of the driving scene frame by frame through EngineHost and checks how
/// the rider and the passengers respond. The helpers build the scene objects the tests need: bare
/// points, a passenger with its animator and greeter on one object, a seated passenger, and pick-up
/// and drop-off bays under a current job with its map marker. Each test then calls the rule or bay
/// entry points, runs a set time, and asserts on animator parameters and states, parenting,
/// positions, played sounds and HUD and camera state. Every test also ends by checking that the
/// engine logged no errors.
/// </summary>
public class RiderTests : GameTest
{
    static GameObject Point(string name, Vector3 position, Transform parent = null)
    {
        // The parent is set with worldPositionStays false and the position is assigned afterwards
        // in world space, so the given position is where the point ends up whatever the parent's
        // transform is; a null parent leaves it at the root.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = position;
        return go;
    }

    /// <summary>A passenger as the loader's prefab holds one: Animator, IK rig, walker and greeter (its own walker).</summary>
    static MotorPassagerAnimator Passager(Vector3 position)
    {
        GameObject go = Point("Passager", position);
        Animator animator = go.AddComponent<Animator>();
        MotorPassagerAnimator passager = go.AddComponent<MotorPassagerAnimator>();
        passager.passagerIkAnimator = go.AddComponent<AnimatorIKControl>();
        PassagerSoundEffectTrigger greeter = go.AddComponent<PassagerSoundEffectTrigger>();
        greeter.targetAnimator = animator;
        greeter.motorPassager = passager;
        greeter.allowSayHello = true;
        return passager;
    }

    /// <summary>A passenger seated on the bike of the started scene, as a get-on leaves one.</summary>
    static MotorPassagerAnimator Seated(DrivingScene s)
    {
        MotorPassagerAnimator passager = Passager(Vector3.zero);
        // One frame lets the new components run Unity's Start before the rule is told the
        // passenger is seated.
        EngineHost.Frame();
        // The bike's rider, its current passenger and isGetOn are set as a finished get-on leaves
        // them, and only then does the rule apply the seat state.
        s.rule.userCarDriverAnimator.currentPassager = passager;
        passager.isGetOn = true;
        s.rule.SetPassagerSeatState();
        return passager;
    }

    /// <summary>A bay of the current passenger job, with the job's marker on the map.</summary>
    static T Bay<T>(DrivingScene s) where T : Component
    {
        // The chained assignment makes the new job the mission the missions object is running, so
        // the bay and marker placed under it belong to the current job.
        MissionBaseNode job = s.missions.currentMission = Place<MissionBaseNode>("Job");
        job.missionGrade = MissionGrade.high;
        T bay = Place<T>("Bay", job.transform);
        // The marker on the bay points back at the job, and the R4 tests check that this component
        // is removed once the passenger is on or off.
        bay.gameObject.AddComponent<MiniMapPoint>().missionBaseNode = job;
        return bay;
    }

    /// <summary>The pick-up bay with the passenger waiting on it (as loaderPeople leaves it), taken by the
    /// rule as ParkArea's trigger does.</summary>
    static ParkingGetOnArea PickUp(DrivingScene s)
    {
        ParkingGetOnArea bay = Bay<ParkingGetOnArea>(s);
        // The stand sits 1.5 units to the left of the bay and the passenger starts on it, which is
        // why R4 expects an x between -1.45 and -1 once the walk toward the bike is under way.
        bay.passagerTargetTransform = Point("Stand", new Vector3(-1.5f, 0, 0), bay.transform).transform;
        bay.currentPasssager = Passager(bay.passagerTargetTransform.position);
        // The rule's current mission is the job object, reached as the bay's parent.
        s.rule.currentMisiion = bay.transform.parent.gameObject;
        s.rule.currentGetOnArea = bay;
        EngineHost.Frame();
        return bay;
    }

    /// <summary>The drop-off bay, its stand facing west, taken by the rule as ParkArea's trigger does.</summary>
    static ParkingGetOffArea DropOff(DrivingScene s)
    {
        ParkingGetOffArea bay = s.rule.currentGetOffArea = Bay<ParkingGetOffArea>(s);
        bay.passagerTargetTransform = Point("Stand", new Vector3(-1.5f, 0, 1), bay.transform).transform;
        // A yaw of -90 is read back through eulerAngles as 270, which the drop-off tests compare
        // against the passenger's final heading.
        bay.passagerTargetTransform.rotation = Quaternion.Euler(0, -90, 0);
        EngineHost.Frame();
        return bay;
    }

    /// <summary>A step of the level's mission data that posts a notification: how "OutSide" and
    /// "initMotorPosition" reach their observers, as no script posts them.</summary>
    static void Post(DrivingScene s, string message)
    {
        // The node sits under the spawn point's parent, and MissionStart makes it post its message
        // at once.
        PostNotificationNode node = Place<PostNotificationNode>("Post", s.spawn.transform.parent);
        node.notificationMessage = message;
        node.MissionStart();
    }

    static int Played(string sound)
    {
        // Counts only exact log lines, such as MasterAudio: play sound "PassagerGetOn", so a sound
        // played twice counts 2.
        return EngineHost.Log.FindAll(line => line == "MasterAudio: play sound \"" + sound + "\"").Count;
    }

    [Fact]
    public void R1_the_rider_walks_the_spawn_points_path_mounts_starts_the_engine_and_hands_over()
    {
        DrivingScene s = Scenes.Driving(DriveMode.Level);
        GameObject[] path = { Point("P0", new Vector3(-2, 0, 0)), Point("P1", new Vector3(-2, 0, 2)) };
        s.spawn.paths.AddRange(path);
        EngineHost.Frames(2);
        MotorDriverAnimator rider = s.rule.userCarDriverAnimator;
        Transform rig = rider.driver.transform;
        int reached = 0;
        // The walk is given up to 400 frames and ends as soon as the rider's rig is parented, that
        // is, once the rider has mounted.
        for (int i = 0; i < 400 && rig.parent == null; i++)
        {
            EngineHost.Frame();
            // Path points are counted only in order, and the reached < 2 guard keeps the index in
            // range; Unity's Vector3 == compares within a small tolerance, so the rig has to land
            // on each point.
            if (reached < 2 && rig.position == path[reached].transform.position) reached++;
            // Control stays locked for every frame of the walk, not only at its end.
            Assert.False(s.bike.canControl);
        }
        Assert.Equal(2, reached);
        Assert.Equal(s.bike.transform, rig.parent);
        Assert.Equal(rider.driverGetOnEndTargetTransform.position, rig.position);
        Assert.Equal("MotorbikeEnterFromLeft", rider.driver.CurrentState());
        EngineHost.RunFor(5f);
        Assert.False(rider.driver.GetBool("Idle"));
        // The engine sound is playing and the start clip is cleared, so the start sequence has
        // finished rather than being in progress.
        Assert.True(s.bike.engineSoundPlaying && !s.bike.engineStartClip);
        Assert.True(s.bike.canControl);
        Assert.True(s.hud.controlUI.activeSelf);
        Assert.Equal("Camera2", s.camera.nowFollowData.name);
        // The spawn point is renamed with a --Done suffix once the hand-over is complete.
        Assert.EndsWith("--Done", s.spawn.name);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R2_riding_fast_the_rider_leans_into_the_steer_and_tucks_in_and_the_passenger_follows()
    {
        DrivingScene s = Scenes.Started();
        MotorPassagerAnimator passager = Seated(s);
        Animator rider = s.rule.userCarDriverAnimator.driver, behind = passager.passagerIkAnimator.animator;
        // Both the inputs and the physical velocity are set because the animators read the bike's
        // Speed together with the direction of its velocity; here the velocity is forward, so
        // Reversing stays false.
        s.bike.UpdateInputs(-1, 1, false);
        s.bike.Speed = 90;
        s.bike.GetRigid.velocity = new Vector3(0, 0, 25);
        EngineHost.RunFor(2f);
        Assert.True(rider.GetBool("Driving") && !rider.GetBool("Reversing"));
        Assert.Equal(90, rider.GetFloat("Speed"));
        Assert.Equal(0, rider.GetFloat("CtrlDir"));
        // Layer 1 stays at weight 0 when riding forward; the reversing test expects it at 1.
        Assert.Equal(0, rider.GetLayerWeight(1));
        Assert.Equal(90, behind.GetFloat("Speed"));
        // The rider's CtrlDir and the passenger's CtrlDir settle to different values (0 and 0.5)
        // under the same inputs.
        Assert.Equal(0.5f, behind.GetFloat("CtrlDir"));
        Assert.Equal(0, behind.GetLayerWeight(1));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R2_reversing_pedals_the_feet_round_their_loops_with_the_smaller_lean()
    {
        DrivingScene s = Scenes.Started();
        MotorDriverAnimator rider = s.rule.userCarDriverAnimator;
        MotorPassagerAnimator passager = Seated(s);
        // The reversing lean limit is set to 5 so the test can see it copied into the chassis lean
        // maximum.
        rider.minHorizontalLean = 5;
        rider.footSplineTfMoveSpeed = 1;
        s.bike.Speed = 2;
        s.bike.GetRigid.velocity = new Vector3(0, 0, -2);
        EngineHost.RunFor(0.5f);
        Assert.True(rider.driver.GetBool("Reversing"));
        // bike.Speed is 2 but the velocity points along -z, so both animators receive a Speed of
        // -2; the sign comes from the direction of travel.
        Assert.Equal(-2, rider.driver.GetFloat("Speed"));
        Assert.Equal(-2, passager.passagerIkAnimator.animator.GetFloat("Speed"));
        Assert.Equal(5, s.bike.chassisHorizontalLeanLerpMax);
        Assert.Equal(1, rider.driver.GetLayerWeight(1));
        float left = rider.leftFootCurrentTfPosition;
        EngineHost.Frame();
        // Each frame steps the foot's loop position backward, and Mathf.Repeat keeps it in [0,1):
        // for example a left foot at 0.01 moves to 0.99. The right foot is expected at a fixed
        // further offset, compared to 4 decimals.
        Assert.Equal(Mathf.Repeat(left - 0.02f, 1), rider.leftFootCurrentTfPosition, 4);
        Assert.Equal(Mathf.Repeat(left - 0.54f, 1), rider.rightFootCurrentTfPosition, 4);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R3_a_dead_zone_crash_puts_the_bike_prefabs_ragdoll_in_the_riders_place_and_the_speed_runs_down()
    {
        DrivingScene s = Scenes.Started(DriveMode.Level);
        MotorDriverAnimator rider = s.rule.userCarDriverAnimator;
        GameObject doll = rider.dollDriver;
        Assert.False(doll.activeSelf);
        s.bike.Speed = 30;
        EngineHost.Frame();
        // A trigger collider placed exactly on the bike's position is how the crash is set off.
        DeadZone zone = Place<DeadZone>();
        zone.transform.position = s.bike.transform.position;
        zone.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        EngineHost.RunFor(0.5f);
        Assert.True(doll.activeSelf);
        // The ragdoll is detached and left at the root, so it stays put rather than following the
        // bike.
        Assert.Null(doll.transform.parent);
        Assert.False(rider.animatorIKControl.gameObject.activeSelf);
        Assert.Equal(24.8f, rider.currentSpeed, 3); // half-speed crash from the zone's frame on: 0.26 s of decay at 20/s
        Assert.Equal("Dead", s.camera.nowFollowData.name);
        Assert.True(s.rule.isFail);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R4_parked_in_the_bay_the_passenger_walks_the_path_to_the_bike_and_is_seated()
    {
        DrivingScene s = Scenes.Started();
        ParkingGetOnArea bay = PickUp(s);
        MotorPassagerAnimator passager = bay.currentPasssager;
        // Entering the bay stops the engine straight away, before any walking starts.
        bay.ParkngIn();
        Assert.False(s.bike.engineRunning);
        EngineHost.RunFor(3f);
        Assert.Equal(1, Played("PassagerGetOn"));
        // The passenger is given the bike's child spline GetOnLeft as its walk path.
        Assert.Equal(s.bike.transform.Find("GetOnLeft").GetComponent<CurvySpline>(), passager.getOnPath);
        Assert.Equal("PassagerWalk", passager.passagerIkAnimator.animator.CurrentState());
        Assert.True(s.hud.skipButton.activeSelf);
        Assert.InRange(passager.transform.position.x, -1.45f, -1f);
        EngineHost.RunFor(4f);
        Assert.True(passager.isGetOn);
        Assert.Null(bay.GetComponent<MiniMapPoint>());
        // Once seated, the passenger is parented to the rider's passenger target with a zero local
        // offset.
        Assert.Equal(s.rule.userCarDriverAnimator.passagerTargetTransform, passager.transform.parent);
        Assert.Equal(Vector3.zero, passager.transform.localPosition);
        Assert.Equal("MotorBikeStand", passager.passagerIkAnimator.animator.CurrentState());
        Assert.False(s.hud.skipButton.activeSelf);
        Assert.True(s.bike.canControl && s.bike.engineRunning);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R4_the_skip_button_seats_the_walking_passenger_at_once()
    {
        DrivingScene s = Scenes.Started();
        ParkingGetOnArea bay = PickUp(s);
        MotorPassagerAnimator passager = bay.currentPasssager;
        bay.ParkngIn();
        EngineHost.RunFor(3f);
        // Skipping hands control back and hides the button straight away; the passenger's seating
        // is only checked 0.6 s later.
        s.rule.SkipThePasagerWalkAnimator();
        Assert.True(s.bike.canControl);
        Assert.False(s.hud.skipButton.activeSelf);
        EngineHost.RunFor(0.6f);
        Assert.True(passager.isGetOn);
        Assert.Null(bay.GetComponent<MiniMapPoint>());
        Assert.Equal(s.rule.userCarDriverAnimator.passagerTargetTransform, passager.transform.parent);
        Assert.Equal("MotorBikeStand", passager.passagerIkAnimator.animator.CurrentState());
        Assert.False(s.rule.inSkipState);
        // A later get-on of the same passenger walks to its end.
        Scenes.TapTip(1.5f);
        // Putting the passenger back on the stand and starting a new get-on on the same path
        // checks that the skip leaves nothing that stops a later walk from finishing.
        passager.transform.position = bay.passagerTargetTransform.position;
        passager.BeginGetOn(passager.getOnPath);
        EngineHost.RunFor(7f);
        Assert.True(passager.isGetOn);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R4_parked_at_the_drop_off_the_passenger_walks_off_to_the_stand_and_the_marker_goes()
    {
        DrivingScene s = Scenes.Started();
        MotorPassagerAnimator passager = Seated(s);
        ParkingGetOffArea bay = DropOff(s);
        bay.ParkngIn();
        Assert.False(s.bike.engineRunning);
        EngineHost.RunFor(3f);
        // The passenger is unparented from the bike as the get-off starts.
        Assert.Null(passager.transform.parent);
        Assert.Equal("PassagerWalk", passager.passagerIkAnimator.animator.CurrentState());
        Assert.Equal("RightSide", s.camera.nowFollowData.name);
        Assert.True(s.hud.skipButton.activeSelf);
        EngineHost.RunFor(4f);
        Assert.True(passager.isGetOff);
        // A walked get-off ends about 0.5 units from the stand (compared to one decimal), whereas
        // the skip test expects the passenger exactly on the stand.
        Assert.Equal(0.5f, Vector3.Distance(passager.transform.position, bay.passagerTargetTransform.position), 1);
        Assert.Equal(270f, passager.transform.eulerAngles.y, 2);
        Assert.Equal("PassagerIdleStand", passager.passagerIkAnimator.animator.CurrentState());
        Assert.Equal(1, Played("PassagerGetOff"));
        Assert.Null(bay.GetComponent<MiniMapPoint>());
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R4_the_skip_button_puts_the_walking_passenger_on_the_stand_and_hands_the_bike_back()
    {
        DrivingScene s = Scenes.Started();
        MotorPassagerAnimator passager = Seated(s);
        ParkingGetOffArea bay = DropOff(s);
        bay.ParkngIn();
        EngineHost.RunFor(3f);
        s.rule.SkipThePasagerWalkAnimator();
        Assert.True(s.bike.canControl && s.bike.engineRunning);
        EngineHost.RunFor(0.55f); // the job is completed at 0.6 s (MissionTests Q12)
        Assert.Null(bay.GetComponent<MiniMapPoint>());
        Assert.Equal(bay.passagerTargetTransform.position, passager.transform.position);
        Assert.Equal(270f, passager.transform.eulerAngles.y, 2);
        // The rider's current passenger is cleared once the skipped get-off is complete.
        Assert.Null(s.rule.userCarDriverAnimator.currentPassager);
        Assert.Equal(1, Played("PassagerGetOff"));
        Assert.Empty(EngineHost.Errors);
        // A later get-off of the same passenger walks to its end.
        passager.BeginGetOff(passager.getOffPath, bay.passagerTargetTransform);
        EngineHost.RunFor(7f);
        Assert.True(passager.isGetOff);
    }

    [Fact]
    public void R5_a_waiting_passenger_turns_and_waves_at_the_rider_and_cheers_once_seated_at_speed()
    {
        DrivingScene s = Scenes.Started();
        // The passenger waits 8 units along x, and the bike is only moved to x = 4 later, so the
        // greeting sound must stay silent until then.
        MotorPassagerAnimator passager = Passager(new Vector3(8, 0, 0));
        PassagerSoundEffectTrigger greeter = passager.GetComponent<PassagerSoundEffectTrigger>();
        EngineHost.Frames(2);
        // After two frames the passenger has already turned 45 degrees away from its starting
        // rotation.
        Assert.Equal(45f, Quaternion.Angle(Quaternion.identity, passager.transform.rotation), 3);
        Assert.Equal(0, Played("FEMALE_Hey"));
        s.bike.transform.position = new Vector3(4, 0, 0);
        EngineHost.Frames(5);
        Assert.Equal("Say Hello", greeter.targetAnimator.CurrentState());
        Assert.Equal(1, Played("FEMALE_Hey"));
        s.rule.userCarDriverAnimator.currentPassager = passager;
        s.bike.Speed = 41;
        EngineHost.Frames(5);
        // Dropping from 41 to 39 does not cheer again; only the later climb from 37 back to 41
        // does, so each cheer needs a fresh rise past a level between those speeds.
        s.bike.Speed = 39;
        EngineHost.Frames(5);
        Assert.Equal(1, Played("FEMALE_Yahoo"));
        s.bike.Speed = 37;
        EngineHost.Frame();
        s.bike.Speed = 41;
        EngineHost.Frame();
        Assert.Equal(2, Played("FEMALE_Yahoo"));
        Assert.Empty(EngineHost.Errors);
    }

    [Theory]
    [InlineData(typeId.food, "TwoHands")]
    [InlineData(typeId.newspaper, "OneHand")]
    public void R6_the_recipient_takes_the_handed_parcel_in_both_hands_and_leaves_after_ten_seconds(typeId kind, string anchor)
    {
        PasserFinalIK recipient = Place<PasserFinalIK>("Recipient");
        recipient.interactionSystem = recipient.gameObject.AddComponent<InteractionSystem>();
        recipient.itemTwoPos = Point("TwoHands", new Vector3(0, 1, 0.3f), recipient.transform).transform;
        recipient.itemOnePos = Point("OneHand", new Vector3(0.3f, 1, 0.2f), recipient.transform).transform;
        Item parcel = Place<Item>("Parcel");
        parcel.id = kind;
        InteractionObject grip = parcel.gameObject.AddComponent<InteractionObject>();
        // The parcel starts away from the recipient, so the zero local position shows that
        // getTings moved it onto the anchor.
        parcel.transform.position = new Vector3(3, 0, 3);
        EngineHost.Frame();
        recipient.getTings(grip, parcel);
        Assert.Equal(anchor, parcel.transform.parent.name);
        Assert.Equal(Vector3.zero, parcel.transform.localPosition);
        Assert.Equal(grip, recipient.interactionSystem.GetInteractionObject(FullBodyBipedEffector.LeftHand));
        Assert.Equal(grip, recipient.interactionSystem.GetInteractionObject(FullBodyBipedEffector.RightHand));
        EngineHost.RunFor(9.9f);
        // Unity's overloaded != null reports whether the object is destroyed, so this checks that
        // the recipient still exists just before the ten seconds are up.
        Assert.True(recipient != null);
        EngineHost.RunFor(0.2f);
        // After about 10.1 s both the recipient and the parcel have been destroyed.
        Assert.True(recipient == null && parcel == null);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void R7_on_initMotorPosition_the_bike_skids_into_the_boarding_spot_and_then_lets_go()
    {
        DrivingScene s = Scenes.Started(DriveMode.Level);
        s.bike.maxSpeed = 72;
        ParkingGetOnArea area = s.rule.currentGetOnArea = Place<ParkingGetOnArea>("GetOnArea");
        MotorSkidPath skid = Place<MotorSkidPath>("SkidPath", area.transform);
        // Three points are added, but only the last one is moved and checked: it is the spot the
        // bike skids into.
        for (int i = 0; i < 3; i++) skid.paths.Add(Place<point>("Point" + i, skid.transform).gameObject);
        Transform spot = skid.paths[2].transform;
        spot.position = new Vector3(5, 0, 5);
        spot.rotation = Quaternion.Euler(0, 90, 0);
        EngineHost.Frame();
        Post(s, "initMotorPosition");
        // The notification is handled as soon as it is posted, so the skid is already on before
        // any frame runs.
        Assert.True(s.bike.skidAnyWay);
        EngineHost.RunFor(0.2f);
        Assert.Equal(spot.position, s.bike.transform.position);
        // Within 0.2 s the bike is placed on the spot, faces the spot's direction, and moves along
        // it at 10 units per second with the motor reversed and the handbrake held.
        Assert.True(spot.forward == s.bike.transform.forward && spot.forward * 10 == s.bike.GetRigid.velocity);
        Assert.True(s.bike.motorInput == -1 && s.bike.handbrakeInput);
        EngineHost.RunFor(2f);
        // After two more seconds the skid flag and the handbrake are both released, handing the
        // bike back.
        Assert.False(s.bike.skidAnyWay);
        Assert.False(s.bike.handbrakeInput);
        Assert.Empty(EngineHost.Errors);
    }
}
