using UnityEngine;
using System;
using GoogleMobileAds.Api;

/// <summary>
/// The classic flow's ads, on the ScreenManager's object so it is kept across scenes. When an
/// interstitial closes, the saved ResultCode says what comes next: 0 releases the Loading panel,
/// 1 ends the game.
/// </summary>
public class AdsIntegration : MonoBehaviour {

	public static AdsIntegration Instance;
	public AdKey[] adKeys;
	BannerView bannerView;
	InterstitialAd interstitial;

	void Awake () {
		if (!Instance) {
			Instance = this;
		}
	}

	void Start () {
		bannerView = new BannerView (GetKey ("Banner"), AdSize.SmartBanner, AdPosition.Bottom);
		bannerView.LoadAd (new AdRequest.Builder ().Build ());
		LoadInterstitial ();
	}

	string GetKey(string name)
	{
		for (int i = 0; i < adKeys.Length; i++) {
			if (adKeys [i].name == name) {
				return adKeys [i].keys [0];
			}
		}
		return string.Empty;
	}

	public void HideBanner()
	{
		bannerView.Hide ();
	}

	public void LoadInterstitial()
	{
		if (interstitial == null) {
			interstitial = new InterstitialAd (GetKey ("Interstitial"));
			interstitial.AdClosed += HandleInterstitialClosed;
		}
		if (!interstitial.IsLoaded ()) {
			interstitial.LoadAd (new AdRequest.Builder ().Build ());
		}
	}

	public bool IsInterstitialLoaded()
	{
		return interstitial != null && interstitial.IsLoaded ();
	}

	public void ShowInterstitial()
	{
		interstitial.Show ();
	}

	void HandleInterstitialClosed(object sender, EventArgs args)
	{
		int resultCode = PlayerPrefs.GetInt ("ResultCode", -1);
		PlayerPrefs.DeleteKey ("ResultCode");
		if (resultCode == 0) {
			ScreenManager.GetChild ("Canvas", GameScreen.Loading).GetComponent<Loading> ().Release ();
		} else if (resultCode == 1) {
			ScreenManager.GameOver ();
		}
	}
}
