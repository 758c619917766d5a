/*
 * Keeps its object alive across scene loads and logs any deeplink string it receives.
 */
using UnityEngine;
using YMDebugDLL;

public class YMUINotice : MonoBehaviour {

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	void mOnReceiveDeeplinkData(string deeplink)
	{
		YMDebug.Log( YMLogType.YMLogType_Test, "딥링크 데이터 ::::: " + deeplink );
	}
}
