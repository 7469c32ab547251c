using UnityEngine;

public class CheckDailyHint : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		// Hides the hint once the normal reward is claimed and the ad reward is either claimed or
		// unavailable.
		if (DailyBonusControl.HasGot_NomalReward && (DailyBonusControl.HasGot_ADsReward|| !AdAllowableControl.adAllowable))
		{
			GetComponent<UnityEngine.UI.Image>().enabled = false;
		}
		else
		{
			GetComponent<UnityEngine.UI.Image>().enabled = true;
		}
	}
}
