using System.Collections.Generic;
using UnityEngine;

/// <summary>Makes the icons of the level list, pageSize icons to a page; levels count from 1.</summary>
public class LevelListMaker : MonoBehaviour
{
    public GameObject iconPrefab;
    public Transform content;
    public int pageSize = 8;

    public int GetLevelPage(int level)
    {
        return (level - 1) / pageSize;
    }

    public List<GameObject> MakeList(int count)
    {
        List<GameObject> icons = new List<GameObject>();
        for (int i = 0; i < count; i++)
            icons.Add(Instantiate(iconPrefab, content));
        return icons;
    }
}
