/*
 * Loads the scene named CityScene additively at most once per run. A static flag is set either by
 * CityCheck or by this component's Start, and Start also marks the listed objects to survive later
 * scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 基于主场景的一个子场景;
/// </summary>
public class CityScene : MonoBehaviour  {

    public List<GameObject> citySceneObjectList = new List<GameObject>();

    static bool hasLoad=false;
	// Use this for initialization
	void Start () {

        hasLoad = true;

        for(int i = 0; i < citySceneObjectList.Count; i++)
        {
            if (citySceneObjectList[i]!=null)
            DontDestroyOnLoad(citySceneObjectList[i]);
        }
	}

    //检查该场景是否加载成功;
    public static void CityCheck()
    {
        // The static flag is shared by every instance and persists across scene loads, so later
        // calls return at once.
        if (hasLoad)
            return;

        hasLoad = true;
        Application.LoadLevelAdditive("CityScene");
    }
	
}
