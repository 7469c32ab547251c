/*
 * Runs on-screen button tutorials. showGuide spawns the chosen Guide's panel under the main canvas
 * and moves the target button into it as the first child; when setHandParent is set, it also
 * parents the panel's UiAnimation hand to the button. Clicking the button calls
 * reverseSiblingIndex, which restores the button's parent and sibling index, removes that
 * listener, raises the finish event, destroys the panel and calls completeAction. Only one guide
 * can be tracked at a time, since the panel, parent and index are held in single fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.UI;


[Serializable]
/// <summary>
/// 启动引导所需要的信息集合
/// </summary>
public class Guide
{
    /// <summary>
    /// 引导按钮
    /// </summary>
    public GameObject guideBtn;
    /// <summary>
    /// 演示UI界面
    /// </summary>
    public GameObject panelPrefab;
    /// <summary>
    /// 引导开始事件
    /// </summary>
    public UnityEvent startGuideEvent = new UnityEvent();
    /// <summary>
    /// 引导结束事件
    /// </summary>
    public UnityEvent finishGuideEvenet = new UnityEvent();
    //引导手势的父物体是否为目标按钮
    public bool setHandParent = true;

    /// <summary>
    /// 执行开始事件
    /// </summary>
    public void InvokeStartEvent()
    {
        InvokeEvent(startGuideEvent);
    }

    /// <summary>
    /// 执行引导结束事件
    /// </summary>
    public void InvokeFinishEvent()
    {
        InvokeEvent(finishGuideEvenet);
    }

    /// <summary>
    /// 执行指定事件
    /// </summary>
    public void InvokeEvent(UnityEvent evt)
    {
        if (evt != null)
        {
            evt.Invoke();
        }
    }
}


public class GuideSystem : MonoBehaviour
{
    //引导列表
    public List<Guide> guideBtns;
    //主画布
    public Transform mainCanvas;
    //引导UI
    private GameObject guidePanel;
    //引导动画
    private UiAnimation guideHande;
    //当前引导按钮的层级与上层对象
    private int PreSiblingIndex;
    private Transform preParent;
    public Action completeAction;
    /// <summary>
    /// Index into guideBtns of the guide last shown. It starts at 0, so CurrentGuide returns the
    /// first guide before any showGuide call.
    /// </summary>
    private int usedGuideId;
    //忽略某些引导过程中的拖动事件
    public List<GameObject> ignoreCarControlInGuide = new List<GameObject>();

    public Vector2 offsetMax = new Vector2(10, 10);
    public Vector2 offsetMin = new Vector2(-10, -10);

    void Start()
    {

    }

    /// <summary>
    /// 当前引导是否需要忽略拖动事件
    /// </summary>
    /// <returns></returns>
    public bool IngoreCarControlInNowGuide()
    {
        // The index is checked first, so an id outside the list returns false instead of throwing.
        if (usedGuideId >= 0 && usedGuideId < guideBtns.Count && ignoreCarControlInGuide.Contains(guideBtns[usedGuideId].guideBtn))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 当前引导完成
    /// </summary>
    public void reverseSiblingIndex()
    {
        // The hand moves back into the panel before the panel is destroyed, so it goes with the
        // panel rather than staying on the button.
        if (guideBtns[usedGuideId].setHandParent && guideHande != null)
        {
            guideHande.transform.SetParent(guidePanel.transform);
        }

        guideBtns[usedGuideId].guideBtn.transform.SetParent(preParent);
        guideBtns[usedGuideId].guideBtn.transform.SetSiblingIndex(PreSiblingIndex);

        guidePanel.SetActive(false);
        guideBtns[usedGuideId].guideBtn.GetComponent<Button>().onClick.RemoveListener(reverseSiblingIndex);
        guideBtns[usedGuideId].InvokeFinishEvent();
        Destroy(guidePanel);
        if (completeAction != null)
        {
            completeAction();
        }
    }

    /// <summary>
    /// 获取当前引导
    /// </summary>
    public Guide CurrentGuide
    {
        get
        {
            if (usedGuideId >= 0 && usedGuideId < guideBtns.Count)
            {
                return guideBtns[usedGuideId];
            }
            return null;
        }
    }



    /// <summary>
    /// 显示指定的引导
    /// </summary>
    /// <param name="guideId"></param>
    /// <param name="completeAction"></param>
    public void showGuide(int guideId, Action completeAction = null)
    {
        if (completeAction != null)
        {
            // A passed callback replaces any earlier one; with null, the previous completeAction
            // is kept.
            this.completeAction = null;
            this.completeAction += completeAction;
        }
        usedGuideId = guideId;
        guideBtns[usedGuideId].InvokeStartEvent();

        guidePanel = Instantiate(guideBtns[guideId].panelPrefab);
        guidePanel.transform.SetParent(mainCanvas.transform);
        guidePanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        guidePanel.GetComponent<RectTransform>().sizeDelta = Vector2.zero;
        guidePanel.GetComponent<RectTransform>().offsetMax = offsetMax;
        guidePanel.GetComponent<RectTransform>().offsetMin = offsetMin;

        guidePanel.transform.localScale = Vector3.one;

        // The old parent and sibling index are saved before the move, so reverseSiblingIndex can
        // put the button back exactly.
        preParent = guideBtns[guideId].guideBtn.transform.parent;

        PreSiblingIndex = guideBtns[guideId].guideBtn.transform.GetSiblingIndex();

        guideBtns[guideId].guideBtn.transform.SetParent(guidePanel.transform);
        guideBtns[guideId].guideBtn.transform.SetSiblingIndex(0);
        guideHande = guidePanel.GetComponentInChildren<UiAnimation>();
        if (guideBtns[guideId].setHandParent && guideHande != null)
        {
            guideHande.transform.SetParent(guideBtns[guideId].guideBtn.transform);
        }

        // reverseSiblingIndex removes this listener again, so each showGuide gives one click
        // handler for one completion.
        guideBtns[guideId].guideBtn.GetComponent<Button>().onClick.AddListener(reverseSiblingIndex);
    }
}
