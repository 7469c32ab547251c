/*
 * Opens one exit dialog from a prefab when Escape is pressed, optionally showing an interstitial
 * ad first, except in scenes whose name contains Loading.
 */
using UnityEngine;

public class CheckExitGame : MonoBehaviour {
	public GameObject exitGamePrefab;
	GameObject exitGameInstance;
	public bool showAdaBeforeDialog = true;

	void Start () {
	
	}
	
	void Update () {
		if(exitGamePrefab == null){
			Debug.LogError(gameObject.name + " --> Null ExitGame Prefab", gameObject);
		}
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Application.loadedLevelName.Contains("Loading")){
				return;
			}
			// A new dialog is spawned only while no instance exists and the more-games promotion
			// is not showing.
			if(exitGameInstance == null && !PromotSystem.PromotSystemManagers.Instance().InShowingPromotMoregames){
				if(showAdaBeforeDialog){
					SDKManager.Instance().ShowInterstitialAds(SDKManager.InterstitialAdsType.InterstitialAd, false);
				}
				exitGameInstance = Instantiate(exitGamePrefab);
				exitGameInstance.name = "ExitGame";
			}
		}
	}
}
