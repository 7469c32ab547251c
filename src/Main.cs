/*
 * Keeps one persistent Main object that owns the player's saved record and the shop rules. Sington
 * creates it on first use, and GetUserData loads the "UserData" record into a cached field. The
 * static money and unlock helpers all read and change that one record. Spending goes through
 * AdjustMoney, which refuses to spend more than the balance. Selling an item counts down its stock
 * and can also sell a linked item.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class Main : MonoBehaviour
{
    [SerializeField]
    private GameDataEditor.GDEUserDataData _userData;
    public bool isGuide;

    #region main
    private static Main _Sington;
    private void Awake()
    {
        // Unity runs Awake inside AddComponent, so when Sington creates the object the data
        // manager is set up before Sington returns.
        GameDataEditor.GDEDataManager.Init("gde_data", false);
    }
    #endregion

    #region level

    public bool isFirstGuide = true;

    #endregion
    #region basic
    public int nowCoins
    {
        get
        {
            // Reads and writes go straight to the record, with no balance check and no sound,
            // unlike AdjustMoney.
            return (GetUserData().money);
        }
        set
        {
            GetUserData().money = value;
        }
    }
    #endregion
    #region level

    public GameDataEditor.GDELevelDataData GetNowLevelData(int levelIndex)
    {
        GameDataEditor.GDELevelDataData data;
        // The key comes from GetLevelDataKey; for example, index 3 looks up "level3".
        GDEDataExtensions.TryGetCustom(GetLevelDataKey(levelIndex), out data);
        return data;
    }

    public string GetLevelDataKey(int levelIndex)
    {
        return "level" + levelIndex;
    }
    #endregion

    #region userData

    public GameDataEditor.GDEUserDataData GetUserData()
    {
        // The record loads on first use, and again whenever IsNullOrEmpty reports the cached one
        // as empty.
        if (_userData.IsNullOrEmpty())
        {
            GDEDataExtensions.TryGetCustom("UserData", out _userData);
        }
        return _userData;
    }

    [ContextMenu("SaveUserData")]
    public void SaveUserData()
    {
        // Each of the four fields is changed and then changed back, so all of them end with their
        // old values after being assigned twice.
        _userData.money += 1;
        _userData.money -= 1;

        _userData.nowlevel += 1;
        _userData.nowlevel -= 1;

        _userData.nowcar = " " + _userData.nowcar;
        _userData.nowcar = _userData.nowcar.Substring(1);

        _userData.nowScene = " " + _userData.nowScene;
        _userData.nowScene = _userData.nowScene.Substring(1);
    }
    #endregion

    #region Money
    public static bool CheckEnoughtMoney(GameDataEditor.GDEUnLockItemData item)
    {
        return CheckEnoughtMoney(item.coin);
    }

    public static bool CheckEnoughtMoney(int count)
    {
        // The test is >=, so an exact balance is enough: with money 30, a price of 30 passes.
        return Main.Sington().GetUserData().money >= count;
    }

    public static void EarnMoney(int count, bool playSoundEffect = true)
    {
        AdjustMoney(count, playSoundEffect);
    }

    public static bool PayMoeny(GameDataEditor.GDEUnLockItemData item, bool playSoundEffect = true)
    {
        return PayMoeny(item.coin, playSoundEffect);
    }

    public static bool PayMoeny(int count, bool playSoundEffect = true)
    {
        return AdjustMoney(-count, playSoundEffect);
    }

    /// <summary>
    /// A zero or positive offset is always applied, and a negative one only when the balance covers
    /// it. With money 100, PayMoeny(30) passes -30, the check for 30 succeeds and money becomes 70.
    /// PayMoeny(150) returns false and leaves the money unchanged with no sound. Earnings also play
    /// "Buy".
    /// </summary>
    public static bool AdjustMoney(int countOffset, bool playSoundEffect)
    {
        if(countOffset >= 0 || CheckEnoughtMoney(-countOffset))
        {
            Sington().GetUserData().money += countOffset;
            if (playSoundEffect)
            {
                MasterAudio.PlaySound("Buy");
            }
            return true;
        }

        return false;
    }
    #endregion

    #region UnLock Item
    public static bool CheckUnlockItemsAvailable(GameDataEditor.GDEUnLockItemData item)
    {
        // Only a count of exactly 0 returns false, so -1 (unlimited) and any positive count return
        // true.
        if (item.goodCount == 0)
        {
            return false;
        }
        return true;
    }
    
    public static void SellUnlockItems<T>(T item) where T : GameDataEditor.IGDEPropertyUnLockItem
    {
        SellUnlockItems(item.unLockItem);
    }

    /// <summary>
    /// 售卖一个特定物品
    /// </summary>
    /// <param name="item"></param>
    public static void SellUnlockItems(GameDataEditor.GDEUnLockItemData item)
    {
        if(item == null)
        {
            Debug.LogError("GDEUnLockItemData Item is null");
            return;
        }

        // 该物品为不限购物品
        if (item.goodCount == -1)
        {
            return;
        }

        // A limited item loses one unit per call. If it names a firstPurchaseUnlock key, that item
        // is looked up and sold through this same method on every such call.
        if (item.goodCount > 0)
        {
            item.goodCount -= 1;
            //如果购买该物品时购买该首购解锁物品
            if(string.IsNullOrEmpty(item.firstPurchaseUnlock) == false)
            {
                GameDataEditor.GDEUnLockItemData data;
                GDEDataExtensions.TryGetCustom(item.firstPurchaseUnlock, out data);
                SellUnlockItems(data);
            }
        }
        else
        {
            // This is reached for a count of 0 and for any negative count other than -1.
            Debug.LogError(item.Key + " --> Good have been sell out. Shouldn't be selled again");
        }
    }
    #endregion
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if ((Application.loadedLevelName == "Loading") || (Application.loadedLevelName == "ingame"))
                return;
            // Instantiate adds "(Clone)" to the copy's name, so it is renamed "ExitGame" so that
            // this Find sees it and a second dialog is not opened.
            if (GameObject.Find("ExitGame") == null)
            {
                (GameObject.Instantiate(Resources.Load("ExitGame")) as GameObject).name = "ExitGame";
            }
        }

    }
    public static Main Sington()
    {
        if (_Sington == null)
        {
            GameObject mainObject = new GameObject();
            mainObject.name = "Main";
            // The object survives scene loads, so it and its cached record last for the whole
            // session.
            DontDestroyOnLoad(mainObject);
            _Sington = mainObject.AddComponent<Main>();
            GDEDataExtensions.InitGDEDataManager();
            return _Sington;
        }
        else
            return _Sington;
    }
}
