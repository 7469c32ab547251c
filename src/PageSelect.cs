using UnityEngine;

/// <summary>A pager: maxPage pages, nowPage the one shown (from 0).</summary>
public class PageSelect : MonoBehaviour
{
    public int maxPage;
    public int nowPage;
}
