/*
 * Sets UI objects for the current mode. Free and level mode are read from ModeInfo, and normal
 * mode means neither is active. ModeUnlockStateItems.AddItem receives both lists with each mode's
 * flag and array. Any object that ends up in the show list is removed from the hide list, so an
 * object shared by an active and an inactive mode is not passed for hiding.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 模式UI设置器
/// 都为false时：普通模式
/// 哪个模式启动了哪个模式对应UI呈现
/// </summary>
public class ModeUISetter : MonoBehaviour
{
    //普通模式下显示的对象集合
    public GameObject[] nomalModeUI;
    //自由模式下显示的对象集合
    public GameObject[] freeModeUI;
    //关卡模式下显示的对象集合
    public GameObject[] levelModeUI;

    void Start()
    {
        SetModeUI();
    }


    //设置UI状态
    public void SetModeUI()
    {
        bool freeModeFlag = ModeInfo.GetSington().IsInFreeMode; //是否自由模式
        bool levelModeFlag = ModeInfo.GetSington().IsInLevelMode;  //是否关卡模式
        bool normalModeFlag = !freeModeFlag && !levelModeFlag;  //是否不是这两个模式
        SetModeUI(normalModeFlag, freeModeFlag, levelModeFlag);
    }

    //设置UI状态
    public void SetModeUI(bool normalModeFlag, bool freeModeFlag, bool levelModeFlag)
    {

        List<GameObject> showGs = new List<GameObject>();  //显示的对象集合
        List<GameObject> hideGs = new List<GameObject>(); //隐藏的对象集合
        AddItem(ref showGs, ref hideGs, normalModeFlag, nomalModeUI);
        AddItem(ref showGs, ref hideGs, freeModeFlag, freeModeUI);
        AddItem(ref showGs, ref hideGs, levelModeFlag, levelModeUI);
        //遍历集合
        for (int i = 0; i < hideGs.Count; i++)
        {
            //如果为空或者已被选中

            if (hideGs[i] == null || showGs.Contains(hideGs[i]))
            {
                //移除元素
                hideGs.RemoveAt(i);
                // After RemoveAt, the next element shifts into slot i; stepping back keeps it from
                // being skipped. For example, removing index 2 of 5 moves the old index 3 to 2,
                // which is checked next.
                i--;
            }
        }
        // Null entries were dropped from hideGs above, but showGs is passed on unfiltered.
        UnlockTypePanel.ToggleOjectActive(hideGs, false);//关闭对象
        UnlockTypePanel.ToggleOjectActive(showGs, true); //开启对象
    }

    private void AddItem(ref List<GameObject> showItems, ref List<GameObject> hideItems, bool flag, params GameObject[] items)
    {
        ModeUnlockStateItems.AddItem(ref showItems, ref hideItems, flag, items);
    }

    public static void CullItems(ref List<GameObject> allItems, List<GameObject> targetCullItems)
    {
        ModeUnlockStateItems.CullItems(ref allItems, targetCullItems);
    }
}
