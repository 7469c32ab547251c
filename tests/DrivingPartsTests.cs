// Vehicle parts, cameras and AI movers, and the rules they rest on.
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

public class DrivingPartsTests : GameTest
{
    /// <summary>
    /// Builds one turn light whose sprite starts fully transparent, so any alpha the tests read
    /// later was set by the light itself; isRight decides which steering direction it answers.
    /// </summary>
    static SpriteRenderer Light(bool isRight)
    {
        BackLight light = Place<BackLight>(isRight ? "RightLight" : "LeftLight");
        light.isRight = isRight;
        SpriteRenderer sprite = light.gameObject.AddComponent<SpriteRenderer>();
        sprite.color = Color.clear;
        return sprite;
    }

    [Fact]
    public void V1_turn_lights_follow_the_steering_and_both_follow_the_brake()
    {
        // With throttle held and the steering axis at +1, fifty frames are enough for the right
        // light to fade almost fully in, while the left one must stay at exactly zero alpha.
        SpriteRenderer right = Light(true), left = Light(false);
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.SetAxis("Horizontal", 1f);
        EngineHost.Frames(50);
        Assert.True(right.color.a > 0.95f);
        Assert.Equal(0f, left.color.a);

        EngineHost.SetAxis("Vertical", 0f);
        // Releasing the throttle and holding Jump acts as the brake: both lights must come on, and
        // once Jump is released they must fade out again.
        EngineHost.SetButton("Jump", true);
        EngineHost.Frames(50);
        Assert.True(left.color.a > 0.95f && right.color.a > 0.95f);

        EngineHost.SetButton("Jump", false);
        EngineHost.Frames(50);
        Assert.True(left.color.a < 0.05f && right.color.a < 0.05f);
    }

    static CarShakeSpark Bike(out BoxCollider wall, out Mesh mesh)
    {
        // Builds a bike moving at 10 units per second along x, with a 2-unit box, a spark object
        // carrying a particle system, and one deformable child mesh with vertices at x 0.5 and x
        // -1. The wall starts at x 10, out of reach, and the closing Frame lets everything start
        // before a test moves the wall.
        CarShakeSpark spark = Place<CarShakeSpark>("Bike");
        spark.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
        spark.gameObject.AddComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        spark.contactSparkle = new GameObject("Spark");
        spark.contactSparkle.AddComponent<ParticleSystem>();
        MeshFilter body = Place<MeshFilter>("Body", spark.transform);
        body.sharedMesh = new Mesh { vertices = new[] { new Vector3(0.5f, 0, 0), new Vector3(-1, 0, 0) } };
        spark.isDeformable = true;
        spark.deformableMeshFilters = new[] { body };
        mesh = body.mesh;
        wall = Place<BoxCollider>("Wall");
        wall.size = new Vector3(2, 2, 2);
        wall.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frame();
        return spark;
    }

    static int Playing(CarShakeSpark spark)
    {
        // Counts the particle systems under the bike that are both playing and emitting, which is
        // how the tests count the sparks started by crashes.
        return spark.GetComponentsInChildren<ParticleSystem>().Count(p => p.isPlaying && p.enableEmission);
    }

    [Fact]
    public void V2_a_crash_starts_one_spark_plays_an_impact_and_dents_the_mesh_near_the_contact()
    {
        BoxCollider wall;
        Mesh mesh;
        CarShakeSpark spark = Bike(out wall, out mesh);
        wall.transform.position = new Vector3(1.5f, 0, 0);
        EngineHost.Frame();

        Assert.Equal(1, Playing(spark));
        Assert.Contains(EngineHost.Log, l => l.Contains("DefaultCarImpact"));
        // The dent moves only the vertex on the wall's side, from 0.5 into the range 0.25 to 0.35,
        // while the far vertex at -1 stays where it was.
        Assert.InRange(mesh.vertices[0].x, 0.25f, 0.35f);
        Assert.Equal(-1f, mesh.vertices[1].x);

        // Pulling the wall away for one frame and pushing it back makes a fresh contact, and a
        // second spark must then be playing, so each crash starts a spark of its own.
        wall.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frame();
        wall.transform.position = new Vector3(1.5f, 0, 0);
        EngineHost.Frame();
        Assert.Equal(2, Playing(spark));
    }

    [Fact]
    public void V3_the_garage_camera_orbits_by_touch_turns_by_itself_and_resets_and_the_show_camera_spins()
    {
        CameraTouchCtrl orbit = Place<CameraTouchCtrl>("GarageCamera");
        CameraRotate spin = Place<CameraRotate>("ShowCamera");
        EngineHost.Frame();
        EngineHost.SetAxis("TX", 100f);
        EngineHost.SetAxis("TY", -100f);
        // RunFor(1f) is fifty frames at the default frame time: CeilToInt(1 / 0.02 - 0.001) =
        // CeilToInt(49.999) = 50.
        EngineHost.RunFor(1f);
        Assert.Equal(50.06f, orbit.angle.y, 1);
        Assert.Equal(55f, orbit.angle.x, 1);
        Assert.Equal(10.2f, spin.transform.eulerAngles.y, 1);

        EngineHost.SetAxis("TX", 0f);
        EngineHost.SetAxis("TY", 0f);
        // With the touch axes back at zero the orbit keeps turning on its own, and angle.y grows
        // by 3 in one second, from 50.06 to 53.06. The camera's actual rotation trails it,
        // somewhere between 50 and that target.
        EngineHost.RunFor(1f);
        Assert.Equal(53.06f, orbit.angle.y, 1);
        Assert.InRange(orbit.transform.eulerAngles.y, 50f, 53.06f);

        // The reset comes as a notification posted through the default center, and it must zero
        // the orbit angle at once, with no frame in between.
        NotificationCenter.DefaultCenter.PostNotification(null, "ResetCamera");
        Assert.Equal(Vector3.zero, orbit.angle);
    }

    [Fact]
    public void V5_an_AI_car_steers_along_its_road_points()
    {
        RoadPoint a = Place<RoadPoint>("A"), b = Place<RoadPoint>("B");
        a.transform.position = new Vector3(0, 0, 20);
        b.transform.position = new Vector3(20, 0, 20);
        a.next = b;
        // The car starts facing +x with A, which lies along +z, as its target, so within 75 frames
        // it must turn to face +z and move at 10 along z.
        AICar car = Place<AICar>("AICar");
        car.gameObject.AddComponent<Rigidbody>();
        car.transform.forward = Vector3.right;
        car.point = a;
        EngineHost.RunFor(1.5f);
        Assert.True(Vector3.Dot(car.transform.forward, Vector3.forward) > 0.999f);
        Assert.Equal(10f, car.GetComponent<Rigidbody>().velocity.z, 2);

        // Putting the car 2 units short of A lets it reach A during the next 75 frames; it must
        // then have moved on to B and turned toward +x.
        car.transform.position = new Vector3(0, 0, 18);
        EngineHost.RunFor(1.5f);
        Assert.Same(b, car.point);
        Assert.True(car.transform.forward.x > 0.99f);
    }

    static SimplePath Path(params Vector3[] points)
    {
        SimplePath path = Place<SimplePath>("Path");
        path.pathPoints = points.Select(p => new GameObject("Point") { transform = { position = p } }).ToList();
        return path;
    }

    [Fact]
    public void V5_the_brake_walker_goes_from_the_last_path_point_to_the_second_and_turns_to_the_first()
    {
        AIBrake brake = Place<AIBrake>("Brake");
        brake.transform.position = new Vector3(100, 0, 0);
        // Three points; over 40 frames the walker must head first for the last point and then up
        // the line x = 100 toward the second, with pathLenth counting down from 2 to 1 as it goes.
        brake.path = Path(new Vector3(110, 0, 30), new Vector3(100, 0, 20), new Vector3(100, 0, 10));
        EngineHost.RunFor(0.8f);
        Assert.Equal(2, brake.pathLenth);
        Assert.Equal(100f, brake.transform.position.x);
        Assert.InRange(brake.transform.position.z, 10f, 20f);
        EngineHost.RunFor(1f);
        Assert.Equal(1, brake.pathLenth);
        // From the second point (100, 0, 20) to the first (110, 0, 30) the step is (10, 0, 10),
        // whose normalized x is 1/√2 ≈ 0.707, so the walker faces straight along that leg.
        Assert.Equal(0.707f, brake.transform.forward.x, 2);
        Assert.Equal(new Vector3(110, 0, 30), brake.transform.position);
        // A further second spent at the first point must leave pathLenth at 1 and log no error.
        EngineHost.RunFor(1f);
        Assert.Equal(1, brake.pathLenth);
        Assert.Empty(EngineHost.Errors);

        AIBrakeTest turner = Place<AIBrakeTest>("Turner");
        // A one-point path at x -10; after 500 frames the turner must face -x, toward that point.
        turner.path = Path(new Vector3(-10, 0, 0));
        EngineHost.RunFor(10f);
        Assert.True(Vector3.Dot(turner.transform.forward, Vector3.left) > 0.999f);
    }

    [Fact]
    public void V6_the_throttle_hand_tilts_while_held_and_comes_back_on_release()
    {
        MotorHandControl right = Place<MotorHandControl>("RightHand");
        MotorHandControl left = Place<MotorHandControl>("LeftHand");
        left.isrightHand = false;
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.RunFor(0.6f);
        // Thirty frames of throttle leave the right hand at 345 on x, 15 degrees back from its
        // rest at 0. The left hand, which answers only Vertical -1, is untouched.
        Assert.Equal(345f, right.transform.localEulerAngles.x, 1);
        Assert.Equal(Quaternion.identity, left.transform.localRotation);

        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.RunFor(0.3f);
        Assert.True(Quaternion.Angle(Quaternion.identity, right.transform.localRotation) < 0.1f);

        EngineHost.SetAxis("Vertical", -1f);
        EngineHost.RunFor(0.6f);
        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.RunFor(0.3f);
        Assert.True(Quaternion.Angle(Quaternion.identity, left.transform.localRotation) < 0.1f);

        // Starting from a rest of 10 degrees, the same throttle brings the hand to 355, again 15
        // degrees back, and release returns it to 10. The tilt is therefore measured from where
        // the hand began, not from zero.
        right.transform.localEulerAngles = new Vector3(10f, 0, 0);
        EngineHost.SetAxis("Vertical", 1f);
        EngineHost.RunFor(0.6f);
        Assert.Equal(355f, right.transform.localEulerAngles.x, 1);
        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.RunFor(0.3f);
        Assert.Equal(10f, right.transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void V7_a_wheel_model_is_swapped_for_the_chosen_wheel_and_kept_when_it_is_already_shown()
    {
        Main.Sington();
        GDEItemData wheel1, wheel2;
        GDEDataExtensions.TryGetCustom("car1_wheel1", out wheel1);
        GDEDataExtensions.TryGetCustom("car1_wheel2", out wheel2);
        PartyBusWheelChanger changer = Place<PartyBusWheelChanger>("FrontWheel");
        // A placeholder child stands for the wheel model already on the part; after the first swap
        // it must be gone, leaving a single child.
        new GameObject("OldWheel").transform.SetParent(changer.transform);

        changer.UpdateWheel(wheel1);
        EngineHost.Frame();
        GameObject first = changer.currentWheel;
        // The expected child names are built from each item's resouce field, so they follow
        // whatever resource the data names.
        Assert.Equal("wheel_front_" + wheel1.resouce, first.name);
        Assert.Single(changer.transform.Cast<Transform>());

        // Asking again for the wheel already shown must keep the same object. A different item
        // replaces it, and the old object compares equal to null once a frame has run its destroy.
        changer.UpdateWheel(wheel1);
        Assert.Same(first, changer.currentWheel);
        changer.UpdateWheel(wheel2);
        EngineHost.Frame();
        Assert.True(first == null);
        Assert.Equal("wheel_front_" + wheel2.resouce, changer.transform.GetChild(0).name);
    }

    // The rules the jobs rest on.

    [Fact]
    public void A_turn_light_needs_throttle_or_brake_and_a_hand_tilts_only_for_its_own_direction()
    {
        SpriteRenderer right = Light(true);
        MotorHandControl hand = Place<MotorHandControl>("RightHand");
        EngineHost.SetAxis("Horizontal", 1f);
        EngineHost.SetAxis("Vertical", -1f);
        // Braking with Vertical at -1 still lights the right turn light, yet the right hand, which
        // tilts only for throttle, stays at rest.
        EngineHost.RunFor(1f);
        Assert.True(right.color.a > 0.95f);
        Assert.Equal(Quaternion.identity, hand.transform.localRotation);

        // With neither throttle nor brake the light fades out, even though the steering axis is
        // still at +1.
        EngineHost.SetAxis("Vertical", 0f);
        EngineHost.Frames(50);
        Assert.True(right.color.a < 0.05f);
    }

    /// <summary>
    /// Pulls the wall away for one frame and pushes it back for another, giving one fresh contact
    /// for each call.
    /// </summary>
    static void HitAgain(BoxCollider wall)
    {
        wall.transform.position = new Vector3(10, 0, 0);
        EngineHost.Frame();
        wall.transform.position = new Vector3(1.5f, 0, 0);
        EngineHost.Frame();
    }

    [Fact]
    public void Crashes_make_nothing_with_the_bikes_crash_sound_off_no_dent_when_soft_and_dents_no_deeper_than_the_maximum()
    {
        BoxCollider wall;
        Mesh mesh;
        CarShakeSpark spark = Bike(out wall, out mesh);
        RMCRealisticMotorcycleController bike = spark.gameObject.AddComponent<RMCRealisticMotorcycleController>();
        spark.userCar = bike;
        // With the controller's crash sound switched off, a hit plays no spark and logs no impact
        // sound.
        bike.crashSoundEnable = false;
        HitAgain(wall);
        Assert.Equal(0, Playing(spark));
        Assert.DoesNotContain(EngineHost.Log, l => l.Contains("DefaultCarImpact"));

        bike.crashSoundEnable = true;
        // At 4 units per second the hit still plays a spark but leaves the vertex at 0.5, so a
        // slow hit does not dent.
        bike.GetRigid.velocity = new Vector3(4, 0, 0);
        HitAgain(wall);
        Assert.Equal(1, Playing(spark));
        Assert.Equal(0.5f, mesh.vertices[0].x);

        bike.GetRigid.velocity = new Vector3(10, 0, 0);
        // At 10 units per second with damageMultiplier 10 the dent is capped: the vertex moves
        // back by at most 0.5, ending between about 0 and 0.01.
        spark.damageMultiplier = 10;
        HitAgain(wall);
        Assert.InRange(0.5f - mesh.vertices[0].x, 0.49f, 0.5001f);
    }

    [Fact]
    public void The_orbit_speed_follows_the_canvas_reference_and_a_limited_arc_turns_back_at_its_ends()
    {
        CameraTouchCtrl orbit = Place<CameraTouchCtrl>("GarageCamera");
        orbit.touchAreaRootCanvasScaler = Place<UnityEngine.UI.CanvasScaler>("Canvas");
        orbit.touchAreaRootCanvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
        orbit.touchAreaRootCanvasScaler.referenceResolution = new Vector2(2560, 1440);
        orbit.horizontalAngleLimit = new Vector2(0, 90);
        orbit.autoRotationSpeed = 60;
        EngineHost.Frame();
        Assert.Equal(1f, orbit.speed, 3);

        // At 60 degrees per second the 90-degree arc takes 1.5 s, which is less than this 2 s run,
        // so an end must have been reached and the speed turned negative. The next 1.6 s is longer
        // than a full return, so the speed must be positive again.
        EngineHost.RunFor(2f);
        Assert.True(orbit.autoRotationSpeed < 0);
        Assert.InRange(orbit.angle.y, 0f, 90f);
        EngineHost.RunFor(1.6f);
        Assert.True(orbit.autoRotationSpeed > 0);
        Assert.InRange(orbit.angle.y, 0f, 90f);
    }

    [Fact]
    public void Touching_road_points_merge_and_an_AI_car_at_the_end_of_its_road_drives_on_straight()
    {
        RoadPoint a = Place<RoadPoint>("A"), b = Place<RoadPoint>("B"), c = Place<RoadPoint>("C");
        b.next = c;
        // A and B both carry trigger spheres and only A has a rigidbody, so one frame of physics
        // makes them touch. A must then take over B's next point, C, and B must be destroyed.
        a.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        a.gameObject.AddComponent<Rigidbody>();
        b.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        EngineHost.Frame();
        Assert.Same(c, a.next);
        Assert.True(b == null);

        AICar car = Place<AICar>("AICar");
        car.gameObject.AddComponent<Rigidbody>();
        car.transform.position = new Vector3(1, 0, 0);
        car.point = c;
        // C has no next point, so after one frame the car drops its target. From then on it keeps
        // its heading along +x at 10 units per second.
        EngineHost.Frame();
        Assert.Null(car.point);
        car.transform.forward = Vector3.right;
        EngineHost.RunFor(1f);
        Assert.True(car.transform.forward.x > 0.9999f);
        Assert.Equal(10f, car.GetComponent<Rigidbody>().velocity.x, 2);
    }
}

