/*
 * Plays AdColony video ads behind the YMAdBase interface. The singleton is created lazily, and
 * Initilaize configures the zone and hooks the SDK's video events. Show stores the caller's
 * callback and starts a video. When the video ends, the SDK's bool result is turned into a Unity
 * ShowResult and then into a YMADShowResult for that callback.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using YMDebugDLL;

// 코인충전 AD
// http://adcolony.com/manage/ios-support
//
public class YMAdColony : YMAdBase 
{
	private static YMAdColony _instance;

	public static string ZoneID = "YOUR_ADCOLONY_ZONE_ID";
	
	string _AndroidAppID = "YOUR_ADCOLONY_APP_ID";
	
	Action<YMADShowResult> _CallBack = null;

	public static YMAdColony GetInstance()
	{
		if(_instance == null){
			// An instance already in the scene is reused before a new GameObject is created.
			_instance = GameObject.FindObjectOfType(typeof(YMAdColony)) as YMAdColony;
			
			if( !_instance ) {
				GameObject go = new GameObject();
				go.name = "YMAdColony";
				_instance = go.AddComponent(typeof(YMAdColony)) as YMAdColony;
				// Keeps the component alive across scene loads, so the cached instance stays
				// valid.
				DontDestroyOnLoad(_instance);
			}
		}
		return _instance;
	}

	public void Initilaize()
	{
		string app_id = _AndroidAppID;
		string zone_id = ZoneID;

		AdColony.Configure("1.0", app_id, zone_id );
		AdColony.OnVideoStarted = OnVideoStarted;
		AdColony.OnVideoFinished = OnVideoFinished;
	}

    void OnVideoStarted() {
        
    }

    void OnVideoFinished(bool ad_shown) {
    	if(ad_shown){
    		AdCallbackhandler(UnityEngine.Advertisements.ShowResult.Finished);
    	}else{
    		AdCallbackhandler(UnityEngine.Advertisements.ShowResult.Failed);
    	}
    }

	public override bool IsReady()
	{
		return AdColony.IsVideoAvailable(ZoneID);
	}
	
	public override void Show(Action<YMADShowResult> Callback)
	{
		// The callback is stored even when no video is available. In that case nothing is played
		// and the callback is never invoked.
		_CallBack = Callback ;
		
		// Pop up video
		if(AdColony.IsVideoAvailable(ZoneID)){
			AdColony.ShowVideoAd(ZoneID);
		}
	}
	
	void AdCallbackhandler(UnityEngine.Advertisements.ShowResult result)
	{
		// A result with no stored callback is dropped.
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

}
