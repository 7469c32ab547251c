/*
 * Converts nowColor to comma-separated 0–255 channel values, with alpha fixed at 255. Each channel
 * is truncated, so 0.5 gives 127.
 */
using UnityEngine;

public class GetColorData : MonoBehaviour {
    public Color nowColor;
    public string colordata;
    
    [ContextMenu("获取颜色")]
    public void GetColor()
    {
        Color col = nowColor;
        colordata = string.Empty;
        colordata += ((int)(col.r * 255)) + ",";
        colordata += ((int)(col.g * 255)) + ",";
        colordata += ((int)(col.b * 255)) + ",";
        colordata += "255";
    }
}
