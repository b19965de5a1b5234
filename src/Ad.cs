/*
 * Holds one shared interstitial ad, loading it at start and, once it is shown, replacing it with a
 * freshly loaded one.
 */
using UnityEngine;
using UnityEngine.Events;
using GoogleMobileAds.Api;

public class Ad : MonoBehaviour {
	public static InterstitialAd interstitial;
	private static string adUnitId = "YOUR_AD_UNIT_ID";

	// Use this for initialization
	void Start() {
		RequestInterstitial();
	}

	private static AdRequest createAdRequest() {
		return new AdRequest.Builder().Build();
	}

	public static void RequestInterstitial() {
        print("Requesting Interestial");
		// Creates an ad only when none exists, so repeated calls start no second load.
		if (interstitial == null) {
			interstitial = new InterstitialAd(adUnitId);
			interstitial.LoadAd(createAdRequest());
		}
	}

	public static void ShowInterstitial() {
        print("ShowInterestial Called");
		if (interstitial != null) {
			// An ad that is still loading is not shown.
			if (interstitial.IsLoaded()) {
				interstitial.Show();
				// Clearing the field first is what lets RequestInterstitial create the
				// replacement.
				interstitial = null;
				RequestInterstitial();
			}
		}
    }
}
