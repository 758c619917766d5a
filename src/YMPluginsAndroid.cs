/*
 * Sends plugin requests to the Android activity that UnityPlayer reports as current, packing the
 * request type and parameters into one JSON string.
 */
using UnityEngine;
using SimpleJSON;

public class YMPluginsAndroid : YMPluginsBase
{
	public AndroidJavaObject activity;
	
	public YMPluginsAndroid()
	{
		// Java Compoent Class
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// 해당 패키지에서 Activity 정보를 가져 온다. Java Activity
		activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	public override void Request(YMRequestType RequestType, string Params)
	{
		JSONClass JsonRoot = new JSONClass();
		JsonRoot["RequestType"] = RequestType.ToString();
		JsonRoot["Params"] = Params;
		// If no activity was found at construction, the request is silently dropped.
		if(activity != null)
		{
			activity.Call( "UnityExtension", JsonRoot.ToString() );
		}
	}

	public AndroidJavaObject GetActivity()
	{
		return activity;
	}
}
