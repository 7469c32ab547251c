/*
 * Holds references to the truck dashboard UI: the speed and engine needles, the light icons and
 * the speed text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TruckUi : MonoBehaviour
{

    //速度指针
    public RectTransform speedArrow;

    //发动机指针
    public RectTransform engineArrow;

    //status
    public Image leftLightUI;
    public Image RightLightUI;
    public Image NearLightUI;
    

    //速度文字
    public Text speedText;

}
