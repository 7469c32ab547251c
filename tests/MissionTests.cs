// Missions and the phone: the city's jobs of tests/Scenes.cs City, offered by driving past,
// sent to the phone, browsed, accepted, deleted, given up, done and paid; then the rules they rest on.
using System.Linq;
using FinalIK = RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the city's delivery, passenger and drive-in jobs end to end on a built scene and checks
/// the mission centre, the phone, the map points and the payout. Scene adds the jobs to the city's
/// mission root: a kiosk with a counter and parcel, a taxi bay that loads a person, the destination
/// Home with hand-over and drop-off, and three drive-in businesses made by Special. Tests move the
/// bike with DriveTo, one frame each so triggers fire, and let game time pass for the send
/// intervals and the reward count-up. PlayerPrefs values set before Scene shape what a test starts
/// with.
/// </summary>
public class MissionTests : GameTest
{
    /// <summary>
    /// Set by Scene; c.scene holds the bike, rule and mission centre, and c.phone and c.icon the
    /// phone and its icon.
    /// </summary>
    City c;
    MissionControlCenter centre;
    SendGoodMission shop;
    SendPeopleMission taxi;
    MissionTargetNode home;
    WatchAdMission cinema;
    GoGarageMission garage;
    BuyOilMission station;

    /// <summary>
    /// Read afresh each time, so tests can compare before and after a payout.
    /// </summary>
    static int Money { get { return Main.Sington().GetUserData().money; } }
    RMCRealisticMotorcycleController Bike { get { return c.scene.bike; } }

    static Transform Child(string name, Transform parent, float x = 0, float z = 0)
    {
        Transform t = new GameObject(name).transform;
        t.SetParent(parent, false);
        t.localPosition = new Vector3(x, 0, z);
        return t;
    }

    /// <summary>A trigger box of that size on a new child.</summary>
    static T Box<T>(string name, Transform parent, float size, float x = 0) where T : Component
    {
        // The box size is the full edge, so a 20 box reaches 10 either side of its centre.
        Transform t = Child(name, parent, x);
        BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return t.gameObject.AddComponent<T>();
    }

    /// <summary>A job at x, 6 m south of the lane C0->C1, with its map point and its business zone (20 m).</summary>
    T Job<T>(string name, typeId type, MissionGrade grade, float x) where T : MissionBaseNode
    {
        T job = Place<T>(name, c.missions);
        // z −8 with the zone's half-size of 10 covers z −18 to 2, so DriveTo's default z −2 is
        // inside the zone whenever x is within 10 of the job.
        job.transform.position = new Vector3(x, 0, -8);
        job.type = type;
        job.missionGrade = grade;
        job.missionName = name;
        // The map point gives each job a mapping marker whose flags tests read.
        job.gameObject.AddComponent<MiniMapPoint>();
        // Entering this zone is what offers the job.
        Box<MissionTrigger>("Zone", job.transform, 20).missionNode = job;
        return job;
    }

    /// <summary>A person as the loaders' prefab holds one: walker with its IK rig, greeter, hands.</summary>
    GameObject Person()
    {
        // Parented to the city's prefab root, beside the parcel and loader made below.
        Transform t = Child("Person", c.prefabs);
        Animator animator = t.gameObject.AddComponent<Animator>();
        MotorPassagerAnimator walker = t.gameObject.AddComponent<MotorPassagerAnimator>();
        // The walker's IK animator, the greeter and the hands all sit on the one object and refer
        // to each other.
        walker.passagerIkAnimator = t.gameObject.AddComponent<AnimatorIKControl>();
        PassagerSoundEffectTrigger greeter = t.gameObject.AddComponent<PassagerSoundEffectTrigger>();
        greeter.targetAnimator = animator;
        greeter.motorPassager = walker;
        PasserFinalIK hands = t.gameObject.AddComponent<PasserFinalIK>();
        hands.interactionSystem = t.gameObject.AddComponent<FinalIK.InteractionSystem>();
        // Both item positions are the person's own transform.
        hands.itemOnePos = hands.itemTwoPos = t;
        return t.gameObject;
    }

    /// <summary>A drive-in job (film, garage, fuel): its door with the 3-D menu, its floating sign, its end point.</summary>
    T Special<T, TMenu>(string name, typeId type, MissionGrade grade, float x, string menuField, string uiField) where T : MissionBaseNode where TMenu : Component
    {
        T job = Job<T>(name, type, grade, x);
        // A 4-wide door at the job itself; DriveTo(x, −8) enters it.
        job.trigger = Box<MissionStartTrigger>("Door", job.transform, 4);
        job.trigger.missionNode = job;
        TMenu menu = job.trigger.gameObject.AddComponent<TMenu>();
        LevelUIControl ui = PlaceUI<LevelUIControl>("Menu", job.transform);
        ui.uitween = ui.gameObject.AddComponent<eeGames.Widget.UITween>();
        // Set writes each named field: the menu's 3-D UI and job, the job's menu and 3-D menu
        // object, the end point 4 along z and the spinning sign.
        Set(menu, "leve3dUI", ui);
        Set(menu, "missionNode", job);
        Set(job, menuField, menu);
        Set(job, uiField, Child("Menu3D", job.transform).gameObject);
        // compltePoint is where the bike is put on stopping at the door, as Q5 checks.
        Set(job, "compltePoint", Child("End", job.transform, 0, 4));
        Set(job, "rotateItem", Place<RotateMeat>("Meat", Child("Sign", job.transform)));
        return job;
    }

    /// <summary>
    /// The city with its jobs: a kiosk (newspaper parcel) at x 100, a taxi bay at 200, the destination "Home" at 400
    /// (hand-over at 400, drop-off bay at 430), a cinema (watch-ad) at 500, the garage at 550, the fuel station
    /// at 580. With started, the scene has run 5 s: the rider is on and the engine runs.
    /// </summary>
    void Scene(bool started = true)
    {
        c = Scenes.City();
        centre = c.scene.missions;
        GameObject person = Person();
        // One loader holding the person; the taxi bay loads from it and Home's door reuses the
        // same passager.
        PassagerLoader loader = Place<PassagerLoader>("PassagerLoader", c.prefabs);
        loader.passagers.Add(person.GetComponent<MotorPassagerAnimator>());
        loader.fixPassager = loader.passagers[0];

        shop = Job<SendGoodMission>("Kiosk", typeId.newspaper, MissionGrade.low, 100);
        // A 4-wide start trigger inside the 20 m zone: entering it takes the job at once, as Q11
        // shows.
        shop.trigger = Box<MissionStartTrigger>("Start", shop.transform, 4);
        shop.trigger.missionNode = shop;
        shop.missionGetThing = Place<MissionGetThing>("GetThing", shop.transform);
        // The counter stands 3 back from the kiosk; the rider walks there for the parcel.
        shop.missionGetThing.itemLoader = Place<ItemsLoader>("Counter", Child("Shop", shop.transform, 0, -3));
        shop.missionGetThing.animationPeoplePosition = shop.missionGetThing.itemLoader.transform;
        Item parcel = Place<Item>("Parcel", c.prefabs);
        parcel.id = typeId.newspaper;
        parcel.gameObject.AddComponent<FinalIK.InteractionObject>();
        // The counter's item, with the same newspaper id as the kiosk's job.
        shop.missionGetThing.itemLoader.items.Add(parcel);

        taxi = Job<SendPeopleMission>("Taxi", typeId.people, MissionGrade.low, 200);
        ParkArea bay = Box<ParkArea>("Bay", taxi.transform, 4);
        // A plain parking area, not a bus bay.
        bay.busParkingArea = false;
        bay.missionNode = taxi;
        taxi.parkArea = bay.gameObject;
        taxi.getOnArea = bay.gameObject.AddComponent<ParkingGetOnArea>();
        taxi.getOnArea.passagerLoaderPrefab = loader.gameObject;
        // The waiting person stands 3 to the side of the bay.
        taxi.getOnArea.passagerTargetTransform = Child("Stand", bay.transform, -3);

        // Home at x 400 is the only target, so every delivery and ride goes there.
        home = Place<MissionTargetNode>("Home", c.missions);
        home.transform.position = new Vector3(400, 0, -8);
        home.targetName = "Home";
        home.targetMain = Child("Main", home.transform).gameObject;
        home.light = Child("Light", home.targetMain.transform).gameObject;
        // Hand-over trigger at Home's centre; the rider stands 2 aside and the receiver comes from
        // a door 3 aside.
        home.giveThing = Box<MissionGiveThing>("Give", home.targetMain.transform, 4);
        home.giveThing.light = Child("Light", home.giveThing.transform).gameObject;
        home.giveThing.driverStandPoint = Child("Stand", home.giveThing.transform, -2);
        home.giveThing.peopleLoader = Place<PassagerLoader>("People", Child("Door", home.giveThing.transform, -3));
        home.giveThing.peopleLoader.passagers.Add(loader.fixPassager);
        // The drop-off bay sits 30 along x from Home, at 430.
        ParkArea drop = Box<ParkArea>("Drop", home.targetMain.transform, 4, 30);
        drop.busParkingArea = false;
        drop.gameObject.AddComponent<ParkingGetOffArea>().passagerTargetTransform = Child("Stand", drop.transform, -3);
        home.peopleGetOffPoint = drop.gameObject;
        // While the bike is inside this zone Home is kept out of the target list (Q2).
        Box<MissionTargetTrigger>("Zone", home.transform, 20).target = home;

        cinema = Special<WatchAdMission, WatchADBehavior>("Cinema", typeId.movie, MissionGrade.high, 500, "watchAD", "watchADUI");
        garage = Special<GoGarageMission, GoGarageBehavior>("Garage", typeId.garage, MissionGrade.medium, 550, "goGarage", "goGarageUI");
        station = Special<BuyOilMission, BuyOilBehavior>("Station", typeId.oil, MissionGrade.medium, 580, "buyOil", "buyOilUI");
        // Without started, a test can change the centre before the scene runs.
        if (started) Scenes.RunUntilRiding();
    }

    /// <summary>The bike at (x, 0, z), then a frame for the triggers.</summary>
    void DriveTo(float x, float z = -2)
    {
        // Moves the bike directly; one frame lets trigger enter and exit run.
        Bike.transform.position = new Vector3(x, 0, z);
        EngineHost.Frame();
    }

    /// <summary>The parcel job sent to the phone: the bike drives past the shop (the first job goes out 1 s later).</summary>
    void ShopOnPhone()
    {
        // Into the kiosk's zone and out again; the offered job is sent about 1 s later.
        DriveTo(100);
        DriveTo(50);
        EngineHost.RunFor(1.1f);
    }

    /// <summary>The phone opened from its icon (the list refreshes 0.1 s later).</summary>
    void Open()
    {
        // 0.2 s covers the list's 0.1 s refresh.
        c.icon.openMobile();
        EngineHost.RunFor(0.2f);
    }

    /// <summary>The selected job accepted on the phone, and the phone closed.</summary>
    void Accept()
    {
        Open();
        // Takes the job the phone has selected; closing the phone resumes time.
        c.phone.receiveBtn.onClick.Invoke();
        c.icon.closeMobile();
    }

    /// <summary>
    /// mobileButtons and mobileMissions are kept index-aligned.
    /// </summary>
    MobileMissionButton Button(MissionBaseNode job) { return c.phone.mobileButtons[c.phone.mobileMissions.IndexOf(job)]; }

    [Fact]
    public void Q1_scene_start_hides_the_jobs_gives_their_icons_and_starts_the_bike_at_the_saved_point()
    {
        // Set before the scene starts, so start-up picks spawn point 1.
        PlayerPrefs.SetInt("CarSpawnPointIndex", 1);
        Scene(false);
        // Added before the first frame, so it is index 1 when start-up reads the stored index.
        CarSpawnPoint second = Place<CarSpawnPoint>("CarSpawnPoint2", centre.spawnPoints.transform);
        second.transform.position = new Vector3(300, 0, 2);
        centre.carSpawnPointList.Add(second);
        EngineHost.Frames(2);
        Assert.True(centre.spawnPoints.activeSelf);
        Assert.Same(second, c.scene.rule.spawnPoint);
        Assert.Equal(new Vector3(300, 0, 2), Bike.transform.position);
        // At start each job's trigger, fetch point and park area are hidden and Home's main object
        // is off until a job needs them.
        Assert.False(shop.trigger.gameObject.activeSelf);
        Assert.False(shop.missionGetThing.gameObject.activeSelf);
        Assert.False(taxi.parkArea.activeSelf);
        // Icons are named after each job's type.
        Assert.Equal("newspaper", shop.missionIcon.name);
        Assert.Equal("movie", cinema.missionIcon.name);
        Assert.Equal(new[] { home }, centre.missionTargetList);
        Assert.False(home.targetMain.activeSelf);
        Assert.Equal("当前没有可用任务", c.phone.missionInfo.text);

        // Back off the second point, saving writes index 0.
        Bike.transform.position = new Vector3(10, 0, 5);
        MissionControlCenter.SaveSpawnPointIndex();
        Assert.Equal(0, PlayerPrefs.GetInt("CarSpawnPointIndex"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Q2_driving_past_a_business_offers_its_job_and_a_destination_near_the_bike_is_kept_out()
    {
        Scene();
        // In the kiosk zone the job is offered; at 400 the bike has left that zone and the job is
        // withdrawn.
        DriveTo(100);
        Assert.Contains(shop, centre.missionList);
        // At 400 the bike stands in Home's zone, so Home is kept out; at 300 it is outside and
        // Home is listed.
        DriveTo(400);
        Assert.DoesNotContain(shop, centre.missionList);
        Assert.DoesNotContain(home, centre.missionTargetList);
        DriveTo(300);
        Assert.Contains(home, centre.missionTargetList);

        // A fuel job only at half a tank or less; its sign spins while the bike is near.
        DriveTo(580);
        Assert.DoesNotContain(station, centre.missionList);
        DriveTo(300);
        // 40 is at or below half, so the station now offers its job and its sign spins while the
        // bike is near.
        PlayerPrefs.SetFloat("OilPesent", 40);
        DriveTo(580);
        Assert.Contains(station, centre.missionList);
        Assert.True(station.rotateItem.isRun);
        DriveTo(300);
        Assert.False(station.rotateItem.isRun);
    }

    [Fact]
    public void Q3_job_messages_reach_the_phone_every_interval_and_the_ad_job_waits_for_an_ad()
    {
        Scene();
        DriveTo(500);
        // In the cinema zone but with ads off, nothing is sent in 10 s; once ads are allowed the
        // next interval sends it.
        AdAllowableControl.adAllowable = false;
        EngineHost.RunFor(10f);
        Assert.Empty(c.phone.mobileMissions);
        AdAllowableControl.adAllowable = true;
        EngineHost.RunFor(10f);
        Assert.Equal(new MissionBaseNode[] { cinema }, c.phone.mobileMissions);
        Assert.True(c.icon.message.gameObject.activeSelf);
        // The film job pays 7000.
        Assert.Equal("7000", Button(cinema).money.text);
        // A special job's distance is the straight line from the bike.
        Assert.Equal(6, cinema.missionDistance);
        // Once sent, its map point's sendedFlag is on.
        Assert.True(cinema.mappingMapPoint.sendedFlag);
    }

    [Fact]
    public void Q4_a_parcel_job_gets_a_destination_and_pay_by_the_road_distance()
    {
        Scene();
        ShopOnPhone();
        Assert.Same(home, shop.missionTarget);
        Assert.Same(shop, home.missionStart);
        // Kiosk at 100 to Home at 400 is 300 by road: 1000 + (300 / 150 − 1) × 2500 = 3500; 900 is
        // held at 450, giving 1000 + 2 × 2500 = 6000.
        Assert.Equal(300, shop.missionDistance);
        Assert.Equal(3500, shop.missionReward);
        // Sending activates the start trigger; no route is set until the job is accepted.
        Assert.True(shop.trigger.gameObject.activeSelf);
        Assert.Empty(TrafficNavigation.GetInstance().targetNavigationList);
        // 150 m or less pays the least, 450 m or more the most.
        Assert.Equal(new[] { 1000, 1000, 6000 }, new[] { 10f, 150f, 900f }.Select(d => centre.calculateMissionReward(d)));
    }

    [Fact]
    public void Q5_Q14_every_fourth_job_done_offers_the_watch_ad_job_here_after_filling_the_tank()
    {
        // Three jobs already done, so the fuel job done here is the fourth.
        PlayerPrefs.SetInt("totalMissionCount", 3);
        // Half a tank or less, so the station offers its job.
        PlayerPrefs.SetFloat("OilPesent", 40);
        Scene();
        DriveTo(580);
        EngineHost.RunFor(10f);
        // Fuel jobs show the Oil icon on the phone.
        Assert.Equal("Oil", Button(station).selectMissionIcon.sprite.name);
        Accept();
        // Into the door; after 1 s the 3-D menu is up and the bike stands on the end point.
        DriveTo(580, -8);
        EngineHost.RunFor(1f);
        Assert.True(station.buyOilUI.activeSelf);
        Assert.Equal(station.compltePoint.position, Bike.transform.position);
        // Buying fuel fills the tank to 100 and completes the job; the count reaches 4 and the
        // watch-ad job is sent at once.
        station.trigger.GetComponent<BuyOilBehavior>().buyOilClickBy3dUI();
        Assert.Equal(100f, OilAdder.GetSington().OilPesent());
        Assert.Equal(4, PlayerPrefs.GetInt("totalMissionCount"));
        Assert.Equal(new MissionBaseNode[] { cinema }, c.phone.mobileMissions);
        Assert.Contains(cinema, centre.missionList);
        // The 8th job done while that ad job is still on the phone does not send it twice.
        centre.sendFixWatchADMissionMessage();
        Assert.Equal(new MissionBaseNode[] { cinema }, c.phone.mobileMissions);
        // Completion also closes the fuel menu.
        Assert.False(station.buyOilUI.activeSelf);
        // From the 4th job on, the reward panel asks the SDK for an interstitial.
        Assert.Contains(EngineHost.Log, l => l.StartsWith("ShowInterstitialAds"));
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Q6_the_phone_shakes_for_a_message_opens_paused_and_closes_on_the_job_panel()
    {
        Scene();
        ShopOnPhone();
        Assert.True(c.icon.message.gameObject.activeSelf);
        Assert.False(c.icon.mobilePanelRoot.activeSelf);
        // Opening the phone pauses time.
        c.icon.openMobile();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(c.icon.mobilePanelRoot.activeSelf);
        // The phone opens on the job that sent the message.
        Assert.Same(Button(shop), c.phone.selectMissionBtn);
        c.phone.receiveBtn.onClick.Invoke();
        c.icon.closeMobile();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(c.icon.message.gameObject.activeSelf);
        // Two messages close together: the icon ends upright.
        c.icon.shake();
        EngineHost.RunFor(0.25f);
        c.icon.shake();
        EngineHost.RunFor(2.1f);
        // Once both shakes end, the icon's z is back to 0.
        Assert.Equal(0f, c.icon.mobileIcon.transform.localEulerAngles.z, 3);
        // The icon's texts belong to the accepted parcel job.
        Assert.Equal("3000米", c.icon.distance.text);
        Assert.Equal("3500", c.icon.reward.text);
        Assert.Equal("报纸配送", c.icon.missionInfo.text);
        // 1.1 s more and the job panel closes by itself.
        EngineHost.RunFor(1.1f);
        Assert.False(c.icon.mobilePanelRoot.activeSelf);
    }

    [Fact]
    public void Q7_the_phone_lists_the_jobs_and_shows_the_one_selected()
    {
        Scene();
        ShopOnPhone();
        // The film job is sent as well, within 10 s.
        DriveTo(500);
        EngineHost.RunFor(10f);
        Open();
        MobileMissionButton kiosk = Button(shop), film = Button(cinema);
        // The film job is listed first, though sent second.
        Assert.Equal(0, film.transform.GetSiblingIndex());
        // Delivery jobs get a sender's name from these; the special job gets none.
        Assert.Contains(shop.mobileName, new[] { "Ann", "Bob", "Cai" });
        Assert.True(string.IsNullOrEmpty(cinema.mobileName));
        // Selecting marks the job read and shows its message, distance and pay.
        kiosk.button.onClick.Invoke();
        Assert.Same(kiosk, c.phone.selectMissionBtn);
        Assert.False(kiosk.unReadMissionFlag.activeSelf);
        Assert.Equal("你收到了一份来自 Kiosk 的新订单", c.phone.missionInfo.text);
        Assert.Equal("距离: 3000米", c.phone.missionDistance.text);
        Assert.Equal("报酬: 3500", c.phone.missionReward.text);
        Assert.Equal("WatchAd", film.selectMissionIcon.sprite.name);
        Assert.True(c.phone.receiveBtn.gameObject.activeSelf && c.phone.deleteBtn.gameObject.activeSelf);
        // Selecting the film job shows its own description in place of the parcel's.
        film.button.onClick.Invoke();
        Assert.Same(film, c.phone.selectMissionBtn);
        Assert.Equal("前往电影院看场电影，休息一下吧！", c.phone.missionInfo.text);
    }

    [Fact]
    public void Q8_accepting_a_job_on_the_phone_routes_the_bike_and_points_the_arrow_to_it()
    {
        Scene();
        ShopOnPhone();
        Accept();
        Assert.Same(shop, centre.currentMission);
        Assert.True(centre.doingMisson && shop.isReceived);
        // Accepting makes the job's path the only navigation target, starting from the bike, and
        // turns the arrow to the shop.
        Assert.Equal(new[] { shop.path }, TrafficNavigation.GetInstance().targetNavigationList);
        Assert.Same(Bike.transform, shop.path.sourcePoint.point);
        Assert.Same(shop.transform, c.scene.rule.missionArrow.lookTarget);
        // The phone swaps accept for go and give up.
        Assert.True(c.phone.goBtn.gameObject.activeSelf && c.phone.giveUpButton.gameObject.activeSelf);
        Assert.False(c.phone.receiveBtn.gameObject.activeSelf);
        Assert.True(shop.mappingMapPoint.receivedFlag);
    }

    [Fact]
    public void Q9_deleting_an_offered_job_takes_it_off_the_phone()
    {
        Scene();
        ShopOnPhone();
        Open();
        // 0.2 s for the list to refresh after deleting.
        c.phone.deleteBtn.onClick.Invoke();
        EngineHost.RunFor(0.2f);
        Assert.Empty(c.phone.mobileButtons);
        // The button's object is gone from the list parent too.
        Assert.Empty(c.phone.missionListParent.Cast<Transform>());
        Assert.DoesNotContain(shop, centre.missionList);
        Assert.False(shop.trigger.gameObject.activeSelf);
        Assert.Equal("当前没有可用任务", c.phone.missionInfo.text);
        // Deleting withdraws the job, hides its trigger and clears its sent flag.
        Assert.False(shop.mappingMapPoint.sendedFlag);
    }

    [Fact]
    public void Q10_giving_up_the_current_job_frees_the_phone_and_the_job_can_be_taken_again()
    {
        Scene();
        ShopOnPhone();
        Accept();
        // Giving up clears the current job, route and arrow target but keeps the job offered with
        // its trigger active, ready to take again.
        c.phone.giveUpButton.onClick.Invoke();
        Assert.False(centre.doingMisson || shop.isReceived);
        Assert.Null(centre.currentMission);
        Assert.Null(c.scene.rule.missionArrow.lookTarget);
        Assert.Empty(TrafficNavigation.GetInstance().targetNavigationList);
        Assert.True(shop.trigger.gameObject.activeSelf);
        Assert.True(c.phone.receiveBtn.gameObject.activeSelf);
        Assert.False(c.phone.goBtn.gameObject.activeSelf);
    }

    [Fact]
    public void Q11_Q8_driving_into_the_shop_takes_the_job_the_rider_fetches_the_parcel_and_hands_it_over()
    {
        Scene();
        ShopOnPhone();
        int money = Money;
        // Straight into the start trigger, without accepting on the phone.
        DriveTo(100, -8);
        Assert.Same(shop, centre.currentMission);
        Assert.False(shop.trigger.gameObject.activeSelf);
        // Home and its hand-over light come on.
        Assert.True(home.targetMain.activeSelf && home.giveThing.light.activeSelf);
        // 10 s for the rider to fetch the parcel: it ends in the bag, the engine still runs and
        // the arrow now looks at Home.
        EngineHost.RunFor(10f);
        Assert.Equal("newspaper(Clone)", c.scene.rule.userPartyBus.bagloader.bag.name);
        Assert.True(Bike.engineRunning);
        Assert.Same(home.transform, c.scene.rule.missionArrow.lookTarget);

        // At Home's hand-over the parcel leaves the bag and the job pays 3500.
        DriveTo(400, -8);
        EngineHost.RunFor(10f);
        Assert.True(c.scene.rule.userPartyBus.bagloader.bag == null);
        Assert.Null(centre.currentMission);
        Assert.Empty(c.phone.mobileMissions);
        Assert.True(c.scene.rule.rewardPanel.gameObject.activeSelf);
        Assert.Equal(money + 3500, Money);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Q11_a_parcel_job_is_handed_over_where_a_passenger_job_was_since_offered_the_same_destination()
    {
        Scene();
        ShopOnPhone();
        // The taxi job is offered with the same destination before the parcel job is taken.
        DriveTo(200);
        EngineHost.RunFor(10f);
        Assert.Same(home, taxi.missionTarget);
        int money = Money;
        DriveTo(100, -8);
        EngineHost.RunFor(10f);
        DriveTo(400, -8);
        EngineHost.RunFor(10f);
        Assert.Null(centre.currentMission);
        // The parcel job still completes at Home and pays its 3500.
        Assert.Equal(money + 3500, Money);
    }

    [Fact]
    public void Q12_a_passenger_boards_at_the_bay_rides_to_the_drop_off_and_gets_off_then_the_job_is_paid()
    {
        Scene();
        DriveTo(200);
        // Out of the bay's zone: the passenger job is sent about 1 s later, and the bay holds a
        // waiting person.
        DriveTo(50);
        EngineHost.RunFor(1.1f);
        MotorPassagerAnimator passager = taxi.getOnArea.currentPasssager;
        Assert.NotNull(passager);
        int money = Money;
        // Entering the bay takes the job and points the arrow at Home.
        DriveTo(200, -8);
        Assert.Same(taxi, centre.currentMission);
        Assert.Same(home.transform, c.scene.rule.missionArrow.lookTarget);
        // Tapping the tip lets boarding go on; the person rides and control returns.
        Scenes.TapTip(15f);
        Assert.True(passager.isGetOn && Bike.canControl);
        // Drop-off at 430; 15 s for the get-off and the reward panel.
        DriveTo(430, -8);
        EngineHost.RunFor(15f);
        Assert.Null(centre.currentMission);
        // 200 m by road: 1000 + (200 / 150 - 1) * 2500.
        Assert.Equal(money + 1833, Money);
        // The passenger object is destroyed once off.
        Assert.True(passager == null);
        Assert.Null(c.scene.rule.missionArrow.lookTarget);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Q12_the_bay_serves_a_second_ride_once_the_job_is_offered_again()
    {
        Scene();
        // The same bay and loader must serve a second ride after the first is paid.
        for (int ride = 0; ride < 2; ride++)
        {
            DriveTo(200);
            DriveTo(50);
            EngineHost.RunFor(1.1f);
            int money = Money;
            DriveTo(200, -8);
            Scenes.TapTip(15f);
            Assert.True(taxi.getOnArea.currentPasssager.isGetOn);
            DriveTo(430, -8);
            EngineHost.RunFor(15f);
            Assert.Null(centre.currentMission);
            Assert.Equal(money + 1833, Money);
            // The reward panel is closed between rides.
            c.scene.rule.hideGetRewardPanel();
        }
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Q13_a_finished_job_is_paid_after_the_count_up_of_the_reward_panel()
    {
        Scene();
        ShopOnPhone();
        Accept();
        int money = Money;
        // As the rider's hand-over (GuyBehaviorControl) or the passenger's get-off (the rule) ends the job.
        centre.currentMission.completeMission();
        // Completion pauses time while the reward panel counts up.
        Assert.Equal(0f, Time.timeScale);
        EngineHost.RunFor(1f);
        // 1 s into the count-up the text is partway, between 1500 and 2000, and nothing is paid
        // yet.
        Assert.InRange(int.Parse(c.scene.rule.rewardPanel.rewardText.text), 1500, 2000);
        Assert.Equal(money, Money);
        // By 2.1 s the full 3500 shows and is paid, and the job count rises to 1.
        EngineHost.RunFor(1.1f);
        Assert.Equal("3500", c.scene.rule.rewardPanel.rewardText.text);
        Assert.Equal(money + 3500, Money);
        Assert.Equal(1, PlayerPrefs.GetInt("totalMissionCount"));
        Assert.False(centre.doingMisson);
        Assert.Empty(c.phone.mobileMissions);
        Assert.Null(c.scene.rule.missionArrow.lookTarget);
        c.scene.rule.hideGetRewardPanel();
        // Closing the panel restores time.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Q14_the_film_job_is_done_by_watching_a_rewarded_ad()
    {
        Scene();
        DriveTo(500);
        EngineHost.RunFor(10f);
        Accept();
        int money = Money;
        DriveTo(500, -8);
        EngineHost.RunFor(1f);
        Assert.True(cinema.watchADUI.activeSelf);
        // The 3-D menu's button plays a rewarded ad; 3 s covers the ad and completion.
        cinema.watchAD.watchADClickBy3dUI();
        EngineHost.RunFor(3f);
        Assert.Contains(EngineHost.Log, l => l.Contains("Rewarded video shown"));
        Assert.Null(centre.currentMission);
        // 8000 in all: 1000 and the 7000 the phone showed.
        Assert.Equal(money + 1000 + 7000, Money);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void Q14_the_garage_job_pays_and_opens_the_garage_when_the_reward_panel_closes()
    {
        Scene(false);
        // Set before the scene runs, so the garage job can be offered at once.
        centre.garageMissionStartLmitCount = 0;
        Scenes.RunUntilRiding();
        DriveTo(550);
        EngineHost.RunFor(10f);
        Accept();
        DriveTo(550, -8);
        EngineHost.RunFor(1f);
        garage.trigger.GetComponent<GoGarageBehavior>().goGarageClickBy3dUI();
        // For the garage job the reward panel hides its continue button.
        Assert.False(c.scene.rule.rewardPanel.continueMissionButton.activeSelf);
        EngineHost.RunFor(2.1f);
        Assert.Equal(1000, int.Parse(c.scene.rule.rewardPanel.rewardText.text));
        // Tells the host how to build the Loading scene, so closing the panel can load through it.
        EngineHost.Scenes["Loading"] = () => Place<Loading>();
        c.scene.rule.hideGetRewardPanel();
        EngineHost.Frames(3);
        // Three frames later the Garage scene is active.
        Assert.Equal("Garage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
