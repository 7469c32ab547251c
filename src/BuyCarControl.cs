using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;
using bravonia;

/// <summary>
/// The car strip of the garage, one page a car of Garage.cars, over the show models: a drag that
/// ends on a page raises the scroller's DragEndEvent with the car's index (Garage.BuyCarDragEnd).
/// The scroller sits on a horizontal ScrollRect.
/// </summary>
public class BuyCarControl : MonoBehaviour
{
    public EnhancedScroller scroller;

    /// <summary>Shows the cars' new state (unlocked, level) on the strip's cells.</summary>
    public void freshData()
    {
        scroller.RefreshActive();
    }

    /// <summary>Scrolls the strip to the car's page at once.</summary>
    public void JumpTo(int index)
    {
        int count = Garage.garage.cars.Count;
        scroller.GetComponent<ScrollRect>().horizontalNormalizedPosition = count > 1 ? (float)index / (count - 1) : 0;
    }
}
