/*
 * Marks a world object for display as a map marker; MiniMap reads its type, sprite, size and
 * colour to build and update the Image. On Start, non-player points take their sprite from
 * missionBaseNode.missionIcon, and points with isStartShow set and isforceShow clear register with
 * MapControlCenter.single; OnDestroy unregisters. ShowPoint and HidePoint register or unregister
 * on demand, with isforceShow recording the hidden state so that Start skips registration.
 */
using UnityEngine;
using UnityEngine.UI;


public class MiniMapPoint : MonoBehaviour
{
    public enum MiniPointType
    {
        Player,
        Other,
        target,
        rewardPoint
    }
    public Sprite pointSptite;
    public Image inMiniMapUI;
    /// <summary>
    /// Player points drive map following and rotation in MiniMap.
    /// </summary>
    public MiniPointType type = MiniPointType.Other;
    public Color uiColor = Color.white;

    //是否一直显示
    public bool alwaysShow = true;

    public float width = 32;
    public float height = 32;
    public bool isStartShow = true;

    [SerializeField]
    private MissionBaseNode _missionBaseNode;
    /// <summary>
    /// Falls back to a MissionBaseNode on the same GameObject when none is assigned.
    /// </summary>
    public MissionBaseNode missionBaseNode
    {
        get
        {
            if (_missionBaseNode == null)
            {
                _missionBaseNode = GetComponent<MissionBaseNode>();
            }
            return _missionBaseNode;
        }
        set
        {
            _missionBaseNode = value;
        }
    }
    public MissionGrade missionGrade = MissionGrade.low;
    public bool isforceShow;
    void Start()
    {
        if (type != MiniPointType.Player) pointSptite = missionBaseNode.missionIcon;
        if (isStartShow && !isforceShow)
        {
            if (MapControlCenter.single != null)
                MapControlCenter.single.addPoint(this);
        }

    }


    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        if (MapControlCenter.single != null)
            MapControlCenter.single.removePoint(this);
    }

    public void ShowPoint()
    {
        isforceShow = false;
        MapControlCenter.single.addPoint(this);
    }
    public void HidePoint()
    {
        isforceShow = true;
        MapControlCenter.single.removePoint(this);
    }
}
