/*
 * Each frame, it reads isReleaseGps from the GpsSystem of the GpsControlCenter singleton. It
 * passes that state for gpsOnFlags, and its opposite for gpsOffFlags, to
 * UnlockTypePanel.ToggleOjectActive.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 检测Gps导航状态
/// 控制GPS导航显示
/// </summary>
public class GpsStateCheck : MonoBehaviour
{
    public GpsControlCenter gpsControlCenter;
    public List<GameObject> gpsOnFlags = new List<GameObject>();
    public List<GameObject> gpsOffFlags = new List<GameObject>();

    void Start()
    {

    }


    void Update()
    {
        CheckState();
    }

    [ContextMenu("CheckState")]
    public void CheckState()
    {
        // The singleton is looked up lazily, so it can be found even if the center appears after
        // this component. Without a center or a GpsSystem, nothing changes that frame.
        if (gpsControlCenter == null)
        {
            gpsControlCenter = GpsControlCenter.single;
        }

        if (gpsControlCenter == null || gpsControlCenter.gpsSystem == null)
        {
            return;
        }

        ToggleState(gpsControlCenter.gpsSystem.isReleaseGps);
    }

    public void ToggleState(bool gpsOn)
    {

        UnlockTypePanel.ToggleOjectActive(gpsOnFlags, gpsOn);
        UnlockTypePanel.ToggleOjectActive(gpsOffFlags, !gpsOn);
    }
}
