using UnityEngine;

/// <summary>The pager of the level list.</summary>
public class SelectType1 : PageSelect
{
    /// <summary>Turns to page index, kept inside the pages there are.</summary>
    public void SetAndClampNowPageIndex(int index)
    {
        nowPage = Mathf.Clamp(index, 0, maxPage - 1);
    }
}
