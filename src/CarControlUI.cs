/*
 * Shows one control scheme at a time. ChangeCtrl hides every entry and then shows the one at id,
 * and three context-menu items call it with 0, 1 and 2.
 */
using UnityEngine;

/// <summary>
/// 切换车辆控制方式Ui;
/// </summary>
public class CarControlUI : MonoBehaviour {

    public GameObject[] contrls;


    // Use this for initialization
    void Start () {
	
	}
	
    public void ChangeCtrl(int id)
    {

        for (int i = 0; i < contrls.Length; i++)
        {
            contrls[i].SetActive(false);
        }
        // id must be inside the array bounds; an out-of-range id throws after everything has
        // already been hidden.
        contrls[id].SetActive(true);
    }

    [ContextMenu("ChangeTo1")]
    public void ChangeTo1()
    {
        ChangeCtrl(0);
    }
    [ContextMenu("ChangeTo2")]
    public void ChangeTo2()
    {
        ChangeCtrl(1);
    }
    [ContextMenu("ChangeTo3")]
    public void ChangeTo3()
    {
        ChangeCtrl(2);
    }
}
