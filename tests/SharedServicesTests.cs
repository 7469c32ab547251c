// Jobs U1-U14: shared services, UI helpers, settings, mode and level select; then the rules they rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using eeGames.Widget;
using UITween_OldVersion;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Exercises the game's shared UI and service layer inside the EngineHost simulation: named tweens,
/// the widget stack, notifications, time freezing, sound settings, hint and counter widgets, window
/// toggles, mode and level selection, and scene changes through Loading. Each test builds its own
/// objects with Place or PlaceUI, advances frames or simulated seconds through EngineHost, and then
/// asserts on transforms, active flags, Time.timeScale, PlayerPrefs or the host log. Restart stands
/// for a relaunch and shows which settings and flags persist. The later tests pin down the edge
/// rules the first fourteen rely on: repeated freezes, duplicate or destroyed observers, unknown
/// names and pops of absent panels.
/// </summary>
public class SharedServicesTests : GameTest
{
    /// <summary>A named scale tween as a scene holds it: shown at scale 1, hidden at 0, half a second each way.</summary>
    static UITween ScaleTween(string name, Transform parent = null)
    {
        // The same name goes on the GameObject and on tweenName, and the static ShowTween and
        // HideTween calls select the tween by that name.
        UITween t = PlaceUI<UITween>(name, parent);
        t.tweenName = name;
        t.tweenType = UITween.UITweenType.uiScale;
        // Only the shown scale is set; U1 shows the hidden end state is Vector3.zero.
        t.showTargetScale = Vector3.one;
        return t;
    }

    /// <summary>
    /// The texture content is irrelevant because the tests compare sprites only by reference with
    /// Assert.Same.
    /// </summary>
    static Sprite NewSprite() { return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); }

    /// <summary>
    /// Records each call as a string so a test can check both the content and the order of
    /// delivery.
    /// </summary>
    class Listener : MonoBehaviour
    {
        public List<string> got = new List<string>();
        /// <summary>
        /// Ping reads the sender's name and data["k"]. U3 posts from "Sender" with k = 1, which
        /// yields "Ping from Sender 1".
        /// </summary>
        void Ping(NotificationCenter.Notification note) { got.Add(note.name + " from " + note.sender.name + " " + note.data["k"]); }
        /// <summary>
        /// Bare takes no parameter, which shows that a method without a Notification argument is
        /// also called.
        /// </summary>
        void Bare() { got.Add("Bare"); }
    }

    [Fact]
    public void U1_NamedTweensPlayByNameAndTheOldComponentHandsOver()
    {
        UITween setting = ScaleTween("Setting");
        UITween other = ScaleTween("Other");
        // Scaled time is stopped. Passing true to ShowTween must run the tween anyway, or the
        // scale would still be zero after 0.6 s.
        TimeManager.scale = 0;
        UITween.ShowTween("Setting", true);
        EngineHost.RunFor(0.6f);
        Assert.Equal(Vector3.one, setting.transform.localScale);
        // Only the tween named Setting reacts; the one named Other stays hidden.
        Assert.False(other.isShow);
        UITween.HideTween("Setting", true);
        EngineHost.RunFor(0.6f);
        Assert.Equal(Vector3.zero, setting.transform.localScale);
        // SetTweenTarget and SetTweenHide jump straight to the end states without running any
        // frames.
        UITween.SetTweenTarget("Setting");
        Assert.Equal(Vector3.one, setting.transform.localScale);
        UITween.SetTweenHide("Setting");
        Assert.Equal(Vector3.zero, setting.transform.localScale);

        UITween_Old old = PlaceUI<UITween_Old>();
        old.tweenName = "Old";
        old.tweenType = UITween_Old.UITweenType.uiScale;
        old.showTargetScale = Vector3.one * 2;
        // After ChangeToNewVersion, the new static SetTweenTarget finds the tween by the old
        // component's name "Old" and applies its doubled scale, so its settings carry over.
        old.ChangeToNewVersion();
        UITween.SetTweenTarget("Old");
        Assert.Equal(Vector3.one * 2, old.transform.localScale);

        // A move on a plain object: setting the end state or playing the other way stops the running move.
        UITween_Old moved = Place<UITween_Old>();
        // With isTransfromPosition set, the old tween moves localPosition instead of scale: one
        // unit along x when shown, five when hidden.
        moved.isTransfromPosition = true;
        moved.showTargetPosition = Vector3.right;
        moved.hidePosition = Vector3.right * 5;
        moved.hideTime = 1f;
        moved.Show();
        EngineHost.RunFor(0.2f);
        // SetHide is called 0.2 s into a Show. If the Show kept running, the position would not
        // still be hidePosition 0.4 s later.
        moved.SetHide();
        EngineHost.RunFor(0.4f);
        Assert.Equal(moved.hidePosition, moved.transform.localPosition);
        moved.Hide();
        EngineHost.RunFor(0.2f);
        // SetTarget interrupts the Hide started 0.2 s earlier. The full second that follows would
        // let a still-running Hide overwrite the target.
        moved.SetTarget();
        EngineHost.RunFor(1f);
        Assert.Equal(moved.showTargetPosition, moved.transform.localPosition);
        moved.Hide();
        EngineHost.RunFor(0.2f);
        // Reversing mid-move: Show must take over from the Hide and end at the target.
        moved.Show();
        EngineHost.RunFor(1f);
        Assert.Equal(moved.showTargetPosition, moved.transform.localPosition);
        // The two directions have different durations. A 0.5 s Hide started 0.2 s into a 1 s Show
        // still ends at hidePosition.
        moved.showTime = 1f;
        moved.hideTime = 0.5f;
        moved.Show();
        EngineHost.RunFor(0.2f);
        moved.Hide();
        EngineHost.RunFor(1f);
        Assert.Equal(moved.hidePosition, moved.transform.localPosition);
    }

    [Fact]
    public void U2_WidgetStackPushesAndPops()
    {
        WidgetManager.Instance.Push(WidgetName.ShopPanle, true, false, false);
        GameObject shop = GameObject.Find("ShopPanle");
        // While both panels are on the stack, the shop underneath is inactive.
        WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, true, true);
        Assert.Equal(2, WidgetManager.Instance.nowStackSize);
        Assert.False(shop.activeSelf);
        // Destruction takes effect after the frame. The mode panel is then gone and the shop is
        // active again.
        WidgetManager.Instance.Pop(WidgetName.ModesSelectPanel, true);
        EngineHost.Frame();
        Assert.Equal(1, WidgetManager.Instance.nowStackSize);
        Assert.True(shop.activeSelf);
        Assert.Null(GameObject.Find("ModesSelectPanel"));
    }

    [Fact]
    public void U3_NotificationCallsTheObserversMethodOfThatName()
    {
        Listener l = Place<Listener>();
        Component sender = Place<Transform>("Sender");
        // Two names are registered for one observer; each is delivered to its own method, in
        // posting order.
        NotificationCenter.DefaultCenter.AddObserver(l, "Ping");
        NotificationCenter.DefaultCenter.AddObserver(l, "Bare");
        NotificationCenter.DefaultCenter.PostNotification(sender, "Ping", new Hashtable { { "k", 1 } });
        NotificationCenter.DefaultCenter.PostNotification(sender, "Bare");
        Assert.Equal(new[] { "Ping from Sender 1", "Bare" }, l.got);
    }

    [Fact]
    public void U4_FreezeHoldsTimeAndGivesBackTheScale()
    {
        // The 0.5 set before freezing is what UnFreezeTime gives back, not 1.
        TimeManager.scale = 0.5f;
        GameObject map = new GameObject("map");
        TimeManager.FreezeTime(map);
        Assert.True(SoundSetting.TimeFreeze);
        TimeManager.UnFreezeTime(map);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void U5_SoundAndMusicOffAreKeptAcrossARestart()
    {
        // A frame runs before the toggles are used.
        SoundSetting s = GameWindowInterface.OpenWindow(GameWindow.Setting).GetComponent<SoundSetting>();
        EngineHost.Frame();
        SoundSetting.PlayMusic("Menu", 0);
        s.sound.isOn = !s.sound.isOn; // the player taps each toggle
        s.music.isOn = !s.music.isOn;
        // Turning music off pauses the playlist that PlayMusic started.
        Assert.Equal(PlaylistController.PlaylistStates.Paused, MasterAudio.OnlyPlaylistController.PlaylistState);

        // After the relaunch, EasySetting's first frame reflects the stored state: soundOff is
        // shown and soundOn is hidden.
        Restart();
        EasySetting e = Place<EasySetting>();
        e.isHide = true;
        e.soundOn = new GameObject("soundOn");
        e.soundOff = new GameObject("soundOff");
        e.buttonShowState = PlaceUI<RectTransform>();
        UITween panel = ScaleTween("Setting");
        EngineHost.Frame();
        Assert.True(e.soundOff.activeSelf);
        Assert.False(e.soundOn.activeSelf);
        // OnSound turns sound back on without touching music, which stays muted from before the
        // restart.
        e.OnSound();
        Assert.False(SoundSetting.MixerMuted);
        Assert.True(SoundSetting.MusicMuted);
        // OpenSetting shows the tween named Setting.
        e.OpenSetting();
        Assert.True(panel.isShow);
        // With sound on again, PlaySound reaches MasterAudio, as the host log shows.
        SoundSetting.PlaySound("Buy");
        Assert.Contains("MasterAudio: play sound \"Buy\"", EngineHost.Log);
    }

    [Fact]
    public void U6_TipPausesUntilTappedAfterOneSecond()
    {
        Tip tip = Place<Tip>();
        bool done = false;
        tip.complteActipn = () => done = true;
        EngineHost.Frame();
        // The tip stops scaled time on its first frame.
        Assert.Equal(0f, Time.timeScale);
        // A tap straight away is ignored. The one-second wait still elapses under RunFor while
        // timeScale is 0.
        Scenes.TapTip(0f);
        Assert.False(done);
        EngineHost.RunFor(1f);
        // A tap after that second runs complteActipn, destroys the tip and sets timeScale back to
        // 1.
        Scenes.TapTip(0f);
        Assert.True(done);
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(tip == null);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void U7_DailyHintHidesOnceTodaysRewardsAreTaken()
    {
        Image badge = PlaceUI<Image>();
        badge.gameObject.AddComponent<CheckDailyHint>();
        EngineHost.Frame();
        // Today's reward has not been taken yet, so the badge image is enabled.
        Assert.True(badge.enabled);
        // With today's date stored under DailyNomalReward and ads disallowed, the next frame
        // disables the badge, so CheckDailyHint checks again after its first frame.
        PlayerPrefs.SetString("DailyNomalReward", DateTime.Now.ToString("yyyy-MM-dd"));
        AdAllowableControl.adAllowable = false;
        EngineHost.Frame();
        Assert.False(badge.enabled);
    }

    [Fact]
    public void U8_ShopShowsItsCloseButtonOutsideTheGarage()
    {
        UITween coinAdder = ScaleTween("CoinAdder");
        WidgetManager.Instance.Push(WidgetName.ShopPanle, true, false, false);
        EngineHost.Frame();
        Assert.True(GameObject.Find("ShopPanle").GetComponent<Shop>().closeButton.activeSelf);
        // Opening the shop hides the CoinAdder tween.
        Assert.True(coinAdder.isHide);

        WidgetManager.Instance.Pop(WidgetName.ShopPanle, false);
        // Once Garage is the loaded scene, a freshly pushed shop keeps its close button hidden.
        SceneManager.SetLoadedScene("Garage");
        WidgetManager.Instance.Push(WidgetName.ShopPanle, true, false, false);
        EngineHost.Frame();
        Assert.False(GameObject.Find("ShopPanle").GetComponent<Shop>().closeButton.activeSelf);
    }

    [Fact]
    public void U9_MainMenuWindowButtons()
    {
        TestWindow w = Place<TestWindow>();
        GameObject button = new GameObject("settingButton", typeof(RectTransform), typeof(Image), typeof(Button));
        w.settingobj = button.AddComponent<ClickChangeSprite>();
        w.settingobj.ActivateSprite = NewSprite();
        w.settingobj.NoActivateSprite = NewSprite();
        w.Mask = new GameObject("Mask");
        UITween unlockbg = ScaleTween("unlockbg");

        // OpenHelp toggles the Setting window. The first call opens it, puts ActivateSprite on the
        // settings button and hides unlockbg; the second call reverses all three.
        w.OpenHelp();
        Assert.True(GameWindowInterface.GetWindow(GameWindow.Setting).isActivate);
        Assert.Same(w.settingobj.ActivateSprite, button.GetComponent<Image>().sprite);
        Assert.True(unlockbg.isHide);
        w.OpenHelp();
        Assert.False(GameWindowInterface.GetWindow(GameWindow.Setting).isActivate);
        Assert.Same(w.settingobj.NoActivateSprite, button.GetComponent<Image>().sprite);
        Assert.True(unlockbg.isShow);

        // OpenDaily toggles the Mask object together with the daily window.
        w.OpenDaily();
        Assert.True(w.Mask.activeSelf);
        w.OpenDaily();
        Assert.False(w.Mask.activeSelf);
        // OpenShop deactivates the object passed to it.
        w.OpenShop(button);
        Assert.False(button.activeSelf);

        // OpenGarage closes an open Setting window and leaves no window current.
        w.OpenHelp();
        w.OpenGarage();
        Assert.False(GameWindowInterface.GetWindow(GameWindow.Setting).isActivate);
        Assert.Equal(GameWindow.None, GameWindowInterface.nowWindow);

        // After Daily, Garage and Help in that order, the daily window is closed and the Mask is
        // hidden.
        w.OpenDaily();
        w.OpenGarage();
        w.OpenHelp();
        Assert.False(GameWindowInterface.GetWindow(GameWindow.DailyBonus).isActivate);
        Assert.False(w.Mask.activeSelf);
    }

    [Fact]
    public void U10_HintMessagesShowOneAfterAnother()
    {
        FreeModHit hit = Place<FreeModHit>();
        Text text = PlaceUI<Text>("text", hit.transform);
        // This tween on the text is what shows and hides each message.
        UITween tween = text.gameObject.AddComponent<UITween>();
        EngineHost.Frame();
        FreeModHit.ShowHit("first", 1);
        FreeModHit.ShowHit("second", 1);
        // The third request repeats the first. Only "first" and then "second" appear, and "first"
        // is not shown again.
        FreeModHit.ShowHit("first", 1);
        EngineHost.Frames(5);
        Assert.Equal("first", text.text);
        Assert.True(tween.isShow);
        // After 1.6 s the second message replaces the first. Two seconds later the tween is hidden
        // and the text is left as "second".
        EngineHost.RunFor(1.6f);
        Assert.Equal("second", text.text);
        EngineHost.RunFor(2f);
        Assert.True(tween.isHide);
        Assert.Equal("second", text.text);
    }

    [Fact]
    public void U11_CounterTextCountsUpWithOneSound()
    {
        Text text = PlaceUI<Text>();
        text.text = "0";
        TextChangeAnimation counter = text.gameObject.AddComponent<TextChangeAnimation>();
        counter.soundName = "Count";
        bool done = false;
        // The count starts from the current text, 0. Half a second in it lies between 30 and 70;
        // by 1.1 s it reads 100 and the callback has run.
        TextChangeAnimation.ChangeNum(text, 100, () => done = true);
        EngineHost.RunFor(0.5f);
        Assert.InRange(int.Parse(text.text), 30, 70);
        EngineHost.RunFor(0.6f);
        Assert.Equal("100", text.text);
        Assert.True(done);
        // The Count sound plays once per count, not once per step.
        Assert.Single(EngineHost.Log, "MasterAudio: play sound \"Count\"");

        // A completion callback may start another count. 100 to 120, then 120 to 130, both finish
        // within 2.2 s, and the inner callback resets done to false.
        TextChangeAnimation.ChangeNum(text, 120, () => TextChangeAnimation.ChangeNum(text, 130, () => done = false));
        EngineHost.RunFor(2.2f);
        Assert.Equal("130", text.text);
        Assert.False(done);
    }

    [Fact]
    public void U11_ImageAndSpriteSwaps()
    {
        ChangeImage[] tabs = new ChangeImage[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = new GameObject("tab" + i, typeof(RectTransform));
            // The object is inactive while the fields are set, so Unity runs the component's Awake
            // and OnEnable only after TypeName, ImageName and the sprites are in place.
            go.SetActive(false);
            tabs[i] = go.AddComponent<ChangeImage>();
            tabs[i].TypeName = "tabs";
            tabs[i].ImageName = "tab" + i;
            tabs[i].isImageChange = true;
            tabs[i].ActivateImage = NewSprite();
            tabs[i].NoActivateImage = NewSprite();
            go.SetActive(true);
        }
        // Selecting tab1 within type "tabs" gives it the active sprite and leaves tab0 inactive.
        ChangeImage.ChangeImageState("tabs", "tab1");
        Assert.Same(tabs[1].ActivateImage, tabs[1].GetComponent<Image>().sprite);
        Assert.False(tabs[0].isActivate);
        UnityEngine.Object.Destroy(tabs[0].gameObject);
        EngineHost.Frame();
        // Selecting a destroyed tab by name completes and leaves it inactive.
        ChangeImage.ChangeImageState("tabs", "tab0");
        Assert.False(tabs[0].isActivate);

        ToggleMissionPanel panel = Place<ToggleMissionPanel>();
        panel.openBtn = PlaceUI<Image>();
        panel.closesp = NewSprite();
        UITween icon = ScaleTween("missionOpenIcon");
        // clickOpenBtn swaps the button sprite to closesp and shows missionOpenIcon.
        panel.clickOpenBtn();
        Assert.Same(panel.closesp, panel.openBtn.sprite);
        Assert.True(icon.isShow);

        GameObject b = new GameObject("b", typeof(RectTransform), typeof(Image), typeof(Button));
        ClickChangeSprite state = b.AddComponent<ClickChangeSprite>();
        state.ActivateSprite = NewSprite();
        // ChangeState(true) puts ActivateSprite on the button's Image.
        state.ChangeState(true);
        Assert.Same(state.ActivateSprite, b.GetComponent<Image>().sprite);
    }

    [Fact]
    public void U11_EasedOffsetAndPageDots()
    {
        FixedRelativePosition pos = PlaceUI<FixedRelativePosition>();
        pos.OffectValue = new Vector2(20, 5);
        EngineHost.Frame();
        // The rect ends at the target plus OffectValue within two frames: (100, 0) + (20, 5) =
        // (120, 5).
        pos.StartRevise(new Vector2(100, 0), pos, true);
        EngineHost.Frames(2);
        Assert.Equal(new Vector2(120, 5), pos.rect.anchoredPosition);

        PagePoint1 dots = PlaceUI<PagePoint1>();
        dots.selector = Place<PageSelect>();
        dots.selector.maxPage = 3;
        dots.selector.nowPage = 1;
        dots.choosePoint = NewSprite();
        // With maxPage 3 and nowPage 1, three dots are built, the dot at index 1 gets choosePoint,
        // and the dot at index 2 sits at (20, 0).
        EngineHost.RunFor(0.2f);
        Assert.Equal(3, dots.points.Count);
        Assert.Same(dots.choosePoint, dots.points[1].sprite);
        Assert.Equal(new Vector2(20, 0), dots.points[2].rectTransform.anchoredPosition);
        // Calling Creat again keeps three dots instead of adding three more.
        dots.Creat();
        EngineHost.Frame();
        Assert.Equal(3, dots.points.Count);
    }

    [Fact]
    public void U11_PromptGuardShowsAndHidesAfterTheHideTween()
    {
        LevelUIControl prompt = Place<LevelUIControl>();
        prompt.uitween = ScaleTween("prompt");
        prompt.uitween.hideTime = 1f;
        prompt.uitween.gameObject.SetActive(false);
        prompt.showUI();
        // The guard reports a show in progress until the 1 s hideTime has passed, then clears.
        Assert.True(prompt.CheckIsMutipleShow());
        EngineHost.RunFor(1.1f);
        Assert.False(prompt.CheckIsMutipleShow());
        // hideUI deactivates the object only after the hide tween: still active at 0.8 s, inactive
        // by 1.2 s.
        prompt.hideUI();
        EngineHost.RunFor(0.8f);
        Assert.True(prompt.uitween.gameObject.activeSelf);
        EngineHost.RunFor(0.4f);
        Assert.False(prompt.uitween.gameObject.activeSelf);
        // A showUI after hideUI cancels the pending deactivation, so the object is still active
        // after 1.3 s.
        prompt.showUI();
        prompt.hideUI();
        prompt.showUI();
        EngineHost.RunFor(1.3f);
        Assert.True(prompt.uitween.gameObject.activeSelf);
    }

    [Fact]
    public void U11_SmallHelpers()
    {
        UITween shake = ScaleTween("Shake");
        // Shake shows the tween named Shake.
        Place<BuYcarShakeButton>().Shake();
        Assert.True(shake.isShow);

        DelayDistroy temp = Place<DelayDistroy>();
        // DelayDistroy destroys its own object once dalaySecond seconds have passed.
        temp.dalaySecond = 1;
        EngineHost.RunFor(1.1f);
        Assert.True(temp == null);

        GameObject parent = new GameObject("parent");
        GameObject placeholder = new GameObject("placeholder");
        placeholder.transform.SetParent(parent.transform);
        placeholder.transform.position = new Vector3(1, 2, 3);
        placeholder.SetActive(false);
        placeholder.AddComponent<Replace>().replaceObj = new GameObject("real");
        // Once active and one frame later, Replace puts replaceObj under the same parent at the
        // placeholder's world position and destroys the placeholder.
        placeholder.SetActive(true);
        EngineHost.Frame();
        Assert.True(placeholder == null);
        Assert.Equal(new Vector3(1, 2, 3), parent.transform.GetChild(0).position);

        Pai pai = Place<MeshRenderer>().gameObject.AddComponent<Pai>();
        // Pai changes its material colour over time; after 0.4 s the red channel lies between 0.6
        // and 0.9.
        EngineHost.RunFor(0.4f);
        Assert.InRange(pai.mat.color.r, 0.6f, 0.9f);

        CarControlUI ctrl = Place<CarControlUI>();
        ctrl.contrls = new[] { new GameObject("a"), new GameObject("b") };
        // ChangeCtrl(1) activates only the control at index 1.
        ctrl.ChangeCtrl(1);
        Assert.False(ctrl.contrls[0].activeSelf);
        Assert.True(ctrl.contrls[1].activeSelf);
    }

    [Fact]
    public void U12_ChooseAPlayMode()
    {
        // Registering the Loading scene with a Loading component lets scene changes routed through
        // it finish.
        EngineHost.Scenes["Loading"] = () => Place<Loading>();
        LevelAndScenePanelControl levels = Place<LevelAndScenePanelControl>();
        levels.panel = new GameObject("LevelPanel");
        levels.panel.SetActive(false);
        WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, true, true);
        Button levelMode = GameObject.Find("ModesSelectPanel/Level").GetComponent<Button>();
        // The Level button does nothing while level mode is locked.
        levelMode.OnPointerClick(null);
        Assert.False(levels.panel.activeSelf);
        ModeInfo.GetSington().IsLevelModeUnlock = true;
        // Once level mode is unlocked, the same click opens the level panel and empties the widget
        // stack.
        levelMode.OnPointerClick(null);
        Assert.True(levels.panel.activeSelf);
        Assert.Equal(0, WidgetManager.Instance.nowStackSize);

        ModeUISetter setter = Place<ModeUISetter>();
        setter.nomalModeUI = new[] { new GameObject("normal") };
        setter.levelModeUI = new[] { new GameObject("level") };
        // After choosing Level, ModeUISetter's first frame shows the level-mode UI and hides the
        // normal UI.
        EngineHost.Frame();
        Assert.False(setter.nomalModeUI[0].activeSelf);
        Assert.True(setter.levelModeUI[0].activeSelf);

        WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, true, true);
        // Career reaches the ingame scene within three frames, leaves level mode and stores
        // isFirstEnterGame as 1.
        GameObject.Find("ModesSelectPanel/Career").GetComponent<Button>().OnPointerClick(null);
        EngineHost.Frames(3);
        Assert.Equal("ingame", SceneManager.GetActiveScene().name);
        Assert.False(ModeInfo.GetSington().IsInLevelMode);
        Assert.Equal(1, PlayerPrefs.GetInt("isFirstEnterGame"));
    }

    [Fact]
    public void U13_LevelListShowsStarsAndLocks()
    {
        EngineHost.Scenes["Loading"] = () => Place<Loading>();
        // The profile is at level 5 and level1 holds two stars before the window opens.
        Main.Sington().GetUserData().nowlevel = 5;
        GameDataEditor.GDELevelDataData level1;
        GDEDataExtensions.TryGetCustom("level1", out level1);
        level1.nowStars = 2;
        LevelSelect select = GameWindowInterface.OpenWindow(GameWindow.LevelSelect).GetComponent<LevelSelect>();
        EngineHost.Frame();
        Assert.Equal(1, select.pageSelect.nowPage);
        LevelIcon[] icons = select.maker.content.GetComponentsInChildren<LevelIcon>();
        Assert.Equal(5, icons.Length);
        Assert.Equal("1", icons[0].levelText.text);
        Assert.False(icons[0].lockObject.activeSelf);
        // Icon 0 shows level 1, unlocked, with the first two of its three stars lit. Icon 1 is
        // locked with no stars.
        Assert.Equal(new[] { true, true, false }, icons[0].stars.Select(s => s.activeSelf));
        Assert.True(icons[1].lockObject.activeSelf);
        Assert.DoesNotContain(icons[1].stars, s => s.activeSelf);

        // Back reaches the Garage scene within three frames.
        select.Back();
        EngineHost.Frames(3);
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void U14_SceneChangeGoesThroughTheLoadingScene()
    {
        EngineHost.Scenes["Loading"] = () => Place<Loading>();
        GameObject menu = new GameObject("menu");
        // LoadScene first makes Loading the active scene, which destroys the menu object. Garage
        // becomes active two frames later.
        Loading.LoadScene("Garage", "Loading");
        EngineHost.Frame();
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
        Assert.True(menu == null);
        EngineHost.Frames(2);
        Assert.Equal("Garage", SceneManager.GetActiveScene().name);
    }

    // ---- the rules the jobs rest on ----

    [Fact]
    public void Notifications_RemovedOrDestroyedObserversAndUnknownNamesAreNoError()
    {
        Listener kept = Place<Listener>();
        Listener removed = Place<Listener>();
        Listener destroyed = Place<Listener>();
        foreach (Listener l in new[] { kept, removed, destroyed })
            NotificationCenter.DefaultCenter.AddObserver(l, "Bare");
        // Registering kept twice must still deliver Bare to it only once.
        NotificationCenter.DefaultCenter.AddObserver(kept, "Bare");
        NotificationCenter.DefaultCenter.RemoveObserver(removed, "Bare");
        // This observer is destroyed before posting; delivery must skip it without logging an
        // error.
        UnityEngine.Object.Destroy(destroyed.gameObject);
        EngineHost.Frame();
        NotificationCenter.DefaultCenter.PostNotification(kept, "Bare");
        // A name with no observers is ignored.
        NotificationCenter.DefaultCenter.PostNotification(kept, "NobodyListens");
        Assert.Single(kept.got);
        Assert.Empty(removed.got);
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void TimeStaysFrozenWhileAnyRequesterHoldsIt()
    {
        GameObject map = new GameObject("map"), phone = new GameObject("phone");
        TimeManager.FreezeTime(map);
        // Freezes are keyed per requester. One UnFreezeTime for map releases both of its freezes,
        // yet time stays at 0 while phone still holds it.
        TimeManager.FreezeTime(map);
        TimeManager.FreezeTime(phone);
        // A scale set while time is frozen reads 0 until the last requester lets go, and then 0.5
        // returns.
        TimeManager.scale = 0.5f;
        TimeManager.UnFreezeTime(map);
        Assert.Equal(0f, TimeManager.scale);
        TimeManager.UnFreezeTime(phone);
        Assert.Equal(0.5f, TimeManager.scale);
    }

    [Fact]
    public void TweenOnScaledTimeWaitsWhilePausedUnlessTheCallerAsksForUnscaled()
    {
        UITween waits = ScaleTween("waits"), runs = ScaleTween("runs");
        // Both tweens follow scaled time, which is stopped.
        waits.ignoreTimeScale = runs.ignoreTimeScale = false;
        TimeManager.scale = 0;
        UITween.ShowTween("waits");
        // Passing true runs this tween anyway but leaves ignoreTimeScale false, so the override
        // applies only to this call.
        UITween.ShowTween("runs", true);
        EngineHost.RunFor(0.6f);
        Assert.Equal(Vector3.zero, waits.transform.localScale);
        Assert.Equal(Vector3.one, runs.transform.localScale);
        Assert.False(runs.ignoreTimeScale);
    }

    [Fact]
    public void WidgetStack_PopOfAnAbsentPanelFreezingAndSceneLoads()
    {
        // Popping a panel that is not on the stack is allowed.
        WidgetManager.Instance.Pop(WidgetName.ShopPanle, false);
        // This push, with its last argument true, sets timeScale to 0; popping the panel restores
        // 1.
        WidgetManager.Instance.Push(WidgetName.ShopPanle, false, false, true);
        Assert.Equal(0f, Time.timeScale);
        WidgetManager.Instance.Pop(WidgetName.ShopPanle, false);
        Assert.Equal(1f, Time.timeScale);
        WidgetManager.Instance.Push(WidgetName.PurchaseRemoveAdPanel, true, false, false, true);
        WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, true);
        // After a scene load, one of these two pushed panels is left on the stack.
        SceneManager.LoadScene("Garage");
        EngineHost.Frame();
        Assert.Equal(1, WidgetManager.Instance.nowStackSize);
    }

    [Fact]
    public void DailyFirstEntryAndPagerAndToggleHelpers()
    {
        Assert.True(DailyBonusControl.TodayIsFirstEnterGame());
        // A second call on the same day returns false.
        Assert.False(DailyBonusControl.TodayIsFirstEnterGame());

        SelectType1 pager = Place<SelectType1>();
        pager.maxPage = 3;
        // The page index is clamped to 0 through maxPage - 1: 7 becomes 2 and -1 becomes 0.
        pager.SetAndClampNowPageIndex(7);
        Assert.Equal(2, pager.nowPage);
        pager.SetAndClampNowPageIndex(-1);
        Assert.Equal(0, pager.nowPage);

        GameObject a = new GameObject("a");
        // Null entries and a null list are skipped; the real object is still deactivated.
        UnlockTypePanel.ToggleOjectActive(new List<GameObject> { a, null }, false);
        UnlockTypePanel.ToggleOjectActive<Image>(null, true);
        Assert.False(a.activeSelf);
    }

    [Fact]
    public void ModeUnlocksAreKeptAcrossARestartButThePlayedModeIsNot()
    {
        ModeInfo.GetSington().IsLevelModeUnlock = true;
        ModeInfo.GetSington().HaveEnteredFreeMode = true;
        ModeInfo.GetSington().IsInFreeMode = true;
        // The unlock and entered flags survive Restart, IsInFreeMode is reset, and
        // IsFreeModeUnlock stays false even though free mode was entered.
        Restart();
        Assert.True(ModeInfo.GetSington().IsLevelModeUnlock);
        Assert.True(ModeInfo.GetSington().HaveEnteredFreeMode);
        Assert.False(ModeInfo.GetSington().IsFreeModeUnlock);
        Assert.False(ModeInfo.GetSington().IsInFreeMode);
    }
}
