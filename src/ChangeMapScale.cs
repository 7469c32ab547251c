/*
 * Rescales a minimap from saved defaults. InitMapData records the minimap scale and the image's
 * anchored position and size; ChangeSize multiplies all three by mapscale. InitMapData must run
 * first, or ChangeSize uses whatever values the Inspector holds.
 */
using UnityEngine;

public class ChangeMapScale : MonoBehaviour {

    public RectTransform mapimage;

    public MiniMap minmap;

    public float defaultScale;

    public Vector2 defaultPosition;

    public Vector2 defaultSize;

    public float mapscale = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    [ContextMenu("初始化数据")]
    public void InitMapData()
    {
        defaultScale = minmap.scale;
        defaultPosition = mapimage.anchoredPosition;
        defaultSize = mapimage.sizeDelta;

    }

    [ContextMenu("设置尺寸")]
    public void ChangeSize()
    {
        minmap.scale = defaultScale * mapscale;

        mapimage.sizeDelta = defaultSize * mapscale;

        // The position scales too, so a mapscale of 2 moves (100, 50) to (200, 100).
        mapimage.anchoredPosition = defaultPosition * mapscale;
    }
}
