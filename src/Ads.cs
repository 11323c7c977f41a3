/*
 * Loads and shows a top smart banner on start and preloads an interstitial, while the static
 * helpers show the loaded interstitial or request another.
 */
using UnityEngine;

public class Ads : MonoBehaviour {
	void Start() {
		AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Top);
		AdmobAd.Instance().ShowBannerAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
	}

	public static void FullScreenAd() {
		Debug.Log("Interstitiala!");
		AdmobAd.Instance().ShowInterstitialAd();
		
	}

	public static void FullScreenRequest() {
		AdmobAd.Instance().LoadInterstitialAd(true);
	}
}
