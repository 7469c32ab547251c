/*
 * Drives one property of a UI element or sprite with DOTween, chosen by tweenType: anchored or
 * local position, local rotation, scale, size delta or color. Show animates from the start value
 * to the target and Hide from the target to the hide value. Each first kills the tweens whose id
 * is this component and tags its new tween with that id, so a later call replaces it. SetShow,
 * SetTarget and SetHide jump to a value without animating. On completion TweenOver raises OnOver
 * and can start chained tweens by name through static helpers that search every active UITween_Old
 * for a matching tweenName.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using eeGames.Widget;
using ExtensityMethodLibrary;

namespace UITween_OldVersion
{
    [AddComponentMenu("UITween_OldVersion")]
    public class UITween_Old : MonoBehaviour
    {
        /// <summary>
        /// Selects the single property that Show, Hide and the Set methods touch. Each switch over
        /// it handles all five members; a value outside them falls to default, where nothing is
        /// changed and no tween is made.
        /// </summary>
        public UITweenType tweenType = UITweenType.uiPosition;
        /// <summary>
        /// Group key: the static helpers act on every active component whose tweenName equals the
        /// given string exactly, so several objects sharing a name are shown or hidden together.
        /// </summary>
        public string tweenName;
        /// <summary>
        /// Duration in seconds of one loop of the show tween; hideTime plays the same role for
        /// Hide.
        /// </summary>
        public float showTime = 0.5f;
        public float hideTime = 0.5f;
        /// <summary>
        /// Delays both the tween start and the YILIUIShow message; with loops, DOTween applies the
        /// delay once before the first loop, not between loops.
        /// </summary>
        public float showDelayTime = 0f;
        public float hideDelayTime = 0f;
        public Ease showEase = Ease.Linear;
        /// <summary>
        /// When true the show tween eases with showAnimationCurve instead of showEase;
        /// useHideAnmation does the same with hideAnimationgCurve.
        /// </summary>
        public bool useShowAnmation;
        public AnimationCurve showAnimationCurve = new AnimationCurve();
        public AnimationCurve hideAnimationgCurve = new AnimationCurve();
        public bool useHideAnmation;
        public Ease hideEase = Ease.Linear;
        /// <summary>
        /// Passed to SetUpdate and to the delayed messages and chain calls, so with true they keep
        /// running while Time.timeScale is 0.
        /// </summary>
        public bool ignoreTimeScale = true;
        /// <summary>
        /// Loop count for the show tween, where 1 plays once. Example: showTime 0.5, showDelayTime
        /// 0.2 and 2 loops make TweenOver fire about 1.2 s after Show. DOTween treats -1 as
        /// endless, and then OnComplete never comes, so neither TweenOver nor the reset of
        /// isTweening runs.
        /// </summary>
        public int showLoopTime = 1;
        /// <summary>
        /// With Yoyo and an even loop count the property ends back at its start value rather than
        /// the target; Restart jumps back to the start at each loop.
        /// </summary>
        public LoopType showLoopType = LoopType.Restart;
        public int hideLoopTime = 1;
        public LoopType hideLoopType = LoopType.Restart;
        /// <summary>
        /// Invoked from TweenOver each time a Show or Hide tween completes, before any chained
        /// tween is started.
        /// </summary>
        public TweenOverEvent OnOver = new TweenOverEvent();

        /// <summary>
        /// Checked only in Start: autoPlay calls Show on this object alone, while autoPlayThisID
        /// shows every active component with the same tweenName.
        /// </summary>
        public bool autoPlay;
        public bool autoPlayThisID;
        /// <summary>
        /// True from the moment Show or Hide builds a tween until TweenOver runs or a Set method
        /// clears it; GetIsTweening reads it across all components with a name.
        /// </summary>
        public bool isTweening = false;
        /// <summary>
        /// Passed to SetRelative, so target and hide values become offsets added to the current
        /// value, and the start value is not written first. Example: anchored position (100,0,0)
        /// with showTargetPosition (50,0,0) ends at (150,0,0).
        /// </summary>
        public bool isRelated;
        /// <summary>
        /// For uiPosition, true animates transform.localPosition instead of
        /// RectTransform.anchoredPosition3D.
        /// </summary>
        public bool isTransfromPosition = false;
        /// <summary>
        /// For uiColor, true tweens the SpriteRenderer color instead of the UI Graphic color.
        /// </summary>
        public bool isSprite = false;
        /// <summary>
        /// Set by Show and SetTarget and cleared by Hide and SetHide, with isHide kept as its
        /// opposite. TweenOver reads both to pick a chain, and ShowAllThisName and HideAllThisName
        /// use them as guards.
        /// </summary>
        public bool isShow = false;
        public bool isHide = false;
        /// <summary>
        /// Gates the chaining in TweenOver; with false, the next-ID fields below are ignored.
        /// </summary>
        public bool useTweenOverCall = false;
        //当Show执行完毕后，调用Show一个下个TweenID
        public string ShowOverNextIDToPlayer = string.Empty;
        /// <summary>
        /// Name passed to ShowTween or HideTween after a Hide tween completes; HideOverIsUseShow
        /// picks which of the two.
        /// </summary>
        public string HideOverNextIDToPlayer = string.Empty;
        /// <summary>
        /// Seconds to wait before the show chain runs; 0 runs it inside the completion callback
        /// itself.
        /// </summary>
        public float ShowOverNextIDToPlayerDelay = 0;
        //当hide执行完毕后，调用Hide一个下个TweenID
        public float HideOverNextIDToPlayerDelay = 0;
        /// <summary>
        /// True chains with ShowTween and false with HideTween on ShowOverNextIDToPlayer;
        /// HideOverIsUseShow does the same for HideOverNextIDToPlayer.
        /// </summary>
        public bool showOverIsUseShow = true;
        public bool HideOverIsUseShow = true;

        /// <summary>
        /// Position triple used per phase: Show goes start to target, Hide goes target to hide, and
        /// SetShow, SetTarget and SetHide jump to start, target and hide. The angle, scale, size
        /// and color triples below follow the same pattern.
        /// </summary>
        public Vector3 showStartPosition;
        public Vector3 showTargetPosition;
        public Vector3 hidePosition;

        public Vector3 showStartAngle;
        public Vector3 showTargetAngle;
        public Vector3 hideAngle;

        public Vector3 showStartScale;
        public Vector3 showTargetScale;
        public Vector3 hideScale;

        public Vector2 showStartSize;
        public Vector2 showTargetSize;
        public Vector2 hideSize;

        public Color showStartColor;
        public Color showTargetColor;
        public Color hideColor;

        public UITween_Old saveInPlay;
        /// <summary>
        /// Cached by Awake and by GetRectTrandform; image is cached lazily by GetImage.
        /// </summary>
        private RectTransform rectTransform;
        private Graphic image;

        [HideInInspector]
        public eeGames.Widget.UITween newVersionTween;
        [System.Serializable]
        public class TweenOverEvent : UnityEvent { }
        /// <summary>
        /// 动画类型
        /// </summary>
        public enum UITweenType
        {
            /// <summary>
            /// Position坐标动画
            /// </summary>
            uiPosition = 0,
            /// <summary>
            /// Scale缩放动画
            /// </summary>
            uiScale,
            /// <summary>
            /// Rotate角度动画
            /// </summary>
            uiRotate,
            /// <summary>
            /// SizeDalt动画
            /// </summary>
            uiRectTransfrom,
            /// <summary>
            /// 颜色渐变动画
            /// </summary>
            uiColor
        }
        public static bool ShowDebug = true;
        /// <summary>
        /// Clears isTweening, a serialized public field that could hold a saved true value, and
        /// caches the RectTransform, which stays null on objects without one.
        /// </summary>
        void Awake()
        {
            isTweening = false;
            rectTransform = GetComponent<RectTransform>();
        }
        /// <summary>
        /// Both flags can be set at once: Show runs, then ShowTween(tweenName) reaches this active
        /// object too, kills that first tween and starts it again together with the others of the
        /// same name.
        /// </summary>
        void Start()
        {
            if (autoPlay)
                Show();
            if (autoPlayThisID)
                ShowTween(tweenName);
        }
        /// <summary>
        /// Returns the cached RectTransform, fetching it while the field is still null, such as
        /// before Awake has run; stays null on objects without one.
        /// </summary>
        public  RectTransform GetRectTrandform()
        {
            if(rectTransform == null)
                rectTransform = GetComponent<RectTransform>();
            return rectTransform;
        }
        /// <summary>
        /// Lazily finds and caches any UnityEngine.UI Graphic, such as Image or Text, for the
        /// uiColor path when isSprite is false.
        /// </summary>
        public Graphic GetImage()
        {
            if (image == null)
                image = GetComponent<Graphic>();
            return image;
        }
        /// <summary>
        /// Not cached: each call looks the component up again.
        /// </summary>
        public SpriteRenderer GetSpriteRender()
        {
            return GetComponent<SpriteRenderer>();
        }
        #region UITween功能核心方法
        /// <summary>
        /// 执行UITween动作
        /// </summary>
        public void Show()
        {
            // The flags are set first because TweenOver reads them at completion to follow the
            // show chain.
            isShow = true;
            isHide = false;
            // The delayed YILIUIShow message goes to every MonoBehaviour on this object after
            // showDelayTime. It carries no id, so neither DOTween.Kill(this) below nor a following
            // Hide cancels it.
            try
            {
                //发送显示消息
                DOVirtual.DelayedCall(showDelayTime,()=> {
                    SendMessage("YILIUIShow", SendMessageOptions.DontRequireReceiver); }, ignoreTimeScale);
            }
            catch (System.Exception ex)
            {
                // Logs the object name, the string from transform.GetPath(true) and the real time
                // before the exception. Only errors raised while scheduling land here, since the
                // message itself is sent later.
                Debug.Log("name " + gameObject.name);
                Debug.Log("Exception :" + transform.GetPath(true) + " --> Time " + Time.realtimeSinceStartup);
                Debug.LogException(ex);
            }
            // A show or hide still running stops here, so it neither drives the value nor calls TweenOver.
            DOTween.Kill(this);
            // Stays null only on the default branch, where no tween is made and the id and ease
            // steps below are skipped.
            Tweener tween = null;
            switch (tweenType)
            {
                // Without isRelated the start value is written first, so the tween begins there
                // even if a Hide was cut off halfway.
                case UITweenType.uiPosition:
                    if (!isTransfromPosition)
                    {
                        if(!isRelated)
                            GetRectTrandform().anchoredPosition3D = showStartPosition;
                        // The ease is set after the switch, which still takes effect because the
                        // tween has not started playing this frame.
                        tween = GetRectTrandform().DOAnchorPos3D(showTargetPosition, showTime).SetDelay(showDelayTime).SetLoops(showLoopTime, showLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    else
                    {
                        if (!isRelated)
                            transform.localPosition = showStartPosition;
                        tween = transform.DOLocalMove(showTargetPosition, showTime).SetDelay(showDelayTime).SetLoops(showLoopTime, showLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    break;
                case UITweenType.uiRotate:
                    if (!isRelated)
                        transform.localEulerAngles = showStartAngle;
                    // DOLocalRotate uses its default mode, which takes the shortest way, so a
                    // start of 0 and a target of 360 degrees ends where it began with no visible
                    // turn.
                    tween =  transform.DOLocalRotate(showTargetAngle, showTime).SetLoops(showLoopTime, showLoopType).SetDelay(showDelayTime).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                    isTweening = true;
                    break;
                case UITweenType.uiScale:
                    if (!isRelated)
                        transform.localScale = showStartScale;
                    tween = transform.DOScale(showTargetScale, showTime).SetDelay(showDelayTime).SetUpdate(ignoreTimeScale).SetLoops(showLoopTime, showLoopType).SetRelative(isRelated).OnComplete(TweenOver);
                    isTweening = true;
                    break;
                case UITweenType.uiRectTransfrom:
                    if (!isRelated)
                        GetRectTrandform().sizeDelta = showStartSize;
                    // sizeDelta is the size relative to the anchors, so with stretched anchors
                    // these values are offsets rather than absolute width and height.
                    tween = GetRectTrandform().DOSizeDelta(showTargetSize, showTime).SetLoops(showLoopTime, showLoopType).SetDelay(showDelayTime).SetRelative(isRelated).SetUpdate(ignoreTimeScale).OnComplete(TweenOver);
                    isTweening = true;
                    break;
                case UITweenType.uiColor:
                    if (!isSprite)
                    {
                        if (!isRelated)
                            GetImage().color = showStartColor;
                        // DOColor tweens all four channels, so the alpha in showStartColor and
                        // showTargetColor fades too.
                        tween = GetImage().DOColor(showTargetColor, showTime).SetDelay(showDelayTime).SetUpdate(ignoreTimeScale).SetLoops(showLoopTime, showLoopType).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    else
                    {

                        if (!isRelated)
                            GetSpriteRender().color = showStartColor;
                        tween = GetSpriteRender().DOColor(showTargetColor, showTime).SetDelay(showDelayTime).SetUpdate(ignoreTimeScale).SetLoops(showLoopTime, showLoopType).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    break;
                default:
                    break;
            }
            if (tween != null)
            {
                // The id is what lets the next Show, Hide or DOTween.Kill(this) find and stop this
                // tween.
                tween.SetId(this);
                if (useShowAnmation)
                    tween.SetEase(showAnimationCurve);
                else
                    tween.SetEase(showEase);
            }
        }
        /// <summary>
        /// 结束UITween动作
        /// </summary>
        public void Hide()
        {
            // Same flow as Show, but with the hide fields: the start is the show target and the
            // end is the hide value.
            isShow = false;
            isHide = true;
            // The YILIUIHide message uses hideDelayTime and, like the show message, is not
            // cancelled by a later Show.
            DOVirtual.DelayedCall(hideDelayTime, () => {
                SendMessage("YILIUIHide", SendMessageOptions.DontRequireReceiver); }, ignoreTimeScale);

            DOTween.Kill(this);
            Tweener tween = null;
            switch (tweenType)
            {
                case UITweenType.uiPosition:
                    if (!isTransfromPosition)
                    {
                        // Without isRelated, Hide starts from the show target, so hiding mid-show
                        // snaps the element to the target before it moves toward the hide value.
                        if (!isRelated)
                            GetRectTrandform().anchoredPosition3D = showTargetPosition;
                        tween = GetRectTrandform().DOAnchorPos3D(hidePosition, hideTime).SetDelay(hideDelayTime).SetLoops(hideLoopTime, hideLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    else
                    {
                        if (!isRelated)
                            transform.localPosition = showTargetPosition;
                        tween = transform.DOLocalMove( hidePosition, hideTime).SetDelay(hideDelayTime).SetLoops(hideLoopTime, hideLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    break;
                case UITweenType.uiRotate:
                    if (!isRelated)
                        transform.localEulerAngles = showTargetAngle;
                    tween = transform.DOLocalRotate(hideAngle, hideTime).SetLoops(hideLoopTime, hideLoopType).SetDelay(hideDelayTime).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                    isTweening = true;
                    break;
                case UITweenType.uiScale:
                    if (!isRelated)
                        transform.localScale = showTargetScale;
                    tween = transform.DOScale(hideScale, hideTime).SetDelay(hideDelayTime).SetLoops(hideLoopTime, hideLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                    isTweening = true;
                    break;
                case UITweenType.uiRectTransfrom:
                    if (!isRelated)
                        GetRectTrandform().sizeDelta = showTargetSize;
                        // Indented under the if, but only the sizeDelta assignment is conditional;
                        // the tween is built in both cases.
                        tween = GetRectTrandform().DOSizeDelta(hideSize, hideTime).SetLoops(hideLoopTime, hideLoopType).SetDelay(hideDelayTime).SetRelative(isRelated).SetUpdate(ignoreTimeScale).OnComplete(TweenOver);
                        isTweening = true;
                    break;
                case UITweenType.uiColor:
                    if (!isSprite)
                    {
                        if (!isRelated)
                            GetImage().color = showTargetColor;
                        tween = GetImage().DOColor(hideColor, hideTime).SetDelay(hideDelayTime).SetLoops(hideLoopTime, hideLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    else
                    {
                        if (!isRelated)
                            GetSpriteRender().color = showTargetColor;
                        tween = GetSpriteRender().DOColor(hideColor, hideTime).SetDelay(hideDelayTime).SetLoops(hideLoopTime, hideLoopType).SetUpdate(ignoreTimeScale).SetRelative(isRelated).OnComplete(TweenOver);
                        isTweening = true;
                    }
                    break;
                default:
                    break;
            }
            if (tween != null)
            {
                tween.SetId(this);
                if (useHideAnmation)
                    tween.SetEase(hideAnimationgCurve);
                else
                    tween.SetEase(hideEase);
            }
        }
        /// <summary>
        /// 快速显示这个UI（不执行动画）
        /// </summary>
        public void SetShow()
        {
            // Jumps to the start values and leaves isShow and isHide as they were. DOKill(false)
            // stops tweens on the target without running OnComplete, so isTweening is cleared here
            // by hand and no chain fires.
            switch (tweenType)
            {
                case UITweenType.uiPosition:
                    transform.DOKill(false);
                    if (!isTransfromPosition)
                        GetRectTrandform().anchoredPosition3D = showStartPosition;
                    else
                        transform.localPosition = showStartPosition;
                    isTweening = false;
                    break;
                case UITweenType.uiRotate:
                    transform.DOKill(false);
                    transform.localEulerAngles = showStartAngle;
                    isTweening = false;
                    break;
                case UITweenType.uiScale:
                    transform.DOKill(false);
                    transform.localScale = showStartScale;
                    isTweening = false;
                    break;
                case UITweenType.uiRectTransfrom:
                    GetRectTrandform().DOKill(false);
                    GetRectTrandform().sizeDelta = showStartSize;
                    isTweening = false;
                    break;
                case UITweenType.uiColor:
                    if (!isSprite)
                    {
                        GetImage().DOKill(false);
                        GetImage().color = showStartColor;
                        isTweening = false;
                    }
                    else
                    {
                        GetSpriteRender().DOKill(false);
                        GetSpriteRender().color = showStartColor;
                        isTweening = false;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 立刻设置当前状态为动画的结束
        /// </summary>
        public void SetTarget()
        {
            // Marks the show phase and jumps to the target values, which is where one non-relative
            // Show loop ends.
            isShow = true;
            isHide = false;
            switch (tweenType)
            {
                case UITweenType.uiPosition:
                    transform.DOKill(false);
                    if (!isTransfromPosition)
                        GetRectTrandform().anchoredPosition3D = showTargetPosition;
                    else
                        transform.localPosition = showTargetPosition;
                    isTweening = false;
                    break;
                case UITweenType.uiRotate:
                    transform.DOKill(false);
                    transform.localEulerAngles = showTargetAngle;
                    isTweening = false;
                    break;
                case UITweenType.uiScale:
                    transform.DOKill(false);
                    transform.localScale = showTargetScale;
                    isTweening = false;
                    break;
                case UITweenType.uiRectTransfrom:
                    GetRectTrandform().DOKill(false);
                    GetRectTrandform().sizeDelta = showTargetSize;
                    isTweening = false;
                    break;
                case UITweenType.uiColor:
                    if (!isSprite)
                    {
                        GetImage().DOKill(false);
                        GetImage().color = showTargetColor;
                        isTweening = false;
                    }
                    else
                    {
                        GetSpriteRender().DOKill(false);
                        GetSpriteRender().color = showTargetColor;
                        isTweening = false;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 立刻设置当前状态为隐藏动画的结束
        /// </summary>
        public void SetHide()
        {
            // Counterpart of SetTarget for the hide values; killing by target leaves the delayed
            // YILIUI messages untouched, so they still arrive.
            isShow = false;
            isHide = true;
            switch (tweenType)
            {
                case UITweenType.uiPosition:
                    transform.DOKill(false);
                    if (!isTransfromPosition)
                        GetRectTrandform().anchoredPosition3D = hidePosition;
                    else
                        transform.localPosition = hidePosition;
                    isTweening = false;
                    break;
                case UITweenType.uiRotate:
                    transform.DOKill(false);
                    transform.localEulerAngles = hideAngle;
                    isTweening = false;
                    break;
                case UITweenType.uiScale:
                    transform.DOKill(false);
                    transform.localScale = hideScale;
                    isTweening = false;
                    break;
                case UITweenType.uiRectTransfrom:
                    GetRectTrandform().DOKill(false);
                    GetRectTrandform().sizeDelta = hideSize;
                    isTweening = false;
                    break;
                case UITweenType.uiColor:
                    if (!isSprite)
                    {
                        GetImage().DOKill(false);
                        GetImage().color = hideColor;
                        isTweening = false;
                    }
                    else
                    {
                        GetSpriteRender().DOKill(false);
                        GetSpriteRender().color = hideColor;
                        isTweening = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 赋值给按钮点击事件
        /// </summary>
        public void ShowUIByName()
        {
            // Parameterless, which lets a UnityEvent such as a Button onClick call it; it shows
            // every active component sharing tweenName, this one included.
            ShowTween(tweenName);
        }

        /// <summary>
        /// 赋值给按钮点击事件
        /// </summary>
        public void HideUIByName()
        {
            // Hides every active component sharing tweenName, this one included.
            HideTween(tweenName);
        }

        /// <summary>
        /// 动画完成后回调
        /// </summary>
        private void TweenOver()
        {
            // Runs when the last loop completes; a tween stopped by Kill or DOKill never gets
            // here.
            isTweening = false;
            if (OnOver != null)
                OnOver.Invoke();

            if (useTweenOverCall)
            {
                // isShow and isHide are read when the tween finishes; a later Show or Hide kills
                // this tween first, so only the last one's chain is followed.
                if (isShow && ShowOverNextIDToPlayer != string.Empty)
                {
                    // A delayed chain call is not tagged with this id, so a Show or Hide during
                    // the wait does not cancel it.
                    if (ShowOverNextIDToPlayerDelay != 0)
                        DOVirtual.DelayedCall(ShowOverNextIDToPlayerDelay, () => ShowOverPlayNextTween(),ignoreTimeScale);
                    else
                        ShowOverPlayNextTween();
                }
                // Show, Hide, SetTarget and SetHide always write isShow and isHide as opposites,
                // so with only those writers at most one of the two chains runs.
                if (isHide && HideOverNextIDToPlayer != string.Empty)
                {
                    if (HideOverNextIDToPlayerDelay != 0)
                        DOVirtual.DelayedCall(HideOverNextIDToPlayerDelay, () => HideOverPlayNextTween(), ignoreTimeScale);
                    else
                        HideOverPlayNextTween();
                }
            }
        }
        /// <summary>
        /// If the chained name equals this tweenName, this component replays too, and two names
        /// pointing at each other keep alternating until a link in the chain is changed.
        /// </summary>
        private void ShowOverPlayNextTween()
        {
            if (showOverIsUseShow)
                ShowTween(ShowOverNextIDToPlayer);
            else
                HideTween(ShowOverNextIDToPlayer);
        }
        /// <summary>
        /// Same choice as ShowOverPlayNextTween, driven by HideOverIsUseShow and
        /// HideOverNextIDToPlayer.
        /// </summary>
        private void HideOverPlayNextTween()
        {
            if (HideOverIsUseShow)
                ShowTween(HideOverNextIDToPlayer);
            else
                HideTween(HideOverNextIDToPlayer);
        }
        #endregion
        #region 静态方法 控制其他UITween
        /// <summary>
        /// 通过tweeID开启UITween
        /// </summary>
        /// <param name="tweenId"></param>
        public static void ShowTween(string tweenId)
        {
            // FindObjectsOfType scans all loaded active objects on every call, so cost grows with
            // the scene, and components on inactive GameObjects are not found. Every match is
            // shown, in the order the search returns them.
            UITween_Old[] findTween = GameObject.FindObjectsOfType<UITween_Old>();
            foreach (var tween_item in findTween)
            {
                if (tween_item.tweenName == tweenId)
                    tween_item.Show();
            }
        }
        /// <summary>
        /// 通过tweeID隐藏UITween
        /// </summary>
        /// <param name="tweenId"></param>
        public static void HideTween(string tweenId)
        {
            // Same search as ShowTween; each match runs Hide.
            UITween_Old[] findTween = GameObject.FindObjectsOfType<UITween_Old>();
            foreach (var tween_item in findTween)
            {
                if (tween_item.tweenName == tweenId)
                    tween_item.Hide();
            }
        }
        /// <summary>
        /// 用这个名字检索的UI动画是否有在运行的
        /// </summary>
        /// <param name="tweenId">动画名字</param>
        /// <returns></returns>
        public static bool GetIsTweening(string tweenId)
        {
            // Returns on the first match that is still tweening, and false when nothing matches or
            // nothing runs. A match with endless loops keeps isTweening true, so this stays true
            // for its name.
            UITween_Old[] findTween = GameObject.FindObjectsOfType<UITween_Old>();
            foreach (var tween_item in findTween)
            {
                if (tween_item.tweenName == tweenId && tween_item.isTweening)
                    return true;

            }
            return false;
        }
        /// <summary>
        /// 通过tweeID设置UITween为开始状态
        /// </summary>
        /// <param name="tweenId"></param>
        public static void SetTweenShow(string tweenId)
        {
            // Jumps every match to its start values without animating or firing OnOver.
            UITween_Old[] findTween = GameObject.FindObjectsOfType<UITween_Old>();
            foreach (var tween_item in findTween)
            {
                if (tween_item.tweenName == tweenId)
                    tween_item.SetShow();
            }
        }
        /// <summary>
        /// Jumps every match to its show target and marks it shown.
        /// </summary>
        public static void SetTweenTarget(string tweenId)
        {
            UITween_Old[] findTween = GameObject.FindObjectsOfType<UITween_Old>();
            foreach (var tween_item in findTween)
            {
                if (tween_item.tweenName == tweenId)
                    tween_item.SetTarget();
            }
        }
        /// <summary>
        /// 通过tweeID设置UITween为结束状态
        /// </summary>
        /// <param name="tweenId"></param>
        public static void SetTweenHide(string tweenId)
        {
            // Jumps every match to its hide values and marks it hidden.
            UITween_Old[] findTween = GameObject.FindObjectsOfType<UITween_Old>();
            foreach (var tween_item in findTween)
            {
                if (tween_item.tweenName == tweenId)
                    tween_item.SetHide();
            }
        }
        public void ShowAllThisName()
        {
            // Only this component's isShow is checked: if it is already shown, hidden components
            // with the same name stay hidden.
            if(!isShow)
                ShowTween(tweenName);
        }
        public void HideAllThisName()
        {
            // Only this component's isHide is checked, so a hidden caller skips the whole group.
            if (!isHide)
                HideTween(tweenName);
        }
        #endregion
        /// <summary>
        /// Run from the Inspector context menu; copies this component's settings onto an
        /// eeGames.Widget.UITween on the same object.
        /// </summary>
        [ContextMenu("ChangeToNewVersion")]
        public void ChangeToNewVersion()
        {
            // Reuses the component held in newVersionTween, so a second run overwrites it instead
            // of adding another.
            if(newVersionTween == null)
            {
                newVersionTween = gameObject.AddComponent<eeGames.Widget.UITween>();
            }
            // Each member maps to the member of the same name; the default branch leaves the new
            // component's tweenType untouched.
            switch (tweenType)
            {
                case UITweenType.uiPosition:
                    newVersionTween.tweenType = eeGames.Widget.UITween.UITweenType.uiPosition;
                    break;
                case UITweenType.uiScale:
                    newVersionTween.tweenType = eeGames.Widget.UITween.UITweenType.uiScale;
                    break;
                case UITweenType.uiRotate:
                    newVersionTween.tweenType = eeGames.Widget.UITween.UITweenType.uiRotate;
                   
                    break;
                case UITweenType.uiRectTransfrom:
                    newVersionTween.tweenType = eeGames.Widget.UITween.UITweenType.uiRectTransfrom;
                    break;
                case UITweenType.uiColor:
                    newVersionTween.tweenType = eeGames.Widget.UITween.UITweenType.uiColor;
                    break;
                default:
                    break;
            }


            // Field-by-field copy that includes the runtime flags isTweening, isShow and isHide;
            // this component itself stays in place.
            newVersionTween.tweenName = tweenName;

            newVersionTween.showTime = showTime;
            newVersionTween.hideTime = hideTime;
            newVersionTween.showDelayTime = showDelayTime;
            newVersionTween.hideDelayTime = hideDelayTime;
            newVersionTween.showEase = showEase;
            newVersionTween.useShowAnmation = useShowAnmation;
            newVersionTween.useHideAnmation = useHideAnmation;
            newVersionTween.showAnimationCurve = showAnimationCurve;
            newVersionTween.hideAnimationgCurve = hideAnimationgCurve;
            newVersionTween.hideEase = hideEase;
            newVersionTween.ignoreTimeScale = ignoreTimeScale;
            newVersionTween.showLoopTime = showLoopTime;
            newVersionTween.showLoopType = showLoopType;
            newVersionTween.hideLoopTime = hideLoopTime;
            newVersionTween.hideLoopType = hideLoopType;
            newVersionTween.autoPlay = autoPlay;
            newVersionTween.autoPlayThisID = autoPlayThisID;
            newVersionTween.isTweening = isTweening;
            newVersionTween.isRelated = isRelated;
            newVersionTween.isTransfromPosition = isTransfromPosition;
            newVersionTween.isSprite = isSprite;
            newVersionTween.isShow = isShow;
            newVersionTween.isHide = isHide;
            newVersionTween.useTweenOverCall = useTweenOverCall;
            newVersionTween.ShowOverNextIDToPlayer = ShowOverNextIDToPlayer;
            newVersionTween.HideOverNextIDToPlayer = HideOverNextIDToPlayer;
            newVersionTween.ShowOverNextIDToPlayerDelay = ShowOverNextIDToPlayerDelay;
            newVersionTween.HideOverNextIDToPlayerDelay = HideOverNextIDToPlayerDelay;
            newVersionTween.showOverIsUseShow = showOverIsUseShow;
            newVersionTween.HideOverIsUseShow = HideOverIsUseShow;
            newVersionTween.showStartPosition = showStartPosition;
            newVersionTween.showTargetPosition = showTargetPosition;
            newVersionTween.hidePosition = hidePosition;
            newVersionTween.showStartAngle = showStartAngle;
            newVersionTween.showTargetAngle = showTargetAngle;
            newVersionTween.hideAngle = hideAngle;
            newVersionTween.showStartScale = showStartScale;
            newVersionTween.showTargetScale = showTargetScale;
            newVersionTween.hideScale = hideScale;
            newVersionTween.showStartSize = showStartSize;
            newVersionTween.showTargetSize = showTargetSize;
            newVersionTween.hideSize = hideSize;
            newVersionTween.showStartColor = showStartColor;
            newVersionTween.showTargetColor = showTargetColor;
            newVersionTween.hideColor = hideColor;
        }
    }
    }
