using System.Collections.Generic;
using UnityEngine;

/// <summary>Sorts objects into the ones to show and the ones to hide by a mode's state.</summary>
public static class ModeUnlockStateItems
{
    /// <summary>Adds the items to showItems when flag is set, otherwise to hideItems.</summary>
    public static void AddItem(ref List<GameObject> showItems, ref List<GameObject> hideItems, bool flag, params GameObject[] items)
    {
        (flag ? showItems : hideItems).AddRange(items);
    }

    /// <summary>Removes every targetCullItems entry from allItems.</summary>
    public static void CullItems(ref List<GameObject> allItems, List<GameObject> targetCullItems)
    {
        allItems.RemoveAll(targetCullItems.Contains);
    }
}
