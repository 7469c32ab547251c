/*
 * Shows the shop's close button everywhere except the "Garage" scene, where it is hidden. Outside
 * the garage it also hides the "CoinAdder" element. Nothing happens if closeButton is unset.
 */
using UnityEngine;
using eeGames.Widget;

public class Shop : MonoBehaviour
{
    public GameObject closeButton;

    // Use this for initialization
    void Start()
    {
        if (closeButton != null)
        {
            if (Application.loadedLevelName != "Garage")
            {
                closeButton.SetActive(true);
                UITween.HideTween("CoinAdder", true);
            }
            else
            {
                closeButton.SetActive(false);
            }
        }
    }
}
