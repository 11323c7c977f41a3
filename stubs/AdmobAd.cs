// Stand-in for the AdMob ads plug-in: no ad service is reached; each call prints what it did, and an
// interstitial shows only once one is loaded.
using UnityEngine;

public class AdmobAd {
	public enum BannerAdType { SmartBanner }
	public enum AdLayout { Top }

	static AdmobAd instance;
	bool interstitialLoaded;

	public static AdmobAd Instance() {
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void LoadBannerAd(BannerAdType type, AdLayout layout) { Debug.Log("ads: " + type + " banner loaded at the " + layout); }
	public void ShowBannerAd() { Debug.Log("ads: banner shown"); }

	public void LoadInterstitialAd(bool preload) {
		interstitialLoaded = true;
		Debug.Log("ads: interstitial loaded");
	}

	public void ShowInterstitialAd() {
		Debug.Log(interstitialLoaded ? "ads: interstitial shown" : "ads: no interstitial is ready");
		interstitialLoaded = false;
	}
}
