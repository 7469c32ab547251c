using System.Collections.Generic;
using GameDataEditor;
using bravonia;

/// <summary>The wheel list of the garage: the paint list's looping cells over the car's wheels.</summary>
public class WheelItemControl : PaintItemControl
{
    protected override List<GDEItemData> items { get { return Garage.garage.GetNowCar().wheel_list; } }
    protected override CarItemsView.ItemType itemType { get { return CarItemsView.ItemType.wheel; } }
    protected override int nowNumber { get { return Garage.garage.GetNowWheelNumber(); } }
}
