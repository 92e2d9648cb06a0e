// Stand-in of the ConsoliAds, ConsoliGSSUtills and Chartboost advertising packages: no ad is ever shown; each call
// prints one line with Debug.Log. removeAds is kept in PlayerPrefs key "removeAds" (1), read by areAdsRemoved.
using System;
using UnityEngine;

public static class AdNetworks {
	public const int CHARTBOOST = 2;
}

public class ConsoliAds {
	private static ConsoliAds mInstance;

	// A setting: the scene sets the more-games address.
	public string gpMoreAppsURL = string.Empty;

	public static ConsoliAds Instance {
		get {
			if (mInstance == null) {
				mInstance = new ConsoliAds();
			}
			return mInstance;
		}
	}

	public void LogScreen(string pScreenName) {
		Debug.Log("ConsoliAds.LogScreen " + pScreenName);
	}

	public void ShowAd(int pNetwork) {
		Debug.Log("ConsoliAds.ShowAd " + pNetwork);
	}
}

public static class ConsoliGSSUtills {
	public static void showBanner() {
		Debug.Log("ConsoliGSSUtills.showBanner");
	}

	public static void removeAds() {
		PlayerPrefs.SetInt("removeAds", 1);
		PlayerPrefs.Save();
		Debug.Log("ConsoliGSSUtills.removeAds");
	}

	public static bool areAdsRemoved() {
		bool removed = PlayerPrefs.GetInt("removeAds", 0) == 1;
		Debug.Log("ConsoliGSSUtills.areAdsRemoved " + removed);
		return removed;
	}
}

namespace ChartboostSDK {
	public enum CBLocation { HomeScreen }

	public static class Chartboost {
		public static void showInterstitial(CBLocation pLocation) {
			Debug.Log("Chartboost.showInterstitial " + pLocation);
		}
	}
}
