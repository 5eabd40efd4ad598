/*
 * Loads one interstitial ad at start with a child-directed request and lets other code show it
 * through a static call; Awake stores the instance before Start loads, and PopUpAd shows the ad
 * only after it has loaded.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class InterstitialRequester : MonoBehaviour {
	public static InterstitialRequester manageRequests;
	InterstitialAd interstitial;
	AdRequest request = new AdRequest.Builder().TagForChildDirectedTreatment (true).Build ();

	void Awake(){
		manageRequests = this;
	}

	// Use this for initialization
	void Start () {
		RequestInterstitial ();
	}
	
	private void RequestInterstitial()
	{
		string adUnitId = "YOUR_AD_UNIT_ID";
		
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}

	public static void PopUpAd(){
		if (manageRequests.interstitial != null && manageRequests.interstitial.IsLoaded())
			manageRequests.interstitial.Show();
	}
}
