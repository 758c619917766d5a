/*
 * Opens the NextApps offerwall through the Nas plugin. Initialize must run before OpenOfferwall.
 * It sets test mode to false and passes _HandlerName to the plugin.
 */
using UnityEngine;
using IgaworksUnityAOS;
using IgaworksUnityAOS.QA;
using Shared;
using YMDebugDLL;

public class YMNextApps : YMAdBase {

	private const string _IOSKey = "YOUR_NEXTAPPS_IOS_KEY";
	private bool _IsTestMode = false;
	private string _HandlerName = "NextApps";
	private static YMNextApps _instance;

	public static YMNextApps GetInstance()
	{
		if(_instance == null){
			_instance = GameObject.FindObjectOfType(typeof(YMNextApps)) as YMNextApps;
			
			if( !_instance ) {
				GameObject go = new GameObject();
				go.name = "YMNextApps";
				_instance = go.AddComponent(typeof(YMNextApps)) as YMNextApps;
				DontDestroyOnLoad(_instance);
			}
		}
		return _instance;
	}


	public void Initialize()
	{
		Nas.Plugin.Instance.init(_IsTestMode, _HandlerName );
	}

	public void OpenOfferwall()
	{
		// The offerwall is opened under the current user's USN, passed as a string.
		string usn = YMUserDataManager.GetInstance().UserInfo.USN.ToString();
		Nas.Plugin.Instance.open(usn,0, 0);
	}
}
