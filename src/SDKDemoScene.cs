/*
 * A demo scene whose public methods, called from UI controls, load scenes and call the ad, rate,
 * more-games and analytics features of SDKManager and related singletons. The static count links
 * these calls across scene loads: the level field sets it, TestAnalytics increments it, Start logs
 * it, and ShowAd uses it to pick the ad type. Each frame, Update moves a dot toward the last click
 * and shows the current TimeManager.scale.
 */
using UnityEngine;
using UnityEngine.UI;
using PromotSystem;

public class SDKDemoScene : MonoBehaviour {
	/// <summary>
	/// Static, so the value survives scene loads and Start can put it back into the level field.
	/// </summary>
	public static int count = 0;
	public float speed = 30;
	public RectTransform dot;
	public Vector3 targetPosition = Vector3.zero;
	public InputField levelInputField;
	public Text timeScaleText;
	public InputField levelIndexInputField;
	public string coverSceneName = string.Empty;
	public string gameScenName = string.Empty;

	void Start()
	{
		Debug.Log (typeof(SDKDemoScene).ToString() + " -> Start ");
		if (dot != null) {
			targetPosition = dot.transform.position;
		}
		if (Application.loadedLevelName.Contains (gameScenName)) {
			ShowAd ();
		}
		AnalyticsEvent.LogEvent("Change Scene",Application.loadedLevelName," Count:",count);
		if(levelIndexInputField != null){
			levelIndexInputField.text = count.ToString();
		}
	}

	public void LevelIndexChange () {
		if(levelIndexInputField != null){
			// TryParse sets count to 0 when the text is not an integer, so "abc" gives 0.
			int.TryParse(levelIndexInputField.text, out count);
		}
	}

	public void ShowAd()
	{
		// When count is exactly 1 a plain interstitial is shown; any other value shows the full-screen house ad.
		SDKManager.InterstitialAdsType type = count == 1 ? SDKManager.InterstitialAdsType.InterstitialAd : SDKManager.InterstitialAdsType.FullScreenInterstitialHouseAd; 
		SDKManager.Instance().ShowInterstitialAds (type, false);
	}

	void Update () {
		if (dot != null) {
			if (Input.GetMouseButtonDown (0)) {
				targetPosition = Input.mousePosition;
			}
			// MoveTowards moves the dot at most speed*deltaTime per frame without overshooting, so
			// at speed 30 it moves 30 units per second.
			dot.transform.position = Vector3.MoveTowards(dot.transform.position, targetPosition, speed*Time.deltaTime);
		}
		if (timeScaleText != null) {
			timeScaleText.text = TimeManager.scale.ToString();
		}
	}

	public void LoadCoverScene () {
		Application.LoadLevel (coverSceneName);
	}

	public void LoadGameScene () {
		Application.LoadLevel (gameScenName);
	}

	/// <summary>
	/// The parameter hides the gameScenName field, so this loads the scene that is passed in.
	/// </summary>
	public void LoadLevel (string gameScenName) {
		Application.LoadLevel (gameScenName);
	}

	public void Reload(){
		Application.LoadLevel (Application.loadedLevelName);
	}

	public void TriggerComplete () {
		// ShowWinmenuButton is passed as the completion callback, so completing a level ends with
		// the more-games page opening.
		RatemeLevelHandler.GetInstance().CompleteLevel(levelInputField.text, ShowWinmenuButton);
	}

	public void ShowWinmenuButton () {
		Debug.Log("Show Winmenu Buttons");
		ShowMoreGames();
	}

	public void ShowRateme () {
		SDKManager.Instance ().ShowGameRatePage ();
	}

	public void ResetShowRateme () {
		SDKManager.Instance ().ResetRateme ();
	}

	public void ShowMoreGames () {
		SDKManager.Instance ().OpenMoreGames (false, string.Empty);
	}

	public void ShowPublishPage () {
		SDKManager.Instance ().OpenMoreGames (true, string.Empty);
	}

	public void SetTimeScaleFreeze () {
		TimeManager.scale = 0f;
	}

	public void SetTimeScaleNormal () {
		TimeManager.scale = 1.0f;
	}

	public void QuitGame () {
		Application.Quit ();
	}

	public void TestAnalytics () {
		TestAnalytics (levelInputField.text);
	}

	public void TestAnalytics (string eventString) {
		// count is incremented before logging, so the first call after a start from 0 logs Count:
		// 1.
		count ++;
		AnalyticsEvent.LogEvent (eventString, Application.loadedLevelName, " Count:", count);
	}

	[ContextMenu("DeleteAllPlayerPrefs")]
	public void DeleteAllPlayerPrefs () {
		PlayerPrefs.DeleteAll();
	}

}
