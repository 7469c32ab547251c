using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// A cell of the garage's paint or wheel list: the item (a paint's colour on icon) and a lock badge
/// while it is locked. OnClick puts the item on the car: Garage answers "ChangeColor" or
/// "ChangeWheel" with this cell as sender; a locked item also opens its unlock info, an unlocked one
/// closes it.
/// </summary>
public class CarItemsView : EnhancedScrollerCellView
{
    public enum ItemType
    {
        paint,
        wheel
    }

    public ItemType type;
    public GDEItemData _data;
    public Image icon;
    public GameObject lockFlag;

    public void SetData(GDEItemData data, ItemType itemType)
    {
        _data = data;
        type = itemType;
        RefreshCellView();
    }

    public override void RefreshCellView()
    {
        if (type == ItemType.paint)
            icon.color = _data.paintcolor;
        lockFlag.SetActive(!_data.isunlock);
    }

    public void OnClick()
    {
        NotificationCenter.DefaultCenter.PostNotification(this, type == ItemType.paint ? "ChangeColor" : "ChangeWheel");
        if (_data.isunlock)
            WatchAdToUnlockItem.CloseInfo();
        else
            WatchAdToUnlockItem.ShowInfo(_data, type);
    }
}
