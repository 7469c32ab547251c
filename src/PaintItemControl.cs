using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;
using EnhancedUI.EnhancedScroller;
using bravonia;

/// <summary>
/// The paint list of the garage, for the car shown (Garage.GetNowCar). The list loops: its cells are
/// the item JumpTo brought to the middle and sideCount items on each side of it, so the middle cell
/// is the scroller's activeCellViews[sideCount] (3, the cell Garage's DragEnd looks at first).
/// </summary>
public class PaintItemControl : MonoBehaviour
{
    public EnhancedScroller scroller;
    public CarItemsView cellViewPrefab;
    public int sideCount = 3;

    protected virtual List<GDEItemData> items { get { return Garage.garage.GetNowCar().paint_list; } }
    protected virtual CarItemsView.ItemType itemType { get { return CarItemsView.ItemType.paint; } }
    protected virtual int nowNumber { get { return Garage.garage.GetNowPaintNumber(); } }

    /// <summary>
    /// Shows the items' new state on the cells; reload builds the list again for the car shown now,
    /// with the item it wears in the middle.
    /// </summary>
    public void FreshView(bool reload = false)
    {
        if (reload)
            JumpTo(nowNumber);
        else
            scroller.RefreshActive();
    }

    public void JumpTo(int index)
    {
        List<GDEItemData> list = items;
        while (scroller.activeCellViews.Count < sideCount * 2 + 1)
            scroller.activeCellViews.Add(Instantiate(cellViewPrefab, scroller.transform));
        for (int i = 0; i < scroller.activeCellViews.Count; i++)
        {
            int dataIndex = ((index + i - sideCount) % list.Count + list.Count) % list.Count;
            ((CarItemsView)scroller.activeCellViews[i]).SetData(list[dataIndex], itemType);
        }
    }
}
