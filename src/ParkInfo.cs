/*
 * Shows parking progress as the fill amount of a UI Image, from 0 for empty to 1 for full.
 */
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;

public class ParkInfo : MonoBehaviour {
    public Image bar;

	// Use this for initialization
	void Start () {
	
	}
    public void SetBar(float t)
    {
        bar.fillAmount = t;
    }
}
