using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar of the garage (level, speed, handling). bar shows the value now and fullBar the value
/// the car reaches at full level, both against fullValue, the length of the whole bar; valueText
/// shows the value now. The statics set every bar of a list: one stat shown in several places.
/// </summary>
public class PropertyDisplayer : MonoBehaviour
{
    public Image bar;
    public Image fullBar;
    public Text valueText;
    public int fullValue;

    public void Fill(float now)
    {
        bar.fillAmount = now / fullValue;
        valueText.text = Mathf.RoundToInt(now).ToString();
    }

    public static void SetFullValue(List<PropertyDisplayer> displayers, int fullValue)
    {
        foreach (PropertyDisplayer displayer in displayers)
            displayer.fullValue = fullValue;
    }

    /// <summary>A bar without a full-level part, e.g. the level itself.</summary>
    public static void Fill(List<PropertyDisplayer> displayers, int now)
    {
        foreach (PropertyDisplayer displayer in displayers)
            displayer.Fill(now);
    }

    public static void Fill(List<PropertyDisplayer> displayers, float now, float full)
    {
        foreach (PropertyDisplayer displayer in displayers)
        {
            displayer.Fill(now);
            displayer.fullBar.fillAmount = full / displayer.fullValue;
        }
    }
}
