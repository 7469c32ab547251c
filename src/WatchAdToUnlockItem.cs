using UnityEngine;
using GameDataEditor;
using DarkTonic.MasterAudio;
using bravonia;

/// <summary>
/// The unlock info of the garage's paints and wheels: a locked item tried on the car shows its price
/// and ways to unlock (unlockPanel). Unlocking it keeps it on the car as the last unlocked choice;
/// closing the info shows the car's last unlocked paint and wheel again on the show models (PartyBus
/// "FreashPartyBusSurface_Temp_Color" / "_Temp_Wheel").
/// </summary>
public class WatchAdToUnlockItem : MonoBehaviour
{
    static WatchAdToUnlockItem instance;
    public UnlockTypePanel unlockPanel;
    GDEItemData item;
    CarItemsView.ItemType type;

    void Awake()
    {
        instance = this;
    }

    public static void ShowInfo(GDEItemData data, CarItemsView.ItemType itemType)
    {
        instance.item = data;
        instance.type = itemType;
        instance.unlockPanel.SetUnlockType(data.unLockItem, instance.UnlockSuccess, true);
        instance.unlockPanel.SetUnlockAnalyticsAction("unlock " + data.Key);
    }

    public static void CloseInfo()
    {
        instance.unlockPanel.SetAvailable(false);
        NotificationCenter.DefaultCenter.PostNotification(instance, "FreashPartyBusSurface_Temp_Color");
        NotificationCenter.DefaultCenter.PostNotification(instance, "FreashPartyBusSurface_Temp_Wheel");
    }

    void UnlockSuccess()
    {
        item.isunlock = true;
        if (type == CarItemsView.ItemType.paint)
            Garage.garage.GetNowCar().temppaint = item;
        else
            Garage.garage.GetNowCar().tempwheel = item;
        CloseInfo();
        MasterAudio.PlaySound("Buy");
        NotificationCenter.DefaultCenter.PostNotification(this, "FreashPage");
    }
}
