/*
 * Manages the menu windows. Each GameWindow value maps to a GameWindowInfo whose prefab is loaded
 * from Resources/Window, instantiated once and cached by name in Instance. Static state holds the
 * current window (LastWindow), every known instance (allWindow) and an ordered list of opened
 * windows. OpenWindow closes the current window, fetches or creates the requested one, records the
 * previous window in it and opens it. CloseWindow makes that previous window current again. A
 * window hides either by deactivating its GameObject or by scaling to zero, depending on isHide.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/*
 * 窗口按键控制中枢，统领所有窗口。
 * 采用Dictionary存储所有窗口的实例。
 * 添加窗口需在枚举里创建，添加窗口的加载文件位置等再InitializeWindowData方法里录入。
 * 每个窗口的变化逻辑需要从GameWindowInterface继承，在Awake时注册自己的实例
 * OpenWindow(GameWindow):打开制定窗口并记录上一次窗口，自动关闭上一次窗口，再由窗口的OpenWindow()方法控制窗口的打开动作
 */
/// <summary>The menu windows, each loaded from Resources/Window (see InitializeWindowData).</summary>
public enum GameWindow
{
    None,
    Shop,
    DailyBonus,
    LevelSelect,
    Setting
}

[System.Serializable]
public class GameWindowInfo
{
    public string Name;
    public string LoadPath;
    public bool isDontDestory = true;
    public GameWindowInfo(string name,string loadpath,bool dontDestroy=true)
    {
        isDontDestory = dontDestroy;
        Name = name;
        LoadPath = loadpath;
    }
}

public class GameWindowInterface : MonoBehaviour
{
    /// <summary>
    /// This is the window treated as current. nowWindow reads it, and only ChangeLastWindow writes
    /// it.
    /// </summary>
    private static GameWindow LastWindow = GameWindow.None;
    public GameWindow windowType;
    /// <summary>
    /// The window that was current when this one was opened. CloseWindow makes it current again and
    /// then resets this field to None.
    /// </summary>
    public GameWindow lastWindow;
    public static bool isInit = false;
    /// <summary>
    /// When this is set on the prefab or in the scene, Awake registers the instance under its
    /// windowType. A window already present is then not instantiated again.
    /// </summary>
    public bool isInitLive = false;
    public bool isActivate = false;

    public Action CloseEvent;
    public Action OpenEvent;

    public bool isHide = false;

    public static Dictionary<string, GameWindowInterface> Instance = new Dictionary<string, GameWindowInterface>();
    public static Dictionary<GameWindow, GameWindowInfo> WindowInfo = new Dictionary<GameWindow, GameWindowInfo>();
    private static List<GameWindowInterface> allWindow = new List<GameWindowInterface>();

    public static List<GameWindowInterface> openList = new List<GameWindowInterface>();

    /// <summary>
    /// Calling this a second time throws, because Dictionary.Add rejects an existing key, so
    /// callers check isInit first.
    /// </summary>
    public static void InitializeWindowData()
    {
        WindowInfo.Add(GameWindow.Shop, new GameWindowInfo(GameWindow.Shop.ToString(), "ShopWindow", false));
        WindowInfo.Add(GameWindow.DailyBonus, new GameWindowInfo(GameWindow.DailyBonus.ToString(), "DailyBonusWindow", false));
        WindowInfo.Add(GameWindow.LevelSelect, new GameWindowInfo(GameWindow.LevelSelect.ToString(), "LevelWindow", false));
        WindowInfo.Add(GameWindow.Setting, new GameWindowInfo(GameWindow.Setting.ToString(), "SettingWindow", false));
        isInit = true;
    }
    public static GameWindow nowWindow
    {
        get
        {
            return LastWindow;
        }
    }

    public static void ChangeLastWindow(GameWindow window)
    {
        LastWindow = window;
    }

    public static GameWindowInterface GetSingle(GameWindowInfo info)
    {
        if (!isInit)
        {
            InitializeWindowData();
        }
        // A cached entry that compares equal to null, such as a destroyed window, falls through to
        // CreateWindow, which replaces it.
        if (Instance.ContainsKey(info.Name) && Instance[info.Name] != null)
            return Instance[info.Name];
        return CreateWindow(info);
    }

    public static void RegiseWindow(GameWindow info, GameWindowInterface wind)
    {
        // Only a null entry is replaced. Registering a name that already holds a live window makes
        // Add throw.
        if (Instance.ContainsKey(info.ToString()) && Instance[info.ToString()] == null)
        {
            allWindow.Remove(Instance[info.ToString()]);
            Instance.Remove(info.ToString());
        }

        Instance.Add(info.ToString(), wind);
        allWindow.Add(wind);
        Debug.Log("注册:" + info);
    }

    public static GameWindowInterface GetWindow(GameWindow wind)
    {
        if (!isInit)
        {
            InitializeWindowData();
        }
        return GetSingle(WindowInfo[wind]);
    }

    private static GameWindowInterface CreateWindow(GameWindowInfo info)
    {
        if (Instance.ContainsKey(info.Name))
        {
            Instance.Remove(info.Name);
        }
        GameObject uiPanel = GameObject.Instantiate(Resources.Load<GameObject>("Window/" + info.LoadPath));
        if (info.isDontDestory)
        {
            GameObject.DontDestroyOnLoad(uiPanel);
        }
        GameWindowInterface wind = uiPanel.GetComponent<GameWindowInterface>();
        // Each created window is closed at once, so it stays hidden until OpenWindow runs.
        wind.CloseWindow();
        Instance.Add(info.Name, wind);
        allWindow.Add(wind);
        return wind;
    }

    /// <summary>
    /// A window that is already listed moves to the end. The list stays in order of most recent
    /// opening and never holds duplicates.
    /// </summary>
    public static void AddList(GameWindowInterface wind)
    {
        if (!openList.Contains(wind))
        {
            openList.Add(wind);
        }
        else
        {
            openList.Remove(wind);
            openList.Add(wind);
        }
    }

    public static void RemoveList(GameWindowInterface wind)
    {
        openList.Remove(wind);
    }

    public static bool CloseLastWindow()
    {
        Debug.Log("关闭最后窗口" + LastWindow);
        if (LastWindow != GameWindow.None)
        {
            CloseWindow(LastWindow, null);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only one window is open at a time, so a different window closes the current one first. With
    /// toggle true, a window that is already active is closed instead, making the call a toggle.
    /// </summary>
    public static GameWindowInterface OpenWindow(GameWindow wind, bool toggle = false, Action closeEvent = null, Action openEvent = null)
    {
        if (!isInit)
        {
            InitializeWindowData();
        }
        if (LastWindow != wind)
        {
            CloseLastWindow();
        }
         
        GameWindowInterface tempWindow = GetSingle(WindowInfo[wind]);
        // This is recorded before ChangeLastWindow, so closing this window can restore the one
        // open before it. A window that is already current keeps its record and never names itself.
        if (LastWindow != wind)
            tempWindow.lastWindow = LastWindow;
        tempWindow.OpenEvent = openEvent;
        tempWindow.CloseEvent = closeEvent;
        ChangeLastWindow(wind);
        AddList(tempWindow);
       
        // An active window is not opened again, and OpenEvent is not invoked. With toggle set, it
        // is closed through CloseWindow, which also takes it off openList and restores the
        // previous window.
        if (tempWindow.isActivate)
        {
            if (toggle)
            {
                CloseWindow(wind);
            }
            return tempWindow;
        }
        tempWindow.OpenWindow();
        
        return tempWindow;
    }

    /// <summary>
    /// Closes every active window other than mainWindow.
    /// </summary>
    private static void CheckCloseWindow(GameWindowInterface mainWindow)
    {
        for (int i = 0; i < allWindow.Count; i++)
        {
            if (allWindow[i] != mainWindow && allWindow[i].isActivate)
            {
                allWindow[i].CloseWindow();
            }
        }
    }

    /// <summary>
    /// Makes the window open before this one current again, when this one is the current window. The
    /// link is then cleared so a second close restores nothing.
    /// </summary>
    public static GameWindowInterface CloseWindow(GameWindow wind, Action openEvent = null)
    {
        if (!isInit)
        {
            InitializeWindowData();
        }
        GameWindowInterface tempWindow = GetSingle(WindowInfo[wind]);
        if (LastWindow == wind)
            ChangeLastWindow(tempWindow.lastWindow);
        tempWindow.lastWindow = GameWindow.None;
        tempWindow.OpenEvent = openEvent;
        RemoveList(tempWindow);
        tempWindow.CloseWindow();
        return tempWindow;
    }

    protected void Awake()
    {
        if (isInitLive)
        {
            RegiseWindow(windowType, this);
        }
    }

    //打开窗口动作，开启isAcitve状态
    public virtual void OpenWindow()
    {
        isActivate = true;
        if (isHide)
        {
            gameObject.SetActive(true);
        }
        else
        {
            // A window that is not hidden stays active while closed; restoring unit scale shows
            // it.
            transform.localScale = Vector3.one;
        }

        if (OpenEvent != null)
        {
            OpenEvent();
        }
    }

    //关闭窗口动作，关闭isAcitve状态
    public virtual void CloseWindow()
    {
        // CloseEvent runs before the state changes, so the callback still sees the window as
        // active.
        if (CloseEvent != null)
        {
            CloseEvent();
        }
        isActivate = false;
        if (isHide)
        {
            gameObject.SetActive(false);
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
    }



}
