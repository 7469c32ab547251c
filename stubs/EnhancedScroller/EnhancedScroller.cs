// Stand-in for the EnhancedScroller plugin (EnhancedUI.EnhancedScroller), with the members the garage calls
// (Garage.cs:33-35, 129-131, 158, 192-227): a scroller keeps the cell views it is given as active and
// refreshes them on request. It scrolls and snaps nothing by itself, so DragEndEvent is raised by no drag.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public virtual void RefreshCellView() { }
    }

    public class EnhancedScroller : MonoBehaviour
    {
        // Raised with the data index the list snapped to when a drag ends.
        public event Action<int> DragEndEvent;

        public List<EnhancedScrollerCellView> activeCellViews { get; } = new List<EnhancedScrollerCellView>();

        public void RefreshActive()
        {
            foreach (EnhancedScrollerCellView cellView in activeCellViews) cellView.RefreshCellView();
        }
    }
}
