// The driving scene ("ingame") as its scene file would hold it, for the tests of every part that drives: the
// rule with its inspector fields, the follow camera with its presets, the HUD with the panels the rule
// switches, the time of day, the mission centre with its spawn point (or the level's own spawn point), and
// the player's bike, which the spawn point loads from Resources "Bus/car1" on the first frame.
using System.Collections.Generic;
using eeGames.Widget;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.UI;

public enum DriveMode { Career, Guide, Level, Free }

public class DrivingScene
{
    public CarParkGameRule rule;
    public SmoothFollow camera;
    public CarParkUICtrl hud;
    public MissionControlCenter missions;
    public CarSpawnPoint spawn;
    public RMCRealisticMotorcycleController bike { get { return rule.userCar; } }

    /// <summary>The HUD tween of that name (the rule plays them by name).</summary>
    public UITween Tween(string id) { return hud.transform.Find(id).GetComponent<UITween>(); }
}

/// <summary>The city of Scenes.City: the driving scene, the phone, the Missions root and the scene's prefabs.</summary>
public class City
{
    public DrivingScene scene;
    public MissionMobileSystem phone;
    public MobileIcon icon;
    public Transform missions;
    public Transform prefabs;
}

public static class Scenes
{
    public static readonly string[] Cameras = { "Camera1", "Camera2", "FirstView", "AnimationCamera", "RotationCamera", "Dead", "RightSide", "LeftSide", "Cam2" };
    static readonly string[] Tweens = { "AnimationCloseUI", "BestStar1", "BestStar2", "BestStar3", "Star1", "Star2", "Star3", "winOver", "winOverButton", "freeModeReward", "FreeModeRewardPanel", "RewardPanel", "MissionRight", "rewardBtn" };

    /// <summary>
    /// The scene in that mode, as the mode menu leaves the flags: Career is a returning player (the mission
    /// centre's spawn point), Guide the first entry (the guide level's point), Level the level mode at
    /// UserData.nowlevel (the level's point), Free the free mode. Without the mission centre, the level's
    /// point starts the bike in every mode. Objects wake here and start on the next frame.
    /// </summary>
    public static DrivingScene Driving(DriveMode mode = DriveMode.Career, bool missionCentre = true)
    {
        ModeInfo.GetSington().IsInLevelMode = mode == DriveMode.Level;
        ModeInfo.GetSington().IsInFreeMode = mode == DriveMode.Free;
        PlayerPrefs.SetInt("FirstEnterInGame", mode == DriveMode.Guide ? 0 : 1);
        UnityEngine.SceneManagement.SceneManager.SetLoadedScene("ingame");
        List<GameObject> sleeping = new List<GameObject>();
        DrivingScene s = new DrivingScene();

        LanvozaDayTimeSystem day = Add<LanvozaDayTimeSystem>("DayTime", null, sleeping);

        s.camera = Add<SmoothFollow>("FollowCamera", null, sleeping);
        foreach (string name in Cameras) s.camera.followDatas.Add(new SmoothFollowData { name = name });
        FollowCameraRotation rotation = s.camera.gameObject.AddComponent<FollowCameraRotation>();
        rotation.normalTargetCameraParent = s.camera.transform;
        rotation.targetCamera = Add<Camera>("Camera", s.camera.transform, null);

        s.hud = Add<CarParkUICtrl>("HUD", null, sleeping);
        Transform hud = s.hud.transform;
        s.hud.timeText = Add<Text>("Time", hud, null);
        s.hud.starTimeText = Add<Text>("StarTime", hud, null);
        s.hud.infoText = Add<Text>("Info", hud, null);
        s.hud.infoText.gameObject.SetActive(false);
        s.hud.goodText = Add<Text>("Goods", hud, null);
        s.hud.skipButton = Add<Button>("Skip", hud, null).gameObject;
        s.hud.controlUI = Add<Image>("Controls", hud, null).gameObject;
        s.hud.pausePanel = Panel("Pause", hud);
        s.hud.failPanel = Panel("Fail", hud);
        s.hud.winPanel = Panel("Win", hud);
        s.hud.starMoneyText = Add<Text>("StarMoney", s.hud.winPanel.transform, null);
        s.hud.timeMoneyText = Add<Text>("TimeMoney", s.hud.winPanel.transform, null);
        s.hud.starInfoText = Add<Text>("StarInfo", s.hud.winPanel.transform, null);
        s.hud.timeInfoText = Add<Text>("TimeInfo", s.hud.winPanel.transform, null);
        s.hud.totalMoneyText = Add<Text>("TotalMoney", s.hud.winPanel.transform, null);
        foreach (string id in Tweens) Add<Image>(id, hud, null).gameObject.AddComponent<UITween>().tweenName = id;
        FreeModeReward coins = Add<FreeModeReward>("FreeModeReward", hud, null);
        coins.gameObject.AddComponent<Image>();
        coins.rewardText = Add<Text>("Coins", coins.transform, null);
        coins.money = 100;

        if (missionCentre)
        {
            s.missions = Add<MissionControlCenter>("MissionControlCenter", null, sleeping);
            s.missions.spawnPoints = new GameObject("SpawnPoints");
            s.missions.spawnPoints.transform.SetParent(s.missions.transform, false);
        }

        CarParkGameRule rule = s.rule = Add<CarParkGameRule>("GameRule", null, sleeping);
        rule.dayTimeSystem = day;
        rule.followCamera = s.camera;
        rule.uiCtrl = s.hud;
        rule.controlRoot = s.hud.controlUI.transform;
        rule.cameraList = new[] { "Camera1", "Camera2", "FirstView" };
        rule.banenrToggle = Add<BannerToggler>("Banner", hud, null);
        rule.freeModeTip = Panel("FreeModeTip", hud);
        rule.freeModePanel = Add<FreeModeRewardPanel>("FreeModeRewardPanel", hud, null);
        rule.freeModePanel.rewardText = Add<Text>("Coins", rule.freeModePanel.transform, null);
        rule.freeModePanel.gameObject.SetActive(false);
        rule.rewardPanel = Add<MissionRewardPanel>("MissionRewardPanel", hud, null);
        rule.rewardPanel.rewardText = Add<Text>("Reward", rule.rewardPanel.transform, null);
        rule.rewardPanel.missionInfo = Add<Text>("Info", rule.rewardPanel.transform, null);
        rule.rewardPanel.watchad = Add<WatchAdButtonWithTwoStates>("WatchAd", rule.rewardPanel.transform, null);
        rule.rewardPanel.watchad.readyState = Add<Image>("Ready", rule.rewardPanel.watchad.transform, null).gameObject;
        rule.rewardPanel.watchad.notReadyState = Add<Image>("NotReady", rule.rewardPanel.watchad.transform, null).gameObject;
        rule.rewardPanel.continueMissionButton = Add<Button>("Continue", rule.rewardPanel.transform, null).gameObject;
        rule.rewardPanel.gameObject.SetActive(false);

        // The city's spawn point serves a returning player and free mode; otherwise the level brings its own.
        bool cityPoint = missionCentre && (mode == DriveMode.Career || mode == DriveMode.Free);
        Transform level = cityPoint ? s.missions.spawnPoints.transform : new GameObject("Level").transform;
        s.spawn = Add<CarSpawnPoint>("CarSpawnPoint", level, null);
        if (cityPoint) s.missions.carSpawnPointList.Add(s.spawn);

        foreach (GameObject go in sleeping) go.SetActive(true);
        return s;
    }

    /// <summary>
    /// The scene, started: the bike is placed and bound, the rider has mounted and the engine runs
    /// (the player has control unless in the guide), and the tip is tapped away.
    /// </summary>
    public static DrivingScene Started(DriveMode mode = DriveMode.Career, bool missionCentre = true)
    {
        DrivingScene s = Driving(mode, missionCentre);
        RunUntilRiding();
        return s;
    }

    /// <summary>The scene runs 5 s (the rider mounts and starts the engine); the tip that levels 1 and 3 then show is tapped away.</summary>
    public static void RunUntilRiding()
    {
        EngineHost.RunFor(5f);
        int level = Main.Sington().GetUserData().nowlevel;
        if (level == 1 || level == 3) TapTip(1.5f);
    }

    /// <summary>The player taps the screen after the given time, as a tip waits for (it pauses the game).</summary>
    public static void TapTip(float after)
    {
        EngineHost.RunFor(after);
        EngineHost.SetMouseButton(0, true);
        EngineHost.Frame();
        EngineHost.SetMouseButton(0, false);
    }

    /// <summary>
    /// The city around the driving scene (Career unless given): the roads, crosses C0 (0,0,0) and C1 (600,0,0)
    /// joined by a street whose lane C0->C1 runs at z -2 and lane C1->C0 at z 2; the GPS and map centres with the
    /// in-game and phone maps; the mission arrow; the phone (icon, screen, job list, accept/delete/give-up buttons
    /// wired to the phone) and the Missions root for the jobs; one sprite a typeId for the job icons; a job
    /// message every 10 s. The tests place the jobs under City.missions and the scene's prefabs under
    /// City.prefabs (inactive).
    /// </summary>
    public static City City(DriveMode mode = DriveMode.Career)
    {
        City c = new City { scene = Driving(mode) };
        GameObject root = new GameObject("City");
        root.SetActive(false);
        Transform city = root.transform;
        c.prefabs = new GameObject("Prefabs").transform;
        c.prefabs.gameObject.SetActive(false);

        TrafficNavigation roads = Add<TrafficNavigation>("Roads", city, null);
        TrafficCross c0 = Add<TrafficCross>("C0", roads.transform, null), c1 = Add<TrafficCross>("C1", roads.transform, null);
        c1.transform.position = new Vector3(600, 0, 0);
        roads.crossList.AddRange(new[] { c0, c1 });
        CurvySpline there = Lane(c0, c1, -2), back = Lane(c1, c0, 2);
        c0.directions.Add(new TrafficCrossDirection { cross = c1, inConnectRoads = { there }, outConnectRoads = { back } });
        c1.directions.Add(new TrafficCrossDirection { cross = c0, inConnectRoads = { back }, outConnectRoads = { there } });
        Add<GpsControlCenter>("GpsControlCenter", city, null);
        c.scene.rule.missionArrow = Add<MissionArrow>("MissionArrow", city, null);
        c.scene.rule.missionArrow.target = c.scene.camera.transform;

        MapPoint marker = UI<MapPoint>("MapPoint", c.prefabs);
        marker.pointImg = UI<Image>("Point", marker.transform);
        marker.receiveImg = UI<Image>("Receive", marker.transform);
        MapControlCenter maps = Add<MapControlCenter>("MapControlCenter", city, null);
        maps.missionCenter = c.scene.missions;
        maps.miniMaps = new[] { Map(mapType.ingame, city, marker), Map(mapType.mobileMap, city, marker) };
        foreach (typeId type in System.Enum.GetValues(typeof(typeId))) c.scene.missions.missionIconList.Add(new Sprite { name = type.ToString() });
        c.scene.missions.perSendMessageTime = 10;
        c.missions = Add<Missions>("Missions", city, null).transform;

        MobileIcon icon = c.icon = UI<MobileIcon>("Phone", city);
        icon.mobileIcon = UI<Image>("Icon", icon.transform);
        icon.message = UI<Image>("Badge", icon.transform);
        Transform info = UI<UITween>("MissionPanel", icon.transform).transform;
        info.GetComponent<UITween>().tweenName = "MissionPanel";
        icon.distance = UI<Text>("Distance", info);
        icon.reward = UI<Text>("Reward", info);
        icon.missionInfo = UI<Text>("Info", info);
        UITween panel = UI<UITween>("MobilePanel", icon.transform);
        panel.tweenName = "MobilePanel";
        icon.mobilePanelRoot = panel.gameObject;
        MissionMobileSystem phone = c.phone = UI<MissionMobileSystem>("Screen", panel.transform);
        phone.mobileIcon = icon;
        phone.peopleNames.AddRange(new[] { "Ann", "Bob", "Cai" });
        phone.missionListParent = UI<VerticalLayoutGroup>("List", phone.transform).transform;
        phone.missionInfo = UI<Text>("Info", phone.transform);
        phone.missionDistance = UI<Text>("Distance", phone.transform);
        phone.missionReward = UI<Text>("Reward", phone.transform);
        phone.goBtn = UI<Button>("Go", phone.transform).transform;
        (phone.receiveBtn = UI<Button>("Accept", phone.transform)).onClick.AddListener(phone.getMission);
        (phone.deleteBtn = UI<Button>("Delete", phone.transform)).onClick.AddListener(phone.deleteMission);
        (phone.giveUpButton = UI<Button>("GiveUp", phone.transform)).onClick.AddListener(phone.giveUpMission);
        phone.missionBtnPrefab = JobButton<MobileMissionButton>(c.prefabs).gameObject;
        SpecialMobileMissionButton special = JobButton<SpecialMobileMissionButton>(c.prefabs);
        special.watchadSp = new Sprite { name = "WatchAd" };
        special.goGarageSp = new Sprite { name = "Garage" };
        special.addOilSp = new Sprite { name = "Oil" };
        phone.specialMissionBtnPrefab = special.gameObject;

        root.SetActive(true);
        return c;
    }

    static CurvySpline Lane(TrafficCross from, TrafficCross to, float z)
    {
        CurvySpline lane = Add<CurvySpline>(from.name + "-" + to.name, from.transform.parent, null);
        Add<CurvySplineSegment>("P0", lane.transform, null).transform.position = from.transform.position + new Vector3(0, 0, z);
        Add<CurvySplineSegment>("P1", lane.transform, null).transform.position = to.transform.position + new Vector3(0, 0, z);
        return lane;
    }

    static MissionMiniMap Map(mapType type, Transform parent, MapPoint marker)
    {
        MissionMiniMap map = UI<MissionMiniMap>(type.ToString(), parent);
        map.type = type;
        map.mapPointPrefab = marker.gameObject;
        map.drager = UI<ScrollRect>("Drager", map.transform);
        map.center = UI<RectTransform>("Center", map.drager.transform);
        map.drager.content = map.map = UI<RectTransform>("Map", map.center);
        map.mapImageRoot = UI<RectTransform>("MapImage", map.map);
        for (int i = 0; i < 4; i++) map.limits[i] = UI<RectTransform>("Limit" + i, map.transform);
        return map;
    }

    static T JobButton<T>(Transform prefabs) where T : MobileMissionButton
    {
        T b = UI<T>(typeof(T).Name, prefabs);
        b.button = b.gameObject.AddComponent<Button>();
        b.missionButtonBg = b.gameObject.AddComponent<Image>();
        b.selectMissionIcon = UI<Image>("Icon", b.transform);
        b.selectOutLine = UI<Image>("Outline", b.transform);
        b.name = UI<Text>("Name", b.transform);
        b.money = UI<Text>("Money", b.transform);
        b.unReadMissionFlag = UI<Image>("Unread", b.transform).gameObject;
        return b;
    }

    /// <summary>A UI object (with a RectTransform) holding the component.</summary>
    static T UI<T>(string name, Transform parent) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject panel = Add<Image>(name, parent, null).gameObject;
        panel.SetActive(false);
        return panel;
    }

    /// <summary>A new object with the component; one that goes in sleeping wakes when the scene is complete.</summary>
    static T Add<T>(string name, Transform parent, List<GameObject> sleeping) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        if (sleeping != null)
        {
            go.SetActive(false);
            sleeping.Add(go);
        }
        return go.AddComponent<T>();
    }
}
