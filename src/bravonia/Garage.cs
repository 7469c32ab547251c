/*
 * Runs the garage screen. Awake loads every available car from the game data and instantiates one
 * display model per car, in the same order, so an index into cars also indexes carShows. nowCar is
 * that shared index, and FreashPage rebuilds the lock overlay, the upgrade controls, the stat bars
 * and the visible model from it. Drag ends on the car, paint and wheel scrollers and the four tab
 * buttons all change the selection and then refresh. Item views post ChangeColor and ChangeWheel
 * to try on parts, and CheckCarSurface reverts any locked part that was only tried on.
 */
using DG.Tweening;
using eeGames.Widget;
using GameDataEditor;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
namespace bravonia
{
    using EnhancedUI;
    using EnhancedUI.EnhancedScroller;
    public class Garage : SDKComponent
    {
        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened garage.
        /// </summary>
        public static Garage garage;
        public int nowCar;//展示用
        public Transform busSpace;//派对巴士存放处
        public Transform ccamera;

        public Text carNeedMoney;
        public UnlockTypePanel carUnlockPanel;
        public UnlockTypePanel carUpgradeLockPanel;
        public Text upDateNeedMoney;
        public Text fullDateNeedMoney;
        bool isnowPageLock = false;

        public BuyCarControl CarControl;
        public PaintItemControl paintItemControl;
        public WheelItemControl wheelControl;
        public EnhancedScroller buyCarScroller { get { return CarControl.scroller; } }
        public EnhancedScroller paintScroller { get { return paintItemControl.scroller; } }
        public EnhancedScroller wheelScroller { get { return wheelControl.scroller; } }

        public ThreeStateButton paintButton;
        public ThreeStateButton wheelButton;
        public ThreeStateButton upgredeButton;
        public ThreeStateButton buyCarButton;

        public Button cashBuyCarButton;
        public Button realMoneyBuyCarButton;
        public Button claimCarButton;
        public Text CarNeedRealMoneyText;

        public List<GDECarData> cars=new List<GDECarData>();//车身数据
        public List<GameObject> carShows=new List<GameObject>();//同顺序的模型

        public List<Sprite> sps=new List<Sprite>();//隐藏测试用，用于看车身ui
        public Image levelGrade;

        public int upgradeLevelFullValue = 5;
        public List<PropertyDisplayer> upgradeLevelPropertys = new List<PropertyDisplayer>();
        public int speedFullValue = 160;
        public List<PropertyDisplayer> speedPropertys = new List<PropertyDisplayer>();
        public int handleFullValue = 60;
        public List<PropertyDisplayer> handlePropertys = new List<PropertyDisplayer>();
        public void Awake()
        {
            garage = this;
            // Only cars with isAvailable set are kept, in the order the key list returns them.
            List<string> carKeys = GDEDataExtensions.GetKeysList<GDECarData>();
            for (int i = 0; i < carKeys.Count; i++)
            {
                GDECarData curCarData;
                GDEDataManager.DataDictionary.TryGetCustom(carKeys[i], out curCarData);
                if (curCarData.isAvailable)
                    cars.Add(curCarData);
            }
            for (int i = 0; i < cars.Count; i++)
            {
                GameObject go = UnityEngine.Object.Instantiate(Resources.Load("ShowBus/" + cars[i].toshow)) as GameObject;
                go.transform.SetParent(busSpace, false);
                carShows.Add(go);
                // Starts on the car saved in user data; if no key matches, nowCar keeps its
                // serialized value.
                if (cars[i].Key == Main.Sington().GetUserData().nowcar)
                    nowCar = i;
            }
        }

        // Use this for initialization
        void Start()
        {
            // The tip counter is stored in PlayerPrefs, so the tip is due only while it has never
            // been shown and the first-purchase check passes.
            bool showGarageTip1 = PlayerPrefs.GetInt("ShowGarageTip1", 0) < 1 && FirstPurchaseSingleton.instance.CheckButtonState();
            // Turns off the automatic level select when the tip is due, so the two are not shown
            // together.
            if (showGarageTip1 && CarParkGameRule.autoShowLevelSelect)
            {
                Debug.LogError("requireShowGarageTip:" + showGarageTip1 + "  -> disable autoShowLevelSelect" + Time.realtimeSinceStartup, gameObject);
                CarParkGameRule.autoShowLevelSelect = false;
            }

            if (CarParkGameRule.autoShowLevelSelect)
            {
                LevelAndScenePanelControl.instance.Show();
                CarParkGameRule.autoShowLevelSelect = false;
            }

            if (TrafficNavigation.GetInstance() != null)
            {
                TrafficNavigation.GetInstance().ClearNavigations();
            }
            // Reset before the CarLock tween is hidden, because FreashPage only plays the lock
            // tweens when this flag changes.
            isnowPageLock = false;
            UITween.SetTweenHide("CarLock");
            WatchAdToUnlockItem.CloseInfo();
            FreashPage();
            // BuyCarClick opens the buy-car tab and refreshes the page again, so the screen starts
            // on that tab.
            BuyCarClick();
            NotificationCenter.DefaultCenter.AddObserver(this, "ChangeColor");
            NotificationCenter.DefaultCenter.AddObserver(this, "ChangeWheel");
            NotificationCenter.DefaultCenter.AddObserver(this, "ChangeBoard");
            NotificationCenter.DefaultCenter.AddObserver(this, "FreashPage");

            buyCarScroller.DragEndEvent += BuyCarDragEnd;
            paintScroller.DragEndEvent += PaintDragEnd;
            wheelScroller.DragEndEvent += WheelDragEnd;

            paintButton._button.onClick.AddListener(PaintClick);
            wheelButton._button.onClick.AddListener(WheelClick);
            upgredeButton._button.onClick.AddListener(UpgradeClick);
            buyCarButton._button.onClick.AddListener(BuyCarClick);

            // Waits two seconds after entering the garage before opening the daily bonus on the
            // first entry of the day.
            DOVirtual.DelayedCall(2, () =>
             {
                 if (DailyBonusControl.TodayIsFirstEnterGame())
                 {
                     UnityEngine.Object.FindObjectOfType<TopBarW>().OnDailyClick();
                 }
             });

            if (showGarageTip1)
            {
                Invoke("ShowGarageTip1", 1);
            }

            // Half a second later the car scroller jumps to the saved car, and BuyCarDragEnd syncs
            // nowCar and the paint and wheel lists with it.
            DOVirtual.DelayedCall(0.5f, () =>
            {
                CarControl.JumpTo(nowCar);
                buyCarScroller.RefreshActive();
                BuyCarDragEnd(nowCar);
            });
        }


        [ContextMenu("ShowGarageTip1")]
        public void ShowGarageTip1()
        {
            // The tip appears only when no widget is stacked, and the counter rises only when it
            // does appear, so a blocked tip can appear on a later visit.
            if (WidgetManager.Instance.nowStackSize == 0)
            {
                GameObject go1 = Instantiate(Resources.Load("Garege_Tip1")) as GameObject;
                PlayerPrefs.SetInt("ShowGarageTip1", PlayerPrefs.GetInt("ShowGarageTip1", 0) + 1);
            }
        }
        public void BuyCarDragEnd(int i)
        {
            // i is an index into cars and carShows, so the page and both part lists follow the car
            // the scroller stopped on.
            nowCar = i;
            FreashPage();
            paintItemControl.FreshView(true);
            wheelControl.FreshView(true);
        }
        public void PaintDragEnd(int i)
        {
            // i indexes the current car's paint_list. The matching cell is looked for at active
            // cell positions 3 and then 2, so the scroller must hold at least four active views; a
            // matching cell is clicked as if tapped.
            GDEItemData idata = cars[nowCar].paint_list[i];
            var tempView = (paintScroller.activeCellViews[3]) as CarItemsView;
            if (tempView._data.Key == idata.Key)
            {
                tempView.type = CarItemsView.ItemType.paint;
                tempView.OnClick();
            }
            else
            {
                CarItemsView tempView1 = (paintScroller.activeCellViews[2]) as CarItemsView;
                if (tempView1._data.Key == idata.Key)
                {
                    tempView1.type = CarItemsView.ItemType.paint;
                    tempView1.OnClick();
                }
            }
            FreashPage();
        }
        public void WheelDragEnd(int i)
        {
            GDEItemData idata = cars[nowCar].wheel_list[i];
            var tempView = (wheelScroller.activeCellViews[3]) as CarItemsView;
            if (tempView._data.Key == idata.Key)
            {
                tempView.type = CarItemsView.ItemType.wheel;
                tempView.OnClick();
            }
            else
            {
                CarItemsView tempView1 = (wheelScroller.activeCellViews[2]) as CarItemsView;
                if (tempView1._data.Key == idata.Key)
                {
                    tempView1.type = CarItemsView.ItemType.wheel;
                    tempView1.OnClick();
                }
            }
            FreashPage();
        }

        /// <summary>
        /// Returns the position of the applied paint in paint_list, matched by Key, or 0 when no
        /// key matches.
        /// </summary>
        public int GetNowPaintNumber()
        {
            for (int i = 0; i < cars[nowCar].paint_list.Count; i++)
            {
                if (cars[nowCar].paint_list[i].Key == cars[nowCar].nowpaint.Key)
                    return i;
            }
            return 0;
        }

        public int GetNowWheelNumber()
        {
            Debug.Log("cars[nowCar].nowwheel.Key:" + cars[nowCar].nowwheel.Key);
            for (int i = 0; i < cars[nowCar].wheel_list.Count; i++)
            {
                Debug.Log("cars[nowCar].nowwheel.Key:" + cars[nowCar].nowwheel.Key);
                if (cars[nowCar].wheel_list[i].Key == cars[nowCar].nowwheel.Key)
                    return i;
            }
            return 0;
        }
        public void Play()
        {
            // Reverts any part that was only tried on before the car key is saved and the mode
            // selection opens.
            CheckCarSurface();
            Main.Sington().GetUserData().nowcar = GetNowCar().Key;
            WidgetManager.Instance.Push(WidgetName.ModesSelectPanel, true, true);
        }
        public void test()
        {
            print("easytouch");
        }
        public void CheckCarSurface()//设置车涂装
        {
            // If either part is locked, both revert to the last unlocked pair. For example, a
            // locked trial paint on an unlocked wheel also resets the wheel to tempwheel.
            if(!cars[nowCar].nowpaint.isunlock|| !cars[nowCar].nowwheel.isunlock)
            {
                cars[nowCar].nowpaint = cars[nowCar].temppaint;
                cars[nowCar].nowwheel = cars[nowCar].tempwheel;
            }
            NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
        }
        void OnDestroy()//leaving the garage drops the locked paints and wheels tried on
        {
            // nowCar is used as the loop variable so that CheckCarSurface, which reads it, runs
            // once for every car; it ends equal to cars.Count.
            for (nowCar = 0; nowCar < cars.Count; nowCar++)
                CheckCarSurface();
        }
        void ChangeColor(NotificationCenter.Notification note)//接受消息 切换车身颜色
        {
            // The sender of the notification is the item view that was clicked.
            CarItemsView itemView = (CarItemsView)note.sender;
            MasterAudio.PlaySound("Paint");
            if (GetNowCar().nowpaint != itemView._data)
            {
                // temppaint records the last unlocked choice, the one CheckCarSurface falls back
                // to, while a locked paint is still applied to nowpaint for preview.
                if (itemView._data.isunlock)//免费的就是选择，付费的就是试验
                {
                    GetNowCar().temppaint = itemView._data;
                }
                GetNowCar().nowpaint = itemView._data;
                NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
            }
        }
        void ChangeWheel(NotificationCenter.Notification note)//接受消息 切换轮子
        {
            CarItemsView itemView = (CarItemsView)note.sender;
            MasterAudio.PlaySound("WheelUpdate");
            if (GetNowCar().nowwheel != itemView._data)
            {
                // Same rule as paint: only unlocked wheels become the fallback tempwheel.
                if (itemView._data.isunlock)
                {
                    GetNowCar().tempwheel = itemView._data;
                }
                GetNowCar().nowwheel = itemView._data;
                NotificationCenter.DefaultCenter.PostNotification(this, "FreashPartyBusSurface");
            }
        }
        public GDECarData GetNowCar()//返回当前展示车的 数据,供给属性界面展示属性
        {
            return cars[nowCar];
        }
        public void FreashPage()
        {
            CarControl.freshData();
            paintItemControl.FreshView();
            wheelControl.FreshView();
            for (int i = 0; i < carShows.Count; i++)
            {
                // Only the model at nowCar stays active.
                carShows[i].gameObject.SetActive(i == nowCar);
            }
            carUnlockPanel.SetUnlockData(GetNowCar(), UnlockSuccess);
            carUnlockPanel.SetUnlockAnalyticsAction("buy Car " + nowCar);
            if (cars[nowCar].isunlock)
            {
                // isnowPageLock tracks whether the CarLock overlay is shown, so its tween plays
                // only when the lock state changes between cars.
                if (isnowPageLock)
                {
                    UITween.SetTweenHide("CarLock");
                    isnowPageLock = false;
                }

            }
            else
            {
                if (!isnowPageLock)
                {
                    UITween.SetTweenTarget("CarLock");
                    isnowPageLock = true;
                }
                // Posted on every refresh while the shown car is locked.
                NotificationCenter.DefaultCenter.PostNotification(this, "ResetCamera");
            }
            // Level 5 is the cap: the upgrade button is hidden and the upgrade panel is disabled.
            if (cars[nowCar].nowLevel >= 5)
            {
                UITween.SetTweenHide("UpgradeButton");
                carUpgradeLockPanel.SetAvailable(false);
            }
            else
            {
                carUpgradeLockPanel.SetUnlockType(GetNowCar().upgradeItem, UpgradeSuccess, true);
                UITween.SetTweenTarget("UpgradeButton");
            }
            PropertyDisplayer.SetFullValue(upgradeLevelPropertys,upgradeLevelFullValue);
            PropertyDisplayer.Fill(upgradeLevelPropertys,GetNowCar().nowLevel);

            // Stats grow linearly with level. With speed 100, speedAdd 6 and level 2, nowSpeed is
            // 112 and fullSpeed at level 5 is 130.
            float nowSpeed=cars[nowCar].speed + cars[nowCar].nowLevel * cars[nowCar].speedAdd;
            float fullSpeed= cars[nowCar].speed + 5 * cars[nowCar].speedAdd; 
            float nowHandle= cars[nowCar].handl + cars[nowCar].nowLevel * cars[nowCar].handlAdd;
            float fullHandle = cars[nowCar].handl + 5 * cars[nowCar].handlAdd;
            PropertyDisplayer.SetFullValue(speedPropertys,speedFullValue);
            PropertyDisplayer.Fill(speedPropertys, nowSpeed, fullSpeed);

            PropertyDisplayer.SetFullValue(handlePropertys, handleFullValue);
            PropertyDisplayer.Fill(handlePropertys, nowHandle, fullHandle);
        }
        public void UpgradeFullSuccess()//広告升级成功
        {
            // Jumps straight to the level cap instead of adding one level.
            cars[nowCar].nowLevel = 5;
            FreashPage();
            MasterAudio.PlaySound("upgrade");
        }
       public void UnlockSuccess()
        {
            GetNowCar().isunlock = true;
            FreashPage();
            MasterAudio.PlaySound("Buy");
        }
        public void UpgradeSuccess()
        {
            // Runs only while the level is below 5, because FreashPage sets this callback on the
            // upgrade panel only in that case.
            cars[nowCar].nowLevel += 1;
            FreashPage();
            MasterAudio.PlaySound("upgrade");
        }
        public void PaintClick()
        {
            // Each tab shows its own banner, hides the other three and marks only its own button
            // as chosen.
            UITween.ShowTween("PaintBanner");
            UITween.HideTween("WheelBanner");
            UITween.HideTween("BuyCarBanner");
            UITween.HideTween("UpgardeBanner");

            paintButton.SetChoosed(true);
            wheelButton.SetChoosed(false);
            upgredeButton.SetChoosed(false);
            buyCarButton.SetChoosed(false);
            // Scrolls to the applied paint and selects it through PaintDragEnd, so the list opens
            // on the current choice.
            int nowPaintNumber = GetNowPaintNumber();
            paintItemControl.JumpTo(nowPaintNumber);
            paintScroller.RefreshActive();
            PaintDragEnd(nowPaintNumber);

        }
        public void WheelClick()
        {
            UITween.HideTween("PaintBanner");
            UITween.ShowTween("WheelBanner");
            UITween.HideTween("BuyCarBanner");
            UITween.HideTween("UpgardeBanner");

            paintButton.SetChoosed(false);
            wheelButton.SetChoosed(true);
            upgredeButton.SetChoosed(false);
            buyCarButton.SetChoosed(false);
            // Same as the paint tab: scrolls to the applied wheel and selects it.
            int nowWheelNumber = GetNowWheelNumber();
            wheelControl.JumpTo(nowWheelNumber);
            wheelScroller.RefreshActive();
            WheelDragEnd(nowWheelNumber);
        }
        public void UpgradeClick()
        {
            UITween.HideTween("PaintBanner");
            UITween.HideTween("WheelBanner");
            UITween.HideTween("BuyCarBanner");
            UITween.ShowTween("UpgardeBanner");

            paintButton.SetChoosed(false);
            wheelButton.SetChoosed(false);
            upgredeButton.SetChoosed(true);
            buyCarButton.SetChoosed(false);
            WatchAdToUnlockItem.CloseInfo();
        }
        public void BuyCarClick()
        {
            UITween.HideTween("PaintBanner");
            UITween.HideTween("WheelBanner");
            UITween.ShowTween("BuyCarBanner");
            UITween.HideTween("UpgardeBanner");

            paintButton.SetChoosed(false);
            wheelButton.SetChoosed(false);
            upgredeButton.SetChoosed(false);
            buyCarButton.SetChoosed(true);
            FreashPage();
            WatchAdToUnlockItem.CloseInfo();
        }
    }
}
