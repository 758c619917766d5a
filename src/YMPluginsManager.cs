using UnityEngine;
using System.Collections;
using YMPacket;

public class YMPluginsManager : YMManager
{
	#region Single Ton
	static private YMPluginsManager instance;
	private YMPluginsBase _PluginsBase;
	private YMBillingBase _BillingBase;
	
	public YMPluginsManager()
	{
		instance = this;
		Version = string.Empty;
	}
	
	static public YMPluginsManager GetInstance()
	{
		if(instance == null)
		{
			Debug.LogError("New YMPluginsManager()");
		}
		return instance;
	}
	#endregion
	
	public string Version {get; set;}

	public override bool Initialize()
	{
		#if UNITY_ANDROID
		_PluginsBase = ScriptableObject.CreateInstance<YMPluginsAndroid>();
		if ( (_PluginsBase == null) ) 
		{
			return false;
		}

		_BillingBase = YMUnityBilling.GetInstance();
		_BillingBase.Initialize();
		YMManagerOfManager.GetInstance().StartCoroutine(GetVersion());
		#endif
		return true;
	}

	System.Collections.IEnumerator GetVersion()
	{
		yield return new WaitForSeconds(1.0f);
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_PLUGINS, "Request ANDROID Version" );
		Request( YMRequestType.YMRT_VERSION, "" );
	}

	public override void Terminate()
	{
	}

	#region 인앱 결제 Start
	#region 인앱 상품 결제 요청
	/// <summary>
	/// DeveloperPayload를 획득한다
	/// </summary>
	/// <param name="ItemID">아이템 ID</param>
	public void DeveloperPayloadReq( int ItemID )
	{
		_BillingBase.DeveloperPayloadReq(ItemID);
	}
	#endregion
	#endregion

	#region 인앱 결제 Plugin Handler
	/// <summary>
	/// 플러그인 핸들러
	/// </summary>
	/// <param name="RequestType">요청 방식 타입</param>
	/// <param name="Param">파라메터 값</param>
	public void Request( YMRequestType RequestType, string Param )
	{
		if(_PluginsBase == null)
		{
			return;
		}
		_PluginsBase.Request( RequestType, Param );
	}
	#endregion

	#region
	/// <summary>
	/// 과금 처리
	/// </summary>
	/// <param name="ItemID">아이템 ID</param>
	/// <param name="DeveloperPayload">개발자 페이로드</param>
	/// <param name="BuyFailedDelegate">구매 실패시 Delegation</param>
	public void BuyItem(int ItemID, string DeveloperPayload, YMBillingBase.YMBuyFailedDelegate BuyFailedDelegate)
	{
		if(_BillingBase == null)
		{
			return;
		}
		_BillingBase.BuyItem( ItemID, DeveloperPayload, BuyFailedDelegate );
	}
	#endregion

	#region For Editor Test
	YMPluginsBase GetPluginsBase()
	{
		return _PluginsBase;
	}
	#endregion
}
