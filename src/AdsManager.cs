/*
 * Drives the Google Mobile Ads banner and a set of interstitials, and loads scene 1 after four
 * seconds. The NoAds player preference gates it: only when it is 0 does Awake publish the static
 * instance and keep the object across scenes, and Start request the banner and one interstitial
 * per entry in Interstitial_Ids. Every ad request is built in createAdRequest, which marks the
 * simulator, and in test mode this Android device, as test devices. Opening an interstitial pauses
 * game time and closing it sets the time scale back to 1.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Api.Mediation;
using MiniJSON;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.SceneManagement;



public class AdsManager: MonoBehaviour{
	public static AdsManager instance;
	[HideInInspector]
	public BannerView bannerView;
	[HideInInspector]
	public InterstitialAd[] interstitials;

	public string Banner_Id;
	public string[] Interstitial_Ids;

	[HideInInspector]
	public int scene_no=1;
	public bool test_mode=false;

	void Awake(){
		// A missing NoAds key is written as 0, so a first run treats ads as enabled.
		if(!PlayerPrefs.HasKey("NoAds"))
		{
			PlayerPrefs.SetInt("NoAds",0);
		}
		if(PlayerPrefs.GetInt("NoAds")==0)
		{
			instance=this;
			DontDestroyOnLoad(this.gameObject);
		}
		// The scene switch is scheduled whether or not ads are enabled.
		Invoke("loadlevel",4f);
	}
	void Start()
	{
		if(PlayerPrefs.GetInt("NoAds")==0)
		{
			requestBanner();

			for(int i=0;i<Interstitial_Ids.Length;i++)
			{
				requestInterstitial(i);
			}
			
		}
	}
	void loadlevel()
	{
		SceneManager.LoadScene(1);
		
	}
	//=============================================================================================
	//							BANNER
	//===============================================================================================
	private void requestBanner()
	{
		// The interstitial array is allocated here rather than in requestInterstitial, so Start
		// must call requestBanner before requesting any interstitial. The array has one slot per
		// entry in Interstitial_Ids.
		interstitials=new InterstitialAd[Interstitial_Ids.Length];
		
		if(bannerView==null)
		{
			bannerView = new BannerView(Banner_Id, AdSize.SmartBanner, AdPosition.Bottom);
		
		}
		
		loadBanner();
	}
	private void loadBanner()
	{
		if(bannerView!=null)
		{
		AdRequest request = createAdRequest();
		// Load the banner with the request.
		bannerView.LoadAd(request);
		}
	}
	
	public void showBanner()
	{
		if(bannerView!=null)
		{
		bannerView.Show();
		}
	}
	public void hideBanner()
	{
		if(bannerView!=null)
		{
		bannerView.Hide();
		}
	}


	//=================================================================================================
	//  FULL SREEN
	//==================================================================================================

	private void requestInterstitial(int index)
	{
		

		
		// Each slot is created and given its handlers once; later calls only reload it.
		if(interstitials[index]==null)
		{
			
			
			
			interstitials[index] = new InterstitialAd(Interstitial_Ids[index]);
			interstitials[index].AdOpened+= HandleInterstitialOpened;
			interstitials[index].AdClosed+= HandleInterstitialClosed;
		
			
		}
		
		loadInterstitial(index);
			
		
		
	}

	public void loadInterstitial(int index)
	{
		// The request is skipped while an ad is already loaded, so callers such as GameGUI.Start
		// can call this on every level start.
		if(interstitials[index]!=null)
			if (!interstitials[index].IsLoaded())
			{
				AdRequest request = createAdRequest();	
				interstitials[index].LoadAd(request);
			}
	}
	public void showInterstitial(int index)
	{
		
		// Nothing happens if the ad has not finished loading, and the caller is not told.
		if(interstitials[index]!=null)
			if (interstitials[index].IsLoaded())
				{
					interstitials[index].Show();
				}
	}


	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		// Freezes game time while the full-screen ad covers the game.
		Time.timeScale=0;
	}
	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
			
		Time.timeScale=1;
	}



	//=================================================================================================
	//  REQUEST ADS
	//==================================================================================================
	AdRequest createAdRequest() {
		// The device ID is read on every request, even when test mode is off.
		string android_Id=GetAndroidAdMobID();
		return new AdRequest.Builder()
				.AddTestDevice("SIMULATOR")
				.AddTestDevice(test_mode?android_Id:string.Empty)
				.Build();
	}

	string GetAndroidAdMobID()
	{
		AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
		AndroidJavaObject secure = new AndroidJavaObject("android.provider.Settings$Secure");
		string android_Id = secure.CallStatic<string>("getString", contentResolver,
			                    "android_id");
		// Returns the upper-case hex form of the MD5 of the Android ID.
		return Md5Sum(android_Id).ToUpper();
	}

	string Md5Sum(string strToEncrypt)
	{
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// hash bytes
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hashed bytes to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			// Each byte becomes two lowercase hex digits: byte 10 gives "a", which is padded to
			// "0a". The 16 MD5 bytes therefore make 32 characters, so the final PadLeft leaves the
			// string unchanged.
			hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}

}
