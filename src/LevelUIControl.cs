/*
 * Shows and hides a panel through a UITween. showUI switches the panel's GameObject on, plays the
 * show tween and records the time. hideUI plays the hide tween, switches the object off once the
 * tween has finished, and resets the show time to -1. CheckIsMutipleShow reports whether the panel
 * is active and was shown less than maxShowUIInterval seconds ago.
 */
using UnityEngine;
using eeGames.Widget;
using DG.Tweening;

public class LevelUIControl : MonoBehaviour {

	public bool debugLog;
	public UITween uitween;

	float lastShowUITime = -1f;
	float maxShowUIInterval = 1f;

	void Start () {

	}

	public void hideUI(){

		if(debugLog)
		Debug.LogError (this.gameObject.name + " -> HideUI : " + Time.realtimeSinceStartup, this.gameObject);

		uitween.Hide ();

		// The delay is hideDelayTime + hideTime + 0.1, for example 0.2 + 0.3 + 0.1 = 0.6 s.
		// Tagging the call with this component as its id lets showUI kill it.
		DOVirtual.DelayedCall (uitween.hideDelayTime + uitween.hideTime + 0.1f, delegate {

			uitween.gameObject.SetActive(false);
		}).SetId (this);


		lastShowUITime = -1f;

	}

	public bool CheckIsMutipleShow(){
		bool isMutipleShow = false;

		if(uitween.gameObject.activeSelf){

			// After hideUI the stored time is -1. The difference is then realtimeSinceStartup + 1,
			// which is never below 1, so this stays false until showUI runs again.
			if(Time.realtimeSinceStartup - lastShowUITime < maxShowUIInterval){
				isMutipleShow = true;
			}
		}

		if(debugLog)
		Debug.LogError (this.gameObject.name + " -> CheckIsMutipleShow : " + isMutipleShow + " --> " + Time.realtimeSinceStartup, this.gameObject);

		return isMutipleShow;


	}
	public void showUI(){

		if(debugLog)
			Debug.LogError (this.gameObject.name + " -> showUI : " + Time.realtimeSinceStartup, this.gameObject);

		// A hide still waiting to switch the panel off is cancelled, so the panel stays shown.
		DOTween.Kill (this);
		uitween.gameObject.SetActive(true);

		uitween.Show ();

		lastShowUITime = Time.realtimeSinceStartup;
	}




}
