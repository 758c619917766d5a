/*
 * Shows AdMob interstitials. Initilaize creates the ad and one AdRequest, which is reused for
 * every load. LoadInterstitialAd requests an ad only when none is loaded. ShowInterstitialAd shows
 * only a loaded ad, so a load must finish before a show can take effect. Both methods return early
 * if Initilaize has not run.
 */
using UnityEngine;

using YMDebugDLL;
using Shared;

using GoogleMobileAds;
using GoogleMobileAds.Api;

public class YMGoogleAds : YMAdBase 
{
	private static YMGoogleAds _instance;

	InterstitialAd Interstitial;
    AdRequest Request;

	public static YMGoogleAds GetInstance()
	{
		if(_instance == null){
			_instance = GameObject.FindObjectOfType(typeof(YMGoogleAds)) as YMGoogleAds;
			
			if( !_instance ) {
				GameObject go = new GameObject();
				go.name = "YMGoogleAds";
				_instance = go.AddComponent(typeof(YMGoogleAds)) as YMGoogleAds;
				DontDestroyOnLoad(_instance);
			}
		}
		return _instance;
	}

	public void Initilaize()
	{
		Interstitial = new InterstitialAd("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID");
		Request = new AdRequest.Builder().Build();

		YMDebug.Log(YMLogType.Ad,"YMGoogleAds Initilaize()");
	}

	public void LoadInterstitialAd()
	{
		if(Interstitial == null) return ;

		YMDebug.Log(YMLogType.Ad,"YMGoogleAds IsLoaded: "+Interstitial.IsLoaded() );
		
		// Skips the request when an ad is already waiting, so the loaded ad is not requested
		// again.
		if(Interstitial.IsLoaded())return ;

		Interstitial.LoadAd(Request);

		YMDebug.Log(YMLogType.Ad,"YMGoogleAds LoadInterstitialAd()");
	}

	/* 전면 광고 호출 API */
	public  void ShowInterstitialAd ()
	{	
		if (Interstitial == null) return ;

		YMDebug.Log(YMLogType.Ad, "ShowInterstitialAd");

		if (Interstitial.IsLoaded()) {
			Interstitial.Show();
			YMDebug.Log(YMLogType.Ad,"YMGoogleAds Show()");
		}
	}

}
