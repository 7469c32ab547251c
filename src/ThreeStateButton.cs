using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A garage tab button with three looks: normal, pressed (the Button's own transition) and chosen
/// (the tab shown now), set by SetChoosed.
/// </summary>
public class ThreeStateButton : MonoBehaviour
{
    [HideInInspector]
    public Button _button;
    public Sprite normalSprite;
    public Sprite choosedSprite;

    void Awake()
    {
        _button = GetComponent<Button>();
    }

    public void SetChoosed(bool choosed)
    {
        GetComponent<Image>().sprite = choosed ? choosedSprite : normalSprite;
    }
}
