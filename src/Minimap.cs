/*
 * Drives a UI map that shows one Image for each registered world object, converting world X/Z into
 * map positions multiplied by the current zoom factor. The map has two states, a small corner map
 * and an expanded big map. OpenBigMap and CloseBigMap tween its size, anchor, scale and rotation
 * with DOTween, and the inTweening flag blocks a new transition until the OnComplete callback
 * clears it. Every frame Update runs FreashPoints, which scales the map image, resizes the scroll
 * content, moves, rotates and clamps or hides each marker, and, while following, shifts the map to
 * keep the player marker at its origin. Zoom levels are clamped per state and saved to
 * PlayerPrefs.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using ExtensityMethodLibrary;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// With closemap the drag surface starts disabled, and a pointer press opens the big map.
    /// </summary>
    public mapType type;
    /// <summary>
    /// 如果为true 距离过远 则小点移除奇迹
    /// </summary>
    public bool disactiveOutRangePoints;
    /// <summary>
    /// Filled by AddPoint, which also creates each entry's inMiniMapUI image that FreashPoints
    /// relies on.
    /// </summary>
    public List<MiniMapPoint> points = new List<MiniMapPoint>();
    /// <summary>
    /// Read as top, bottom, left and right world-space bounds at indices 0 to 3 when clamping
    /// alwaysShow markers.
    /// </summary>
    public Transform[] limits = new Transform[4];
    /// <summary>
    /// 区域解构或缩放
    /// </summary>
    public RectTransform mapImageRoot;
    public Vector3 mapImageRootScale;
    /// <summary>
    /// 缩放区域调节
    /// </summary>
    public RectTransform map;

    /// <summary>
    /// Rotated against the player's heading on the closed map; its world position is also the
    /// centre for range checks.
    /// </summary>
    public RectTransform center;
    /// <summary>
    /// 拖拽表面
    /// 微调缩放
    /// </summary>
    public ScrollRect drager;
    private RectTransform _dragerRectTransform;
    /// <summary>
    /// 缩放等级配置
    /// </summary>
    public ScaleZoomConfiguration closeMapScaleZoomConfiguration;
    /// <summary>
    /// 缩放等级配置
    /// </summary>
    public ScaleZoomConfiguration openMapScaleZoomConfiguration;
    /// <summary>
    /// 地图偏移值,默认中心点
    /// </summary>
    public Vector2 centeroffset;

    /// <summary>
    /// 是否在跟踪玩家
    /// </summary>
    public bool followPlayer;

    /// <summary>
    /// 角度跟随玩家
    /// </summary>
    
    public bool isAngleFollowPlayer;
    /// <summary>
    /// OpenBigMap forces angle following off, so the previous value is kept here for CloseBigMap to
    /// restore.
    /// </summary>
    protected bool oldAngleFollowPlayer;
    /// <summary>
    /// Set when an open or close starts and cleared by OpenOver or CloseBigMapOver; while true,
    /// further open and close calls return at once.
    /// </summary>
    protected bool inTweening = false;

    /// <summary>
    /// When true, opening passes this GameObject to TimeManager.FreezeTime and closing passes it to
    /// UnFreezeTime.
    /// </summary>
    public bool  setTimeScale = false;
    
    /// <summary>
    /// Assigned in Awake, so the last MiniMap to awake is the one other components register with.
    /// </summary>
    public static MiniMap single;

    /// <summary>
    /// When true, range is derived from rangePoint and closed-map alwaysShow markers are held
    /// inside a circle instead of the limits box.
    /// </summary>
    public bool  useRange = false;
    /// <summary>
    /// 固定范围
    /// </summary>
    public Transform rangePoint;
    public Button closeButton;
    public GameObject[] closeFlags;
    public Button openButton;
    public GameObject[] openFlags;
    protected Vector2 oldPos;
    protected Vector2 oldSize;
    protected bool isOpen = false;
    /// <summary>
    /// Changes the active state only when it differs, and does nothing for a null point or one
    /// without an image.
    /// </summary>
    public void ToggleMiniMapPointMapViewItem(MiniMapPoint mapPointView, bool active)
    {
        if (mapPointView != null && mapPointView.inMiniMapUI != null&&mapPointView.inMiniMapUI.gameObject.activeSelf != active)
            mapPointView.inMiniMapUI.gameObject.SetActive(active);
    }
    public void ToggleMiniMapPointMapViewItem(MapPoint mapPointView, bool active)
    {
        if (mapPointView != null && mapPointView.gameObject.activeSelf != active)
            mapPointView.gameObject.SetActive(active);
    }
    /// <summary>
    /// 位置保存
    /// </summary>
    protected static Vector2 positionSave = Vector2.zero;
    /// <summary>
    /// Scratch vectors shared by all instances, reused per marker in FreashPoints.
    /// </summary>
    protected static Vector3 vec3Save = Vector3.zero;
    protected static float angleSave = 0;

    public RectTransform dragerRectTransform
    {
        get
        {
            if (_dragerRectTransform == null)
                _dragerRectTransform = drager.GetComponent<RectTransform>();
            return _dragerRectTransform;
        }
    }
    protected RectTransform GetRectTransform
    {
        get
        {
            if (_rectTransform == null)
                _rectTransform = GetComponent<RectTransform>();

            return _rectTransform;
        }
    }
    protected RectTransform _rectTransform;
    /// <summary>
    /// Order matters: saved zoom values are loaded before scale is set, and closeMapSize and
    /// closeMapAnchorPosition are replaced by the rect's actual layout, overriding their inspector
    /// values.
    /// </summary>
    void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
        single = this;
        if (type == mapType.closemap)
            drager.enabled = false;

        if (closeButton != null)
        {
            closeButton.onClick.AddListener(OnClose);
            closeButton.gameObject.SetActive(false);
        }

        oldPos = GetRectTransform.anchoredPosition;
        oldSize = GetRectTransform.sizeDelta;

        if (saveZoomScale)
        {
            openMapScale = PlayerPrefs.GetFloat(ZoomScalePrefsKey(true), openMapScale);
            closeMapScale = PlayerPrefs.GetFloat(ZoomScalePrefsKey(false), closeMapScale);
        }
        scale = closeMapScale;

        closeMapSize = GetRectTransform.sizeDelta;
        closeMapAnchorPosition = GetRectTransform.anchoredPosition;


        // Adds a fully transparent Image so the map area has a graphic; with Unity's default
        // raycastTarget it can receive pointer and drag events.
        if (map.GetComponent<Image>() == null)
        {
            Image mapRootImage = map.gameObject.AddComponent<Image>();
            mapRootImage.color = new Color(1, 1, 1, 0);
        }

        // Preset groups are keyed by GameObject name; null entries and repeated names are logged
        // and skipped, keeping the first.
        for (int i = 0; i < presetGroupParents.Count; i++)
        {
            if (presetGroupParents[i] == null)
            {
                Debug.LogError("Null Preset Group Item");
                continue;
            }
            if (groupParents.ContainsKey(presetGroupParents[i].gameObject.name))
            {
                Debug.LogError("already exists the target group name");
                continue;
            }
            groupParents.Add(presetGroupParents[i].gameObject.name, presetGroupParents[i]);
        }

    }

    public List<RectTransform> presetGroupParents = new List<RectTransform>();


    /// <summary>
    /// When isInitMapScale is set, the content is first laid out for the open zoom, and the open
    /// controls are shown while the close controls are hidden.
    /// </summary>
    void Start()
    {
        FreshRange();
        if (isInitMapScale)
        {
            FreshMapPanelSize(openMapScale);
            ToggleMapState(false);
        }

    }
    [ContextMenu("FreshRange")]
    public void FreshRange()
    {
        if (useRange)
        {
            range = rangePoint.position.y - transform.position.y;
        }
    }

    void Update()
    {
        FreashPoints();
    }


    #region 地图开关按钮调用
    /// <summary>
    /// Only a closed-type map that is not already open responds.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isOpen && type == mapType.closemap)
            OpenBigMap();
    }
    public void OnClose()
    {
        CloseBigMap();
    }
    /// <summary>
    /// 打开大地图
    /// </summary>
    [ContextMenu("Open")]
    public void OpenBigMap()
    {
        if (inTweening) return;
        inTweening = true;
        center.DOKill();
        GetRectTransform.DOKill();
        this.DOKill();
        DOTween.To(() =>scale, (x) => scale = x, openMapScale, tweenDuration).SetUpdate(true);

        oldAngleFollowPlayer = isAngleFollowPlayer;

        isOpen = true;
        isAngleFollowPlayer = false;

        // Resets panning and rotation so the big map opens on its middle.
        map.anchoredPosition = Vector2.zero;
        center.anchoredPosition = Vector2.zero;
        center.DORotate(Vector3.zero, tweenDuration).SetUpdate(true);
        drager.enabled = true;
        
        GetRectTransform.DOSizeDelta(openMapSize, tweenDuration).SetUpdate(true);
        GetRectTransform.DOAnchorPos(openMapAnchorPosition, tweenDuration).OnComplete(OpenOver).SetUpdate(true);
        if (setTimeScale)
        {
            TimeManager.FreezeTime(gameObject);
        }
        ToggleCloseFlag(isOpen);
        ToggleOpenFlag(!isOpen);
    }
    /// <summary>
    /// Turning followPlayer off here keeps FreashPoints from snapping the map back to the player
    /// while the user drags the big map.
    /// </summary>
    protected void OpenOver()
    {
        inTweening = false;
        followPlayer = false;

        if (closeButton != null)
            closeButton.gameObject.SetActive(true);
        if (setTimeScale)
        {
            TimeManager.FreezeTime(gameObject);
        }
    }

    /// <summary>
    /// 关闭大地图
    /// </summary>
    [ContextMenu("Close")]
    public virtual void CloseBigMap()
    {
        if (inTweening) return;
        inTweening = true;
        center.DOKill();
        GetRectTransform.DOKill();
        this.DOKill();
        DOTween.To(() => scale, (x) => scale = x, closeMapScale, tweenDuration).SetUpdate(true);
        isAngleFollowPlayer = oldAngleFollowPlayer;

        drager.enabled = false;
        isOpen = false;
        GetRectTransform.DOSizeDelta(closeMapSize, tweenDuration).SetUpdate(true);
        GetRectTransform.DOAnchorPos(closeMapAnchorPosition, tweenDuration).OnComplete(CloseBigMapOver).SetUpdate(true);
        
        
        map.anchoredPosition = Vector2.zero;
        center.anchoredPosition = Vector2.zero;

        if (isAngleFollowPlayer)
        {
            // Each Player point found starts a rotation tween that cancels its marker's rotation.
            for (int i = 0; i < points.Count; i++)
            {
                if (points[i].type == MiniMapPoint.MiniPointType.Player)
                    center.DORotate(-points[i].inMiniMapUI.transform.localEulerAngles, tweenDuration).SetUpdate(true);
            }
        }
        else
        {
            center.DORotate(Vector3.zero, tweenDuration).SetUpdate(true);
        }



        followPlayer = true;

        if (closeButton != null)
            closeButton.gameObject.SetActive(false);
        if (setTimeScale)
        {
            TimeManager.UnFreezeTime(gameObject);
        }
        ToggleCloseFlag(isOpen);
    }
    /// <summary>
    /// Completion of the closing anchor tween; it unblocks transitions and shows the open controls.
    /// </summary>
    public void CloseBigMapOver()
    {
        inTweening = false;
        ToggleOpenFlag(!isOpen);
    }
    /// <summary>
    /// True shows the close button and flags and hides the open ones; false does the reverse.
    /// </summary>
    public void ToggleMapState(bool openStateFalg)
    {
        ToggleCloseFlag(openStateFalg);
        ToggleOpenFlag(!openStateFalg);
    }
    protected void ToggleOpenFlag(bool active)
    {
        if (openButton != null)
        {
            ToggleButton(openButton.gameObject, active);
        }
        for (int i = 0; i < openFlags.Length; i++)
        {
            ToggleButton(openFlags[i], active);
        }
    }
    protected void ToggleCloseFlag(bool active)
    {
        if (closeButton != null)
        {
            ToggleButton(closeButton.gameObject, active);
        }
        for (int i = 0; i < closeFlags.Length; i++)
        {
            ToggleButton(closeFlags[i], active);
        }
    }

    public void ToggleButton(GameObject target, bool active)
    {
        if (target != null && target.activeSelf != active)
        {
            target.SetActive(active);
        }
    }

    #endregion

    #region 缩放相关

    [Serializable]
    public class ScaleZoomConfiguration
    {
        public Vector2 scaleZoomRange = new Vector2(0.2f, 2f);
        public float stepValue = 0.2f;
        public List<Button> zoomInButtons = new List<Button>();
        public List<Button> zoomOutButtons = new List<Button>();
        /// <summary>
        /// Uses a 0.01 tolerance; with range (0.2, 2), a scale of 1.995 counts as maximum, so
        /// zoom-in buttons become non-interactive.
        /// </summary>
        public void FreshButtonState(float scale)
        {
            bool atMaxScale = scale >= scaleZoomRange.y - 0.01f;
            for (int i = 0; i < zoomInButtons.Count; i++)
            {
                zoomInButtons[i].interactable = !atMaxScale;
            }
            bool atMinScale = scale <= scaleZoomRange.x + 0.01f;
            for (int i = 0; i < zoomOutButtons.Count; i++)
            {
                zoomOutButtons[i].interactable = !atMinScale;
            }
        }
    }
    /// <summary>
    /// 是否缓存上一次的大小
    /// </summary>
    public bool saveZoomScale = true;
    /// <summary>
    /// Current zoom factor: multiplies marker positions and the map image scale, and is tweened
    /// between the open and closed values.
    /// </summary>
    public float scale = 1;
    /// <summary>
    /// 小地图放大倍数
    /// </summary>
    public float closeMapScale = .5f;
    /// <summary>
    /// 小地图的大小和锚点位置
    /// </summary>
    public Vector2 closeMapSize = new Vector2(160, 160);
    public Vector2 closeMapAnchorPosition = new Vector2(90, -90);

    /// <summary>
    /// 打开大地图放大倍数
    /// </summary>
    public float openMapScale = 1;
    /// <summary>
    /// 打开大地图的锚点位置
    /// </summary>
    public Vector2 openMapSize = new Vector2(600, 350);
    public Vector2 openMapAnchorPosition = new Vector2(400, -240);

    /// <summary>
    /// Seconds of unscaled time for every open and close tween.
    /// </summary>
    public float tweenDuration = .5f;
    /// <summary>
    /// 缩放控制
    /// </summary>
    /// <param name="zoomStep"></param>
    public void ZoomBigMap(int zoomStep)
    {
        if (!isOpen || zoomStep == 0) return;
        ZoomScale(zoomStep);
    }
    /// <summary>
    /// Ignored unless the map is closed.
    /// </summary>
    public void ZoomCloseMap(int zoomStep)
    {
        if (isOpen || zoomStep == 0) return;
        ZoomScale(zoomStep);
    }
    /// <summary>
    /// 区域控制
    /// </summary>
    /// <param name="zoomStep"></param>
    public void ZoomScale(int zoomStep)
    {
        if (zoomStep == 0)
            return;

        ScaleZoomConfiguration currentConfiguration = isOpen ? openMapScaleZoomConfiguration : closeMapScaleZoomConfiguration;

        float oldScale = scale;
        scale += zoomStep * currentConfiguration.stepValue;
        scale = Mathf.Clamp(scale, currentConfiguration.scaleZoomRange.x, currentConfiguration.scaleZoomRange.y);

        if (!followPlayer)
            map.anchoredPosition3D = map.anchoredPosition3D / oldScale * scale;

        if (saveZoomScale)
        {
            if (isOpen)
                openMapScale = scale;
            else
                closeMapScale = scale;
            PlayerPrefs.SetFloat(ZoomScalePrefsKey(isOpen), isOpen ? openMapScale : closeMapScale);
        }
        currentConfiguration.FreshButtonState(scale);
    }

    /// <summary>
    /// The key is transform.GetPath(true) plus an open or closed suffix, so maps at different paths
    /// and the two states keep separate saved values.
    /// </summary>
    private string ZoomScalePrefsKey(bool bigMap)
    {
        return transform.GetPath(true) + (bigMap ? "-> Open Map Scle" : "-> Close Map Scale");
    }
    #endregion
    #region 坐标转换
    /// <summary>
    /// 真实世界坐标点--转换成当前地图上的坐标
    /// </summary>
    /// <param name="position">真实世界坐标点</param>
    /// <returns>地图左边</returns>
    public Vector3 WorldToMapPosition(Vector3 position)
    {
        return WorldToMapPosition(position, scale);
    }
    public Vector3 WorldToMapPosition(Vector3 position, float scale)
    {
        Vector2 mapPosition = Vector2.zero;
        return WorldToMapPosition(ref mapPosition, position, scale);
    }

    /// <summary>
    /// Writes into the caller's vector and returns it.
    /// </summary>
    public Vector2 WorldToMapPosition(ref Vector2 mapPosition, Vector3 position)
    {
        return WorldToMapPosition(ref mapPosition, position, scale);
    }
    public Vector2 WorldToMapPosition(ref Vector2 mapPosition, Vector3 position, float scale)
    {
        //保持地图与真实世界相对静止对应的坐标点是对的 而两者之间的比例则是不对的，这个比例取决于真实世界
        //就的定义尺寸和地图图片的世界坐标比对计算的出的比例系数然后乘以地图缩放系数
        mapPosition.x = position.x + centeroffset.x;
        mapPosition.y = position.z + centeroffset.y;
        mapPosition = mapPosition * scale;
        return mapPosition;
    }
    /// <summary>
    /// 世界坐标欧拉角转换到Z轴指针指向
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    public Vector3 WorldForwardToMapEulerAngle(Transform target)
    {
        return -Vector3.forward * target.eulerAngles.y;
    }
    /// <summary>
    /// 世界坐标朝向转化到Z轴朝上
    /// </summary>
    /// <param name="target"></param>
    /// <param name="worldforward"></param>
    public void WorldForwardToMapUp(Transform target, Vector3 worldforward)
    {
        worldforward = Quaternion.LookRotation(worldforward).eulerAngles;
        target.localEulerAngles = Vector3.forward * -worldforward.y;
    }
    #endregion
    /// <summary>
    /// 大小地图改变
    /// 去除超出边界的点位
    /// 以及刷新点位的缩放位置以及旋转方向等
    /// </summary>
    protected virtual void FreashPoints()
    {
        if (!isOpen)
        {
            FreshRange();
        }
        mapImageRoot.localScale = Vector3.one * scale;
        // Relayouts only when the scale or the drag state changed since the last call.
        FreshMapPanelSize();

        for (int i = 0; i < points.Count; i++)
        {
            #region 调整位置
            // Same mapping as WorldToMapPosition, written inline with the shared scratch vector.
            positionSave.x = points[i].transform.position.x;
            positionSave.y = points[i].transform.position.z;
            points[i].inMiniMapUI.rectTransform.anchoredPosition = (centeroffset + positionSave) * scale;
            #endregion
            #region 调整朝向
            points[i].inMiniMapUI.transform.localEulerAngles = new Vector3(0, 0, -points[i].transform.eulerAngles.y);
            #endregion
            #region 判断是否超出边界
            // alwaysShow markers are never hidden; instead they are pinned to the limits box, or
            // on a closed map with useRange to a circle of radius range.
            if (points[i].alwaysShow)
            {
                vec3Save = points[i].inMiniMapUI.transform.position;
                if (!useRange||isOpen)
                {
                    if (vec3Save.y > limits[0].position.y) vec3Save.y = limits[0].position.y;
                    if (vec3Save.y < limits[1].position.y) vec3Save.y = limits[1].position.y;
                    if (vec3Save.x < limits[2].position.x) vec3Save.x = limits[2].position.x;
                    if (vec3Save.x > limits[3].position.x) vec3Save.x = limits[3].position.x;
                }
                else 
                {
                    if (Vector3.Distance(vec3Save, center.position) > range)
                    {
                        // Example: centre (0,0), marker (30,40) at distance 50, range 25, gives
                        // (15,20) on the circle.
                        vec3Save = center.position + (vec3Save - center.position).normalized * range;
                    }
                }

                points[i].inMiniMapUI.transform.position = vec3Save;
            }
            else if (disactiveOutRangePoints && !isOpen)
            {
                vec3Save = points[i].inMiniMapUI.transform.position;
                bool isHide = Vector3.Distance(vec3Save, center.position) > range * 2;
                ToggleMiniMapPointMapViewItem(points[i], !isHide);

            }
            else
            {
                ToggleMiniMapPointMapViewItem(points[i], true);
            }
            #endregion
            #region 位置跟随
            //1--应该先将小地图的偏移量统一吧比如缩放平移等于玩家的偏移量求比例就可以得到地图的角度的位置偏移量

            //2--后进行玩家的偏移计算 

            //可能会需要其他的偏移比如地图长宽的一半，甚至地图锚点的偏移量
            if (followPlayer && points[i].type == MiniMapPoint.MiniPointType.Player)
            {
                map.anchoredPosition = -points[i].inMiniMapUI.rectTransform.anchoredPosition;
            }
            #endregion
            #region 旋转
            // On the closed map with angle following, center is turned so the player's heading
            // points up.
            if (isAngleFollowPlayer && !isOpen && points[i].type == MiniMapPoint.MiniPointType.Player)
            {
                center.localEulerAngles = -points[i].inMiniMapUI.transform.localEulerAngles;
            }
            #endregion
        }
    }
    float lastSizeScale = -1;
    bool lastDragerState = false;
    public void FreshMapPanelSize()
    {
        FreshMapPanelSize(scale);
    }
    public void FreshMapPanelSize(float targetScale)
    {
        // Cached on both scale and drag state, so the map only relayouts when one of them changes.
        // Setting lastSizeScale to -1 forces the first call.
        if (lastSizeScale == targetScale && lastDragerState == drager.enabled) return;
        // While dragging is enabled, the dragger's own size is added to each axis. Example: image
        // 1000x800 at scale 0.5 with a 600x350 dragger gives 1100x750; with dragging off it gives
        // 500x400.
        Vector2 draggerRectSize = drager.enabled ? dragerRectTransform.rect.size : Vector2.zero;

        map.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, mapImageRoot.rect.size.x * targetScale + draggerRectSize.x);
        map.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mapImageRoot.rect.size.y * targetScale + draggerRectSize.y);

        lastSizeScale = targetScale;
        lastDragerState = drager.enabled;
    }
    /// <summary>
    /// 去除一个点
    /// </summary>
    /// <param name="miniPoint"></param>
    public virtual void RemovePoint(MiniMapPoint miniPoint)
    {
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i] == miniPoint)
            {
                Destroy(points[i].inMiniMapUI.gameObject);
                points.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 添加一个区域
    /// </summary>
    /// <param name="miniMapKuai"></param>
    public void AddMapKuai(MiniMapKuai miniMapKuai)
    {
        GameObject newMapKuai = new GameObject();
        newMapKuai.name = miniMapKuai.gameObject.name;
        miniMapKuai.inMiniMapUI = newMapKuai.AddComponent<Image>();
        miniMapKuai.inMiniMapUI.sprite = miniMapKuai.mapSprite;

        newMapKuai.transform.SetParent(map);
        miniMapKuai.inMiniMapUI.rectTransform.sizeDelta = new Vector2(miniMapKuai.size, miniMapKuai.size);
        newMapKuai.transform.localScale = Vector3.one;
        newMapKuai.transform.localPosition = new Vector3(miniMapKuai.transform.position.x, miniMapKuai.transform.position.z, 0);
        newMapKuai.transform.localEulerAngles = new Vector3(0, 0, -miniMapKuai.transform.eulerAngles.y);
        newMapKuai.transform.SetAsFirstSibling();
        miniMapKuai.inMiniMapUI.color = miniMapKuai.uiColor;
    }
    /// <summary>
    /// 添加一个点
    /// </summary>
    /// <param name="miniPoint"></param>
    public virtual void AddPoint(MiniMapPoint miniPoint)
    {
        //检测是否包含该点
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i] == miniPoint) return;
        }

        GameObject newMapPoint = new GameObject();
        newMapPoint.name = miniPoint.gameObject.name;
        miniPoint.inMiniMapUI = newMapPoint.AddComponent<Image>();
        miniPoint.inMiniMapUI.sprite = miniPoint.pointSptite;

        newMapPoint.transform.SetParent(map);
        miniPoint.inMiniMapUI.rectTransform.sizeDelta = new Vector2(miniPoint.width, miniPoint.height);
        newMapPoint.transform.localScale = Vector3.one;
        miniPoint.inMiniMapUI.color = miniPoint.uiColor;

        points.Add(miniPoint);
    }

    /// <summary>
    /// Maps a group name to its parent; presets fill it in Awake, and GetGroupItemParent adds the
    /// rest on first request.
    /// </summary>
    Dictionary<string, RectTransform> _groupParents;
    Dictionary<string, RectTransform> groupParents
    {
        get
        {
            if (_groupParents == null)
                _groupParents = new Dictionary<string, RectTransform>();
            return _groupParents;
        }
    }

    public RectTransform NavigationItemParent()
    {
        return GetGroupItemParent("NavigationItemGroup");
    }

    public RectTransform MissionItemParent()
    {
        return GetGroupItemParent("MissionItemGroup");
    }

    /// <summary>
    /// Looks in the cache first, then for a direct child of mapImageRoot's parent with that name,
    /// else creates a full-stretch RectTransform there. The group is placed after mapImageRoot by
    /// the dictionary count; with mapImageRoot at index 0, the first added group goes to index 1.
    /// </summary>
    public RectTransform GetGroupItemParent(string groupName)
    {
        if (!groupParents.ContainsKey(groupName))
        {
            RectTransform newGroup = mapImageRoot.parent.FindChild(groupName) as RectTransform;
            if (newGroup == null)
            {
                 newGroup = new GameObject(groupName).AddComponent<RectTransform>();
                newGroup.parent = mapImageRoot.parent;
                newGroup.pivot =Vector3.one * .5f;
                newGroup.anchorMin = Vector2.zero;
                newGroup.anchorMax = Vector2.one;
                newGroup.offsetMin = Vector2.zero;
                newGroup.offsetMax = Vector2.zero;
                newGroup.localPosition = Vector3.zero;
                newGroup.localRotation = Quaternion.identity;
                newGroup.localScale = Vector3.one;
            }
            groupParents.Add(groupName, newGroup);
            newGroup.SetSiblingIndex(mapImageRoot.GetSiblingIndex() + groupParents.Count);

        }
        return groupParents[groupName];
    }

    /// <summary>
    /// Read in Start to decide the initial layout and the initial state of the controls.
    /// </summary>
    public bool isInitMapScale = true;
    /// <summary>
    /// World-space radius for clamping closed-map markers, doubled for hiding them; FreshRange
    /// overwrites it when useRange is set.
    /// </summary>
    public float range = 1;
}
