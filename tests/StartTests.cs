// The start, the profile and the menus.
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks start-up through the Main singleton: the default profile, money rules, unlock-item stock,
/// level records, the back-key exit prompt, GameWindowInterface's one-window rule and the additive
/// city scene. Tests write profile data and then call Restart or load scenes to show which data and
/// objects persist.
/// </summary>
public class StartTests : GameTest
{
    [Fact]
    public void S1_start_loads_the_profile_and_keeps_what_is_written_across_a_restart()
    {
        Main main = Main.Sington();
        GDEUserDataData user = main.GetUserData();
        // A fresh profile starts with 500 money, level 1 and car1.
        Assert.Equal(500, user.money);
        Assert.Equal(1, user.nowlevel);
        Assert.Equal("car1", user.nowcar);

        user.money = 777;
        user.nowcar = "car2";
        Application.LoadLevel("Garage");
        EngineHost.Frame();
        // Main survives a scene load as the same instance.
        Assert.Same(main, Main.Sington());
        Assert.True(main != null);

        Restart();
        GDEUserDataData again = Main.Sington().GetUserData();
        // Values written to the profile come back after Restart.
        Assert.Equal(777, again.money);
        Assert.Equal("car2", again.nowcar);
    }

    [Fact]
    public void S2_coins_are_earned_and_paid_but_never_below_zero()
    {
        // EarnMoney takes 500 to 600 and plays the Buy sound.
        Main.EarnMoney(100);
        Assert.Equal(600, Main.Sington().nowCoins);
        Assert.Contains(EngineHost.Log, l => l.Contains("Buy"));

        // 601 is one more than the 600 held, so the check fails and the payment is refused without
        // changing the balance.
        Assert.False(Main.CheckEnoughtMoney(601));
        Assert.False(Main.PayMoeny(601));
        Assert.Equal(600, Main.Sington().nowCoins);
        // Paying exactly the balance reaches 0; any further decrease is refused.
        Assert.True(Main.PayMoeny(600, false));
        Assert.Equal(0, Main.Sington().nowCoins);
        Assert.False(Main.AdjustMoney(-1, false));
    }

    [Fact]
    public void S3_shop_stock_counts_down_sells_the_first_purchase_unlock_with_it_and_refuses_when_sold_out()
    {
        Main.Sington();
        GDEUnLockItemData car2, first, free, soldOut;
        GDEDataExtensions.TryGetCustom("car2_unlock", out car2);
        GDEDataExtensions.TryGetCustom("first_purchase", out first);
        GDEDataExtensions.TryGetCustom("free", out free);
        GDEDataExtensions.TryGetCustom("car1_unlock", out soldOut);
        int firstStock = first.goodCount;

        Assert.True(Main.CheckUnlockItemsAvailable(car2));
        // Selling car2_unlock drops its stock to 0 and takes one from first_purchase, which must
        // be read again to see the change.
        Main.SellUnlockItems(car2);
        Assert.Equal(0, car2.goodCount);
        Assert.False(Main.CheckUnlockItemsAvailable(car2));
        GDEDataExtensions.TryGetCustom("first_purchase", out first);
        Assert.Equal(firstStock - 1, first.goodCount);

        Main.SellUnlockItems(free);
        // After a sale, free reads -1 and still counts as available.
        Assert.Equal(-1, free.goodCount);
        Assert.True(Main.CheckUnlockItemsAvailable(free));

        Assert.False(Main.CheckUnlockItemsAvailable(soldOut));
        // A sold-out item or a null item logs an error rather than throwing.
        Main.SellUnlockItems(soldOut);
        Assert.Contains(EngineHost.Errors, l => l.Contains("sell out"));
        Main.SellUnlockItems((GDEUnLockItemData)null);
        Assert.Contains(EngineHost.Errors, l => l.Contains("is null"));
    }

    [Fact]
    public void S4_a_level_record_gives_time_stars_money_and_lock()
    {
        GDELevelDataData level1 = Main.Sington().GetNowLevelData(1);
        // Levels are keyed "level" plus their number, and their star thresholds rise. Level 1 is
        // unlocked, level 2 is not, and number 99 gives null.
        Assert.Equal("level1", level1.Key);
        Assert.True(level1.Time > 0f);
        Assert.True(level1.g1st < level1.g2st && level1.g2st < level1.g3st);
        Assert.True(level1.money > 0);
        Assert.True(level1.isunlock);
        Assert.False(Main.Sington().GetNowLevelData(2).isunlock);
        Assert.Null(Main.Sington().GetNowLevelData(99));
    }

    [Fact]
    public void S5_back_key_opens_the_exit_prompt_once_but_not_while_loading_or_in_game()
    {
        Main.Sington();
        // Two presses a frame apart leave a single ExitGame prompt. In the Loading and ingame
        // scenes, no prompt appears.
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frame();
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.Frames(2);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "ExitGame");

        foreach (string scene in new[] { "Loading", "ingame" })
        {
            Object.Destroy(GameObject.Find("ExitGame"));
            UnityEngine.SceneManagement.SceneManager.SetLoadedScene(scene);
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Frames(2);
            Assert.Null(GameObject.Find("ExitGame"));
        }
    }

    [Fact]
    public void S6_one_window_at_a_time_a_toggle_closes_and_closing_makes_the_one_before_current()
    {
        int shopOpened = 0;
        GameWindowInterface shop = GameWindowInterface.OpenWindow(GameWindow.Shop, false, null, () => shopOpened++);
        Assert.True(shop.isActivate);
        Assert.Equal(Vector3.one, shop.transform.localScale);
        Assert.Same(shop, GameWindowInterface.GetWindow(GameWindow.Shop));
        EngineHost.Frame();
        Assert.True(shop.transform.Find("Close").gameObject.activeSelf);
        // Opening the same window again does not run its open callback a second time.
        GameWindowInterface.OpenWindow(GameWindow.Shop);
        Assert.Equal(1, shopOpened);

        // Opening Setting closes the shop to scale 0. Closing a window that is not open leaves
        // Setting current.
        GameWindowInterface setting = GameWindowInterface.OpenWindow(GameWindow.Setting);
        Assert.False(shop.isActivate);
        Assert.Equal(Vector3.zero, shop.transform.localScale);
        Assert.Equal(GameWindow.Setting, GameWindowInterface.nowWindow);
        GameWindowInterface.CloseWindow(GameWindow.DailyBonus);
        Assert.Equal(GameWindow.Setting, GameWindowInterface.nowWindow);

        // The shop was closed when the setting window opened, so no window is current after it.
        GameWindowInterface.CloseWindow(GameWindow.Setting);
        Assert.False(setting.isActivate || shop.isActivate);
        Assert.Equal(GameWindow.None, GameWindowInterface.nowWindow);
        Assert.False(GameWindowInterface.CloseLastWindow());

        int closed = 0;
        GameWindowInterface daily = GameWindowInterface.OpenWindow(GameWindow.DailyBonus, true, () => closed++);
        Assert.True(daily.isActivate);
        // A second open of DailyBonus with true toggles it closed and runs its close callback;
        // opening Setting afterwards does not run it again.
        GameWindowInterface.OpenWindow(GameWindow.DailyBonus, true, () => closed++);
        Assert.False(daily.isActivate);
        Assert.Equal(GameWindow.None, GameWindowInterface.nowWindow);
        GameWindowInterface.OpenWindow(GameWindow.Setting);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void S7_the_city_scene_loads_once_additively_after_the_delay_and_its_objects_survive()
    {
        GameObject kept = new GameObject("CityRoad");
        EngineHost.Scenes["CityScene"] = () => Place<CityScene>().citySceneObjectList.Add(kept);
        CitySceneAutoLoad auto = Place<CitySceneAutoLoad>();
        Place<CitySceneAutoLoad>();
        // Nothing loads in the first second. By 2.5 s exactly one CityScene exists despite two
        // loaders, and CityCheck adds no second copy.
        EngineHost.RunFor(1f);
        Assert.Null(Object.FindObjectOfType<CityScene>());

        EngineHost.RunFor(1.5f);
        Assert.Single(Object.FindObjectsOfType<CityScene>());
        Assert.True(auto != null);
        CityScene.CityCheck();
        EngineHost.Frames(2);
        Assert.Single(Object.FindObjectsOfType<CityScene>());

        // On a scene load, objects in citySceneObjectList survive while the auto-loaders are
        // removed.
        Application.LoadLevel("Garage");
        EngineHost.Frame();
        Assert.True(kept != null);
        Assert.Null(Object.FindObjectOfType<CitySceneAutoLoad>());
    }
}
