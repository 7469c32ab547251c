/*
 * Starts loading the city in Start when autoLoadCity is set, optionally after delayTime seconds
 * through a DOTween delayed call. The load goes through CityScene.CityCheck, so repeated calls add
 * nothing.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 自动加载城市场景在停车场关卡中;
/// </summary>
public class CitySceneAutoLoad : MonoBehaviour
{
    public bool autoLoadCity = true; //是否需要加载城市场景;
    public float delayTime = 2; //加载延迟;
    void Start()
    {
        if (autoLoadCity)
        {
           
            LoadCityScene();
        }
    }

    //加载场景
    public void LoadCityScene()
    {
        // A delay of zero or less loads immediately, within Start.
        if (delayTime > 0)
        {
            DOVirtual.DelayedCall(delayTime, () => { LoadCitySceneWithoutDelay(); });
        }
        else
        {
            LoadCitySceneWithoutDelay();
        }
    }

    public void LoadCitySceneWithoutDelay()
    {
        CityScene.CityCheck();

    }


}
