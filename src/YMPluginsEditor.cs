/*
 * Does nothing: requests are ignored and GetActivity always returns null.
 */
using UnityEngine;

public class YMPluginsEditor : YMPluginsBase
{
	public override void Request(YMRequestType RequestType, string Params)
	{
	}

	public AndroidJavaObject GetActivity()
	{
		return null;
	}
}
