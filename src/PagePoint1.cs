/*
 * Draws one indicator dot for each page of a PageSelect. Creat builds the dots 0.1 s after Start,
 * and FreashPosition lays them out in a line. Every frame, FreashPoint gives the selector's
 * current page a distinct sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PagePoint1 : MonoBehaviour {
    public Sprite choosePoint;
    public Sprite noChoosePoint;

    public float xDistance = 10;
    public float yDistance;

    public Vector2 positionOffset;

    public List<Image> points = new List<Image>();
    public PageSelect selector;

    public bool freashPositionInRuntime;

    public List<Sprite> bigSps = new List<Sprite>();
    public List<Sprite> smallSps = new List<Sprite>();

    public bool isCustomSprite = false;

    void Start()
    {
        points.Clear();
        // Until Creat runs, points is empty and FreashPoint does nothing.
        Invoke("Creat", 0.1f);
    }

    public void Creat()
    {
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i] != null)
            {
                Destroy(points[i].gameObject);
            }
        }
        points.Clear();
        for (int i = 0; i < selector.maxPage; i++)
        {
            GameObject point = new GameObject();
            // Each dot starts at zero size until SetNativeSize sizes it from its sprite.
            point.AddComponent<Image>().rectTransform.sizeDelta = Vector2.zero;
            point.name = "point" + i;
            point.transform.SetParent(transform);
            point.transform.localScale = Vector3.one;
            points.Add(point.GetComponent<Image>());
        }
        FreashPosition();
    }

    void FreashPosition()
    {
        for (int i = 0; i < points.Count; i++)
        {
            // Dot i sits i steps of (xDistance, yDistance) from positionOffset. With xDistance 10,
            // yDistance 0 and offset (-20, 0), dot 2 lands at (0, 0).
            points[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(i * xDistance, i * yDistance) + positionOffset;
        }
    }
    void FreashPoint()
    {
        if (points.Count != 0)
        {
            if (!isCustomSprite)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    points[i].sprite = noChoosePoint;
                    points[i].SetNativeSize();
                }
                // Every dot is reset first, so only the current page keeps the chosen sprite. That
                // dot is resized again below because its sprite changed.
                points[selector.nowPage].sprite = choosePoint;
            }
            else
            {
                for (int i = 0; i < points.Count; i++)
                {
                    // In custom mode, smallSps and bigSps are indexed by page, so each list needs
                    // an entry for every page.
                    points[i].sprite = smallSps[i];
                    points[i].SetNativeSize();
                }
                points[selector.nowPage].sprite = bigSps[selector.nowPage];
            }
            points[selector.nowPage].SetNativeSize();
        }
    }
    void Update()
    {
        if (freashPositionInRuntime)
        {
            FreashPosition();
        }
        FreashPoint();
    }
}
