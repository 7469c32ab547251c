/*
 * Keeps one wheel model under this transform that matches wheelData. The prefab loads from
 * Resources at "Wheel/" plus wheelHeadName plus the data's resouce and replaces the previous
 * wheel. It is named with that key, so UpdateWheel can skip reloading when the key has not
 * changed.
 */
using UnityEngine;

public class PartyBusWheelChanger : MonoBehaviour
{
    /// <summary>
    /// 车辆拥有的车轮数据
    /// </summary>
    public GameDataEditor.GDEItemData wheelData;
    /// <summary>
    /// 已经替换的后的车轮GameObject
    /// </summary>
    public GameObject currentWheel;
    public GameObject wheelPrefab;
    public string wheelHeadName = "wheel_front_";

    public string ResourceName
    {
        get
        {
            // For example, "wheel_front_" and "motor wheel01" give "wheel_front_motor wheel01".
            return wheelHeadName + wheelData.resouce;
        }
    }

    public void UpdateWheel(GameDataEditor.GDEItemData data)
    {
        this.wheelData = data;
        if (currentWheel != null && currentWheel.name == ResourceName)
        {
            return;
        }
        UpdateWheelItem();
    }

    [ContextMenu("UpdateWheelItem")]
    public void UpdateWheelItem()
    {
        wheelPrefab = Resources.Load<GameObject>("Wheel/" + ResourceName);
        // When the prefab is missing, the old wheel stays and only a log line is written.
        if (wheelPrefab != null)
        {
            DestroyOldWheel();
            currentWheel = GameObject.Instantiate(wheelPrefab, transform.position, transform.rotation);
            currentWheel.transform.parent = transform;
            // Setting the parent keeps the world scale, so the local scale is reset to the
            // prefab's own.
            currentWheel.transform.localScale = wheelPrefab.transform.localScale;
            
            currentWheel.name = ResourceName;
        }
        else
        {
            Debug.Log("Can not fint target wheel :" + ResourceName);
        }
    }

    [ContextMenu("DestroyOldWheelItem")]
    void DestroyOldWheel()
    {
        if (currentWheel == null)
        {
            // With no tracked wheel, every child is removed. The loop counts down so that
            // immediate removals in the editor do not shift the indices still to visit.
            for (int i = (transform.childCount - 1); i >= 0; i--)
            {
                DestroyWheel(transform.GetChild(i).gameObject);
            }
        }
        else
        {
            DestroyWheel(currentWheel);
        }
    }

    void DestroyWheel(GameObject wheel)
    {
        // Play mode uses Destroy; the editor context-menu path needs DestroyImmediate.
        if (Application.isPlaying)
        {
            Destroy(wheel);
        }
        else
        {
            DestroyImmediate(wheel);
        }
    }
}
