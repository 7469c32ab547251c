// The garage: the garage scene as it holds its objects, the show models from Resources/ShowBus.
using System;
using System.Linq;
using System.Reflection;
using bravonia;
using eeGames.Widget;
using EnhancedUI.EnhancedScroller;
using GameDataEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds the garage screen in code and drives it through its public handlers to pin down how cars,
/// paints, wheels and upgrades are browsed, tried on and paid for. OpenGarage wires every list,
/// tab, panel, bar and named tween onto an inactive root and only then activates it, so Garage
/// wakes with its fields already set; each test calls it first. Drag and DragTo fire the scroller's
/// drag-end callback as a finger letting go on an item would. Saved rereads a car's stored record,
/// so assertions see what was written, and Shown and Lit read tween and badge states back.
/// </summary>
public class GarageTests : GameTest
{
    /// <summary>
    /// Set by OpenGarage; each test builds a fresh one.
    /// </summary>
    Garage garage;
    /// <summary>
    /// The item-info panel under the root; its own unlock panel is the one G6 pays through with an
    /// ad.
    /// </summary>
    WatchAdToUnlockItem itemInfo;
    /// <summary>
    /// Created inactive; G2 reads whether the garage opened it by itself on arrival.
    /// </summary>
    GameObject levelSelectPanel;
    /// <summary>
    /// Loaded once for the class; Tab gives every tab these two sprites, and G1 and G7 compare by
    /// reference with Assert.Same to tell which tab is marked chosen.
    /// </summary>
    static readonly Sprite normalTab = Resources.Load<Sprite>("UI/tab"), chosenTab = Resources.Load<Sprite>("UI/tab_chosen");

    static GameObject Child(string name, Transform parent)
    {
        // Created with a RectTransform so it lays out under UI parents; SetParent with false keeps
        // the local values instead of preserving the world position.
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go;
    }

    static UnlockTypePanel UnlockPanel(string name, Transform parent)
    {
        // The same shape serves the car unlock, the upgrade and the item unlock: a price text and
        // three buttons whose active states tell which ways to pay are offered, as G3 checks.
        UnlockTypePanel panel = PlaceUI<UnlockTypePanel>(name, parent);
        panel.coinText = PlaceUI<Text>("Coins", panel.transform);
        panel.coinButton = Child("CoinButton", panel.transform);
        panel.watchAdButton = Child("WatchAdButton", panel.transform);
        panel.realMoneyButton = Child("RealMoneyButton", panel.transform);
        return panel;
    }

    static T List<T>(string name, Transform parent) where T : Component
    {
        T control = PlaceUI<T>(name, parent);
        // The ScrollRect shares the object with the EnhancedScroller added next; G1 reads its
        // horizontalNormalizedPosition.
        control.gameObject.AddComponent<ScrollRect>();
        // The Set helper assigns the control's scroller field by name, so the tests later reach
        // the same scroller as list.scroller.
        Set(control, "scroller", control.gameObject.AddComponent<EnhancedScroller>());
        return control;
    }

    static ThreeStateButton Tab(string name, Transform parent)
    {
        GameObject go = Child(name, parent);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        // Added after Image and Button; tests click a tab through its _button and read the Image's
        // sprite to see its state.
        ThreeStateButton tab = go.AddComponent<ThreeStateButton>();
        tab.normalSprite = normalTab;
        tab.choosedSprite = chosenTab;
        return tab;
    }

    static PropertyDisplayer Bar(string name, Transform parent)
    {
        // Tests read valueText for the stat's number and fullBar.fillAmount for how far the full
        // bar reaches.
        PropertyDisplayer bar = PlaceUI<PropertyDisplayer>(name, parent);
        bar.bar = PlaceUI<Image>("Bar", bar.transform);
        bar.fullBar = PlaceUI<Image>("Full", bar.transform);
        bar.valueText = PlaceUI<Text>("Value", bar.transform);
        return bar;
    }

    /// <summary>The garage scene: the screen's lists, tabs, panels, bars and named tweens, awake together.</summary>
    void OpenGarage()
    {
        // Makes sure the game singleton exists before the garage reads cars and user data from it.
        Main.Sington();
        // One cell template shared by the paint and wheel lists; kept inactive so the template
        // itself never shows, only the cells the scrollers make from it.
        CarItemsView cell = PlaceUI<CarItemsView>("CellView");
        cell.icon = PlaceUI<Image>("Icon", cell.transform);
        cell.lockFlag = Child("Lock", cell.transform);
        cell.gameObject.SetActive(false);

        GameObject root = new GameObject("Garage");
        // Inactive until every field below is filled: Unity wakes a component only once its object
        // is active, so Garage's start-up sees a complete screen; activating earlier would meet
        // null fields.
        root.SetActive(false);
        Transform t = root.transform;
        garage = root.AddComponent<Garage>();
        garage.busSpace = Child("BusSpace", t).transform;
        garage.carUnlockPanel = UnlockPanel("CarUnlock", t);
        garage.carUpgradeLockPanel = UnlockPanel("UpgradeUnlock", t);
        garage.CarControl = List<BuyCarControl>("Cars", t);
        garage.paintItemControl = List<PaintItemControl>("Paints", t);
        garage.wheelControl = List<WheelItemControl>("Wheels", t);
        // Only paints and wheels get the cell template; the car list is given none here.
        garage.paintItemControl.cellViewPrefab = garage.wheelControl.cellViewPrefab = cell;
        garage.paintButton = Tab("PaintTab", t);
        garage.wheelButton = Tab("WheelTab", t);
        garage.upgredeButton = Tab("UpgradeTab", t);
        garage.buyCarButton = Tab("BuyCarTab", t);
        // Each property list holds a single bar, so tests read index 0.
        garage.upgradeLevelPropertys.Add(Bar("Level", t));
        garage.speedPropertys.Add(Bar("Speed", t));
        garage.handlePropertys.Add(Bar("Handling", t));
        // These names must match the tweenName values the garage shows and hides; Shown looks them
        // up by the same strings, so a name that differs makes Shown throw from First instead of
        // failing an assertion.
        foreach (string name in new[] { "CarLock", "UpgradeButton", "PaintBanner", "WheelBanner", "BuyCarBanner", "UpgardeBanner" })
        {
            UITween tween = PlaceUI<UITween>(name, t);
            tween.tweenName = name;
            // Scale tweens that grow to one when shown; isShow is the state the tests read.
            tween.tweenType = UITween.UITweenType.uiScale;
            tween.showTargetScale = Vector3.one;
        }
        itemInfo = PlaceUI<WatchAdToUnlockItem>("ItemInfo", t);
        // Separate from the two panels on Garage, this one is shown for a locked paint or wheel.
        itemInfo.unlockPanel = UnlockPanel("ItemUnlock", itemInfo.transform);
        LevelAndScenePanelControl levels = PlaceUI<LevelAndScenePanelControl>("LevelSelect", t);
        // The chained assignment stores the same object in the control and in the field G2
        // inspects.
        levelSelectPanel = levels.panel = Child("Panel", levels.transform);
        levelSelectPanel.SetActive(false);
        PlaceUI<TopBarW>("TopBar", t);
        // Activating the root runs Awake and OnEnable for every component under it at once.
        root.SetActive(true);
        // Lets 0.6 s of game time pass so start-up and the opening tweens have run before any test
        // looks; G1 then needs 1.5 s more to reach the daily bonus.
        EngineHost.RunFor(0.6f);
    }

    GarageUnlockCheck Badges()
    {
        // A separate object watching targetGarage; tests step one frame after creating it before
        // reading the badges.
        GarageUnlockCheck check = Place<GarageUnlockCheck>();
        check.targetGarage = garage;
        check.paintUnlockAvailable = Child("Paint", check.transform);
        check.tyreUnlockAvailable = Child("Tyre", check.transform);
        check.upgradeAvailable = Child("Upgrade", check.transform);
        check.buyCarAvailable = Child("BuyCar", check.transform);
        return check;
    }

    static bool[] Lit(GarageUnlockCheck c)
    {
        // Fixed order paint, tyre, upgrade, buy car, matching the bool arrays in G10.
        return new[] { c.paintUnlockAvailable, c.tyreUnlockAvailable, c.upgradeAvailable, c.buyCarAvailable }.Select(b => b.activeSelf).ToArray();
    }

    /// <summary>A drag on a list that ends on the item: the scroller raises its DragEndEvent.</summary>
    static void Drag(EnhancedScroller scroller, int index)
    {
        ((Action<int>)typeof(EnhancedScroller).GetField("DragEndEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scroller))(index);
    }

    /// <summary>The paint or wheel list scrolled to the item and let go there.</summary>
    static void DragTo(PaintItemControl list, int index)
    {
        // The list is moved to the item first, then the drag-end callback is raised for the same
        // index.
        list.JumpTo(index);
        Drag(list.scroller, index);
    }

    static bool Shown(string tween)
    {
        // Searches every UITween in the scene, the item-info ones included; First throws when no
        // tween has that name.
        return UnityEngine.Object.FindObjectsOfType<UITween>().First(t => t.tweenName == tween).isShow;
    }

    /// <summary>The car's record as saved (read afresh from the table and the saves).</summary>
    static GDECarData Saved(string key)
    {
        // Saved is also called before OpenGarage (G8, G9, the upgrade-badge rule), so it makes
        // sure the singleton and its data exist first.
        Main.Sington();
        GDECarData car;
        // The bool result is ignored; tests change or check fields of the record read into car.
        GDEDataExtensions.TryGetCustom(key, out car);
        return car;
    }

    // ---- one test a job ----

    [Fact]
    public void G1_the_garage_opens_with_a_show_model_for_each_available_car_and_the_saved_car_selected()
    {
        // car2 is the second of three cars, so the saved choice must land on index 1.
        Main.Sington().GetUserData().nowcar = "car2";
        OpenGarage();
        Assert.Equal(new[] { "car1", "car2", "car3" }, garage.cars.Select(c => c.Key));
        Assert.Equal(new[] { "car1(Clone)", "car2(Clone)", "car3(Clone)" }, garage.carShows.Select(s => s.name));
        Assert.All(garage.carShows, s => Assert.Same(garage.busSpace, s.transform.parent));
        Assert.Equal("car2", garage.carShows[1].GetComponent<PartyBus>().cardata.Key);
        // The shown model follows the selected index: only the second show stays active.
        Assert.Equal(1, garage.nowCar);
        Assert.Equal(new[] { false, true, false }, garage.carShows.Select(s => s.activeSelf));
        // Index 1 of three cars gives a normalized position of 1 / (3 − 1) = 0.5.
        Assert.Equal(0.5f, garage.CarControl.scroller.GetComponent<ScrollRect>().horizontalNormalizedPosition, 3);
        Assert.True(Shown("BuyCarBanner") && !Shown("PaintBanner"));
        // The buy-car tab starts as the chosen tab, with its banner up and the paint banner down.
        Assert.Same(chosenTab, garage.buyCarButton.GetComponent<Image>().sprite);

        // 2.1 s after opening in all, the daily bonus window has come up.
        EngineHost.RunFor(1.5f);
        Assert.Equal(GameWindow.DailyBonus, GameWindowInterface.nowWindow);
    }

    [Fact]
    public void G2_the_first_visit_shows_the_garage_tip_and_a_later_one_opens_the_level_select()
    {
        // Opening as a visit that asks for the level select; both visits must clear this flag.
        CarParkGameRule.autoShowLevelSelect = true;
        OpenGarage();
        EngineHost.RunFor(0.5f);
        // The game is paused under the tip, and the shown-once flag is stored as 1.
        Assert.NotNull(GameObject.Find("Garege_Tip1(Clone)"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, PlayerPrefs.GetInt("ShowGarageTip1"));
        Assert.False(levelSelectPanel.activeSelf);
        Assert.False(CarParkGameRule.autoShowLevelSelect);

        // The second open rests on the ShowGarageTip1 flag stored above: no tip this time, and the
        // level select opens at once.
        Restart();
        CarParkGameRule.autoShowLevelSelect = true;
        OpenGarage();
        Assert.True(levelSelectPanel.activeSelf);
        Assert.False(CarParkGameRule.autoShowLevelSelect);
        EngineHost.RunFor(0.5f);
        Assert.Null(GameObject.Find("Garege_Tip1(Clone)"));
    }

    [Fact]
    public void G3_browsing_to_a_locked_car_shows_its_model_lock_price_and_stats()
    {
        OpenGarage();
        // Index 1 is car2, which a fresh save holds locked.
        Drag(garage.buyCarScroller, 1);
        Assert.Equal(new[] { false, true, false }, garage.carShows.Select(s => s.activeSelf));
        Assert.True(Shown("CarLock"));
        UnlockTypePanel panel = garage.carUnlockPanel;
        Assert.True(panel.gameObject.activeSelf);
        // car2's coin price; with an ad ready, the coin and watch-ad ways are offered, real money
        // is not.
        Assert.Equal("2000", panel.coinText.text);
        Assert.True(panel.coinButton.activeSelf && panel.watchAdButton.activeSelf && !panel.realMoneyButton.activeSelf);
        Assert.Equal("110", garage.speedPropertys[0].valueText.text);
        Assert.Equal(150f / 160, garage.speedPropertys[0].fullBar.fillAmount, 3);
        Assert.Equal("22", garage.handlePropertys[0].valueText.text);
        Assert.Equal("car2_paint1", ((CarItemsView)garage.paintScroller.activeCellViews[3])._data.Key);

        // Back on the unlocked first car the lock tween and panel go away and the speed reads
        // car1's 100.
        Drag(garage.buyCarScroller, 0);
        Assert.False(Shown("CarLock"));
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal("100", garage.speedPropertys[0].valueText.text);
    }

    [Theory]
    [InlineData(1, "coins")]
    [InlineData(1, "ad")]
    [InlineData(2, "real money")]
    public void G4_a_car_is_unlocked_with_coins_a_rewarded_ad_or_real_money(int car, string way)
    {
        OpenGarage();
        Drag(garage.buyCarScroller, car);
        UnlockTypePanel panel = garage.carUnlockPanel;
        // The real-money case uses index 2, car3, whose product car3_unlock is marked paid below.
        if (way == "coins")
        {
            // Too few coins: the first attempt opens one window on the widget stack instead of
            // buying.
            panel.OnCoinUnlock();
            Assert.Equal(1, WidgetManager.Instance.nowStackSize);
            // A fresh save holds 500 coins (G5 leaves 500 − 300 = 200), so 500 + 1500 = 2000 pays
            // car2's price exactly and leaves 0.
            Main.EarnMoney(1500, false);
            panel.OnCoinUnlock();
            Assert.Equal(0, Main.Sington().nowCoins);
        }
        else if (way == "ad")
        {
            // The rewarded ad completes over a few frames, and the unlock follows.
            panel.OnWatchAdUnlock();
            EngineHost.Frames(3);
        }
        else
        {
            panel.OnRealMoneyUnlock();
            // With no payment recorded, the first real-money call leaves the car locked.
            Assert.False(garage.GetNowCar().isunlock);
            Unibiller.SetPaidForTest("car3_unlock");
            panel.OnRealMoneyUnlock();
        }
        // Checked in the record read afresh, so every way must have stored the unlock, not only
        // changed the screen.
        Assert.True(Saved(garage.GetNowCar().Key).isunlock);
        Assert.False(Shown("CarLock"));
        Assert.False(panel.gameObject.activeSelf);
        // Each way ends with the Buy sound in the host's log.
        Assert.Contains("MasterAudio: play sound \"Buy\"", EngineHost.Log);
    }

    [Fact]
    public void G5_a_car_is_upgraded_one_level_for_coins_and_to_full()
    {
        OpenGarage();
        UnlockTypePanel panel = garage.carUpgradeLockPanel;
        // Going from level 0 to 1 costs 300 of the 500 starting coins.
        Assert.Equal("300", panel.coinText.text);
        panel.OnCoinUnlock();
        Assert.Equal(200, Main.Sington().nowCoins);
        Assert.Equal(1, Saved("car1").nowLevel);
        Assert.Equal("1", garage.upgradeLevelPropertys[0].valueText.text);
        // Level 1 lifts car1's speed from 100 to 108.
        Assert.Equal("108", garage.speedPropertys[0].valueText.text);
        // Below the top level the upgrade button and its pay panel stay up for the next step.
        Assert.True(Shown("UpgradeButton") && panel.gameObject.activeSelf);

        // Jumps to level 5 without coins; at the top the upgrade button and panel go away.
        garage.UpgradeFullSuccess();
        Assert.Equal(5, Saved("car1").nowLevel);
        Assert.Equal("140", garage.speedPropertys[0].valueText.text);
        Assert.Equal("30", garage.handlePropertys[0].valueText.text);
        Assert.False(Shown("UpgradeButton") || panel.gameObject.activeSelf);
    }

    [Fact]
    public void G6_a_locked_paint_and_wheel_are_tried_on_the_show_model_and_the_paint_is_unlocked_by_an_ad()
    {
        OpenGarage();
        PartyBus show = garage.carShows[0].GetComponent<PartyBus>();
        // The paint tab must be chosen before the paint list is used.
        garage.paintButton._button.onClick.Invoke();
        DragTo(garage.paintItemControl, 1);
        // A locked paint tried on colours the show model and is stored as nowpaint, while
        // temppaint keeps the last unlocked paint to fall back to, as G8 and the
        // leave-without-play rule show.
        Assert.Equal(Color.red, show.body.GetColor("_Color"));
        Assert.Equal("car1_paint2", Saved("car1").nowpaint.Key);
        Assert.Equal("car1_paint1", Saved("car1").temppaint.Key);
        UnlockTypePanel info = itemInfo.unlockPanel;
        Assert.True(info.gameObject.activeSelf);
        // The item panel offers the locked paint for 200 coins.
        Assert.Equal("200", info.coinText.text);

        // After the ad the tried paint becomes temppaint and is unlocked, so it is no longer
        // dropped.
        info.OnWatchAdUnlock();
        EngineHost.Frames(3);
        Assert.False(info.gameObject.activeSelf);
        Assert.Equal("car1_paint2", Saved("car1").temppaint.Key);
        Assert.True(Saved("car1").temppaint.isunlock);
        Assert.Equal(Color.red, show.body.GetColor("_Color"));

        garage.wheelButton._button.onClick.Invoke();
        DragTo(garage.wheelControl, 1);
        // One more frame for the wheel swap; afterwards the changer holds only the new wheel.
        EngineHost.Frame();
        Transform wheel = show.wheelChangers[0].transform;
        Assert.Equal("wheel_front_motor wheel02", wheel.GetChild(0).name);
        Assert.Equal(1, wheel.childCount);
        // borads then boradHolders, two each: for this wheel the first of each is on and the
        // second off.
        Assert.Equal(new[] { true, false, true, false }, show.borads.Concat(show.boradHolders).Select(b => b.activeSelf));
    }

    [Fact]
    public void G7_a_tab_button_shows_its_banner_alone_and_marks_itself_chosen()
    {
        OpenGarage();
        // Pairs each tab with the banner it owns.
        var tabs = new[] { (garage.paintButton, "PaintBanner"), (garage.wheelButton, "WheelBanner"), (garage.upgredeButton, "UpgardeBanner"), (garage.buyCarButton, "BuyCarBanner") };
        foreach (var (tab, _) in tabs)
        {
            tab._button.onClick.Invoke();
            foreach (var (other, banner) in tabs)
            {
                // After every click, only the clicked tab's banner is shown and only that tab has
                // the chosen sprite, whichever tab was chosen before.
                Assert.Equal(other == tab, Shown(banner));
                Assert.Same(other == tab ? chosenTab : normalTab, other.GetComponent<Image>().sprite);
            }
        }
    }

    [Fact]
    public void G8_play_keeps_the_shown_car_drops_a_locked_paint_tried_on_and_opens_mode_select()
    {
        // Unlocked in the stored table before opening, so Play can keep car2 as the user's car.
        Saved("car2").isunlock = true;
        OpenGarage();
        Drag(garage.buyCarScroller, 1);
        garage.paintButton._button.onClick.Invoke();
        // A locked paint tried on car2 stays its nowpaint until Play.
        DragTo(garage.paintItemControl, 1);
        Assert.Equal("car2_paint2", Saved("car2").nowpaint.Key);

        // Play sets the user's car to the one shown, puts nowpaint back to the last unlocked paint
        // and opens the mode select.
        garage.Play();
        Assert.Equal("car2", Main.Sington().GetUserData().nowcar);
        Assert.Equal("car2_paint1", Saved("car2").nowpaint.Key);
        Assert.NotNull(GameObject.Find("ModesSelectPanel"));
    }

    [Fact]
    public void G9_the_chosen_bike_drives_with_its_rider_in_its_saved_look_and_level_and_switches_to_first_person()
    {
        // car2 unlocked at level 2 with its second paint, and made the user's car before the
        // driving scene starts.
        GDECarData car2 = Saved("car2");
        car2.isunlock = true;
        car2.nowLevel = 2;
        car2.nowpaint = car2.paint_list[1];
        Main.Sington().GetUserData().nowcar = "car2";
        // Placed before the scene starts so the bike can set its mark width to the bus's wheel
        // width.
        RMCSkidmarks skidmarks = Place<RMCSkidmarks>();
        // Builds and runs a Level-mode drive; the bike is a car2 clone, ready to control.
        DrivingScene s = Scenes.Started(DriveMode.Level);
        RMCRealisticMotorcycleController rmc = s.bike;
        PartyBus bus = s.rule.userPartyBus;
        Assert.Equal("car2(Clone)", rmc.name);
        Assert.True(rmc.canControl);
        Assert.Equal("car2_paint2", bus.body.mainTexture.name);
        Assert.Equal("motor wheel01", bus.wheel.mainTexture.name);
        Assert.Equal(new[] { "wheel_front_motor wheel01", "wheel_back_motor wheel01" }, bus.wheelChangers.Select(w => w.currentWheel.name));
        // The controller's steering and speed are the values car2 at level 2 gives it.
        Assert.Equal(26f, rmc.SteerAngle);
        Assert.Equal(126f, rmc.maxSpeed);
        Assert.Equal(new[] { 10f, 100f, 1700f, 85f }, new[] { rmc.highSpeedSteerAngle, rmc.highSpeedSteerAngleAtSpeed, rmc.EngineTorque, rmc.fullStateSpeed });
        Assert.Equal(bus.wheelWidth, skidmarks.markWidth);

        // The first-person object is shown only while the first-person state is on.
        bus.SetFirstState(true);
        Assert.True(bus.FirstViewShowOBJ.activeSelf);
        bus.SetFirstState(false);
        Assert.False(bus.FirstViewShowOBJ.activeSelf);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void G10_badges_light_for_what_the_coins_or_a_ready_ad_can_unlock()
    {
        OpenGarage();
        GarageUnlockCheck badges = Badges();
        EngineHost.Frame();
        // With the starting coins and an ad ready, all four badges light after one frame.
        Assert.Equal(new[] { true, true, true, true }, Lit(badges));

        // No ad and 500 − 250 = 250 coins left: the paint badge (a 200-coin paint, as in G6) stays
        // lit, while the upgrade at 300 and car2 at 2000 are out of reach; 0.25 s lets the check
        // run again.
        AdAllowableControl.adAllowable = false;
        Main.PayMoeny(250, false);
        EngineHost.RunFor(0.25f);
        Assert.Equal(new[] { true, false, false, false }, Lit(badges));
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void The_upgrade_badge_stays_out_at_the_top_level_whatever_the_coins()
    {
        // Level 5 is the level G5's full upgrade reaches.
        Saved("car1").nowLevel = 5;
        OpenGarage();
        GarageUnlockCheck badges = Badges();
        EngineHost.Frame();
        Assert.False(badges.upgradeAvailable.activeSelf);
    }

    [Fact]
    public void The_lan_is_scaled_to_the_board_count_once_however_often_the_look_is_refreshed()
    {
        OpenGarage();
        PartyBus show = garage.carShows[0].GetComponent<PartyBus>();
        // Posted twice with the garage as sender; the lan's y scale must still read 0.2, not a
        // twice-scaled value.
        NotificationCenter.DefaultCenter.PostNotification(garage, "FreashPartyBusSurface");
        NotificationCenter.DefaultCenter.PostNotification(garage, "FreashPartyBusSurface");
        Assert.Equal(0.2f, show.lan.localScale.y, 4);
    }

    [Fact]
    public void A_bike_turned_into_a_show_model_keeps_every_chassis_part_named_by_a_keyword()
    {
        // A show model made from a bike: parts at the root and under Chassis, named as the
        // conversion looks for them.
        PartyBus bus = Place<PartyBus>("car1");
        foreach (string part in new[] { "ParkCube", "COM", "CameraTarget", "MotorWheelDust", "AirColliders", "Chassis" })
            new GameObject(part).transform.SetParent(bus.transform);
        foreach (string part in new[] { "MotoBody", "WheelTransforms", "Seat" })
            new GameObject(part).transform.SetParent(bus.transform.Find("Chassis"));
        bus.copyAttribute = Place<ShowCarCameraInfo>("Show").transform;
        // After conversion only MotoBody and WheelTransforms remain, now directly under the root;
        // the other parts, Chassis and its Seat are gone.
        bus.OneKeyChangeToShowBus();
        Assert.Equal(new[] { "MotoBody", "WheelTransforms" }, bus.transform.Cast<Transform>().Select(t => t.name));
    }

    [Fact]
    public void A_locked_paint_tried_on_is_dropped_when_the_garage_is_left_without_play()
    {
        OpenGarage();
        garage.paintButton._button.onClick.Invoke();
        DragTo(garage.paintItemControl, 1);
        // Leaving for the game scene without Play; after one frame the tried locked paint is gone
        // from nowpaint.
        Loading.LoadScene("ingame", "Loading");
        EngineHost.Frame();
        Assert.Equal("car1_paint1", Saved("car1").nowpaint.Key);
    }

    [Fact]
    public void The_first_purchase_offer_is_sold_with_the_second_car_only_and_never_twice()
    {
        OpenGarage();
        // 500 + 6500 = 7000 coins for the two cars bought below.
        Main.EarnMoney(6500, false);
        Drag(garage.buyCarScroller, 1);
        garage.carUnlockPanel.OnCoinUnlock();
        // After the second car the first-purchase offer's button state reads false.
        Assert.False(FirstPurchaseSingleton.instance.CheckButtonState());
        Drag(garage.buyCarScroller, 2);
        garage.carUnlockPanel.OnCoinUnlock();
        Assert.True(Saved("car3").isunlock);
        // Buying the third car must not log an error containing sell out.
        Assert.DoesNotContain(EngineHost.Errors, l => l.Contains("sell out"));
    }
}
