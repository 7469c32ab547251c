// The driving session (JOBS.md part D): CarParkGameRule's start, its handlers and the triggers that reach it.
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class DrivingSessionTests : GameTest
{
    [Fact]
    public void D1_a_level_session_loads_its_level_sets_the_clock_plays_music_places_the_camera_and_observes()
    {
        DrivingScene s = Scenes.Driving(DriveMode.Level);
        EngineHost.RunFor(1f);
        Assert.Equal("Level1(Clone)", s.rule.levelCreator.name);
        Assert.InRange(s.rule.time, 89f, 90f);
        Assert.Equal("InGame", MasterAudio.OnlyPlaylistController.PlaylistName);
        Assert.Equal(0, s.missions.maxMissionNum);
        Assert.Equal("Camera1", s.camera.nowFollowData.name);
        NotificationCenter.DefaultCenter.PostNotification(null, "SetRotationCamera");
        Assert.Equal("RotationCamera", s.camera.nowFollowData.name);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void D2_the_spawn_point_binds_the_players_bike_to_the_rule()
    {
        DrivingScene s = Scenes.Started();
        Assert.Equal("car1(Clone)", s.bike.name);
        Assert.Equal(s.bike.transform, s.rule.userCarDriverAnimator.transform);
        Assert.True(s.bike.canControl);
        Assert.Empty(EngineHost.Errors);
    }
}
