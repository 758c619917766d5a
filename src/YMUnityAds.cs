/*
 * Shows Unity Ads rewarded videos in the rewardedVideoZone zone behind the YMAdBase interface.
 * Initilaize starts the SDK only on supported platforms and picks the game ID by platform. Show
 * attaches AdCallbackhandler and the user's USN to the request. AdCallbackhandler maps each
 * ShowResult to the matching YMADShowResult for the stored callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using YMDebugDLL;


public class YMUnityAds : YMAdBase 
{
	private static YMUnityAds _instance;

	public static string ZoneReward = "rewardedVideoZone";
	
	string _AndroidGameID = "YOUR_ANDROID_GAME_ID";
	string _IOSGameID = "YOUR_IOS_GAME_ID";	
	
	Action<YMADShowResult> _CallBack = null;

	public static YMUnityAds GetInstance()
	{
		if(_instance == null){
			_instance = GameObject.FindObjectOfType(typeof(YMUnityAds)) as YMUnityAds;
			
			if( !_instance ) {
				GameObject go = new GameObject();
				go.name = "YMUnityAds";
				_instance = go.AddComponent(typeof(YMUnityAds)) as YMUnityAds;
				DontDestroyOnLoad(_instance);
			}
		}
		return _instance;
	}

	public void Initilaize()
	{
		bool testMode = false;
		if (Advertisement.isSupported) {

			// The iOS game ID is used only on IPhonePlayer; every other platform gets the Android
			// ID.
			Advertisement.Initialize (Application.platform == RuntimePlatform.IPhonePlayer ? _IOSGameID : _AndroidGameID, testMode);
		} else {
			Debug.Log ("Platform not supported");
		}
	}

	public override bool IsReady()
	{
		return Advertisement.IsReady(ZoneReward);
	}
	
	public override void Show(Action<YMADShowResult> Callback)
	{
		_CallBack = Callback ;

		// Pop up video
		ShowOptions Option = new ShowOptions();
		Option.resultCallback = AdCallbackhandler;

		// The USN goes with the ad request as gamerSid.
		Option.gamerSid = YMUserDataManager.GetInstance().USN.ToString();

		// Nothing is shown when the zone is not ready, and the stored callback then gets no
		// result.
		if(Advertisement.IsReady(ZoneReward)){
			Advertisement.Show(ZoneReward, Option);
		}
	}
	
	void AdCallbackhandler(UnityEngine.Advertisements.ShowResult result)
	{
		if( _CallBack == null)	return ;

		switch(result)
		{
			case UnityEngine.Advertisements.ShowResult.Finished:{
				_CallBack(YMADShowResult.Finished);
			}break;
			
			case UnityEngine.Advertisements.ShowResult.Skipped:{
				_CallBack(YMADShowResult.Skipped);
			}break;
			
			case UnityEngine.Advertisements.ShowResult.Failed:{
				_CallBack(YMADShowResult.Failed);
			}break;	
		}
	}

	
	/// <summary>
	/// Freezes game time while an ad plays. It saves the current timeScale, sets it to 0, waits one
	/// frame, and polls Advertisement.isShowing each frame until the ad ends. Then it restores the
	/// saved scale.
	/// </summary>
	IEnumerator WaitForAd() 
	{
		// Stop Game time
		float currentTimeScale = Time.timeScale;
		Time.timeScale = 0.0f;
		
		// wait 1 frame
		yield return null;
		
		// Video showing...
		while (Advertisement.isShowing)
		{
			yield return null;
		}

		// Resetting
		Time.timeScale = currentTimeScale ;
	}
}
