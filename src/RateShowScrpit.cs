/*
 * When the pointer is released, plays a menu click sound and then shows the game rating page.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;


    public class RateShowScrpit : MonoBehaviour, IPointerUpHandler
    {
       public void OnPointerUp(PointerEventData eventData)
        {
            MasterAudio.PlaySound("Menu_Click01");
            RatemeButton.ShowGameRatePage();
        }
    }
