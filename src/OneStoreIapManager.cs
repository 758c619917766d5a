using UnityEngine;
using SimpleJSON;
using YMPacket;
using YMDebugDLL;

/// <summary>
/// 원스토어 인앱 과금 처리
/// </summary>
public class OneStoreIapManager : YMBillingBase
{
	public static readonly string Successed = "Successed";
	public static readonly string Failed = "Failed";

	YMBuyFailedDelegate _BuyFailedDelegate;

	#region Single Tone
	private static OneStoreIapManager _instance;
	/// <summary>
	/// A component already in the scene is reused; otherwise one is created and kept across scene
	/// loads.
	/// </summary>
	public static OneStoreIapManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = (OneStoreIapManager) FindObjectOfType(typeof (OneStoreIapManager));
			if (!_instance)
			{
				GameObject container = new GameObject();
				container.name = "OneStoreIapManager";
				_instance = (OneStoreIapManager) container.AddComponent(typeof (OneStoreIapManager));
				DontDestroyOnLoad(_instance);
			}
		}

		return _instance;
	}
	#endregion

	private bool _IsDebug = false;

	// 원스토어와 인앱 과금에 필요한 AppID이다
	private const string AppId = "ONESTORE_APP_ID";

	#region 안드로이드 플러그인 객체
	private AndroidJavaObject UnityPlayerClass;			// Android용 AndroidJavaObject(객체생성)
	private AndroidJavaObject CurrentActivity;			// 현재의 Activity를 가져온다.
	private AndroidJavaObject OnestoreIapManager;		// 인앱과금용 플러그인 객체
	#endregion

	private int _BuyItemID;

	/// <summary>
	/// Maps a game ItemID to its store product ID. Unlisted IDs give an empty string, which BuyItem
	/// takes as not purchasable.
	/// </summary>
	private string GetInAppID( int ItemID )
	{
		switch(ItemID)
		{
		case 400: return "0910052051";
		case 401: return "0910052052";
		case 402: return "0910052053";
		case 403: return "0910052054";
		case 404: return "0910052055";
		case 405: return "0910052056";
		case 406: return "0910052057";
		case 407: return "0910052058";
		case 408: return "0910052059";
		case 460: return "0910053839";
		case 450: return "0910052060";
		case 451: return "0910052061";
		case 452: return "0910052062";
		case 453: return "0910052063";
		case 454: return "0910052064";
		case 455: return "0910052065";
		case 456: return "0910052066";
		default:
			return string.Empty;
		}
	}


	/// <summary>
	/// Releases the Java references. Each is null-checked because Initialize can stop before
	/// creating all three.
	/// </summary>
	private void Destroy()
	{
		if(UnityPlayerClass != null)
		{
			UnityPlayerClass.Dispose();
		}

		if(CurrentActivity != null)
		{
			CurrentActivity.Dispose();
		}

		if(OnestoreIapManager != null)
		{
			OnestoreIapManager.Dispose();
		}
	}

	/// 원스토어와 인앱과금을 초기화시킨다.
	public override bool Initialize()
	{
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "OneStoreBilling Initialize AppID: " + AppId );
		// JNI calls need the current thread attached to the Java VM.
		AndroidJNI.AttachCurrentThread();

		// Phone의 UnityPlayer를 할당 받는다.
		UnityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		
		// 현재 실행 환경의 Activity 정보를 가지고 와서 플러그인 실행 시 적용 하게 된다.
		CurrentActivity = UnityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

		// 현재 폰에 UnityPlayer 의 액티비티가 있다면 클래스 할당
		if(CurrentActivity != null)
		{
			//인앱과금용 Class를 현재 Activity 및 AppID로 생성하여 OnestoreIapManager에 저장 시킨다.
			OnestoreIapManager = new AndroidJavaObject( "com.skplanet.iap.unity.IapManager", CurrentActivity, AppId);
			//Class에 대한 null값을 체크 한다.
			if(OnestoreIapManager == null)
			{
				YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_ERROR, "OneStoreBilling Initialize() Create Iap Manager Failed!!" );
				return false;
			}
		}
		else
		{
			// Without an activity the method still returns true. OnestoreIapManager stays null, so
			// BuyItem later reports failure through its delegate.
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_ERROR, "OneStoreBilling Initialize() Failed!!" );
		}

		// Client에서 이러한 방식으로 Method를 실행 할 경우 Result 형태로 값을 받으므로 이런식으로 사용
		if(OnestoreIapManager != null && !OnestoreIapManager.Call<bool>("InitPlugin", _IsDebug))
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_ERROR, "OneStoreBilling InitPlugin Failed!!" );
			return false;
		}

		return true;
	}

	#region 인앱 상품 결제 요청
	/// <summary>
	/// DeveloperPayload를 획득한다
	/// </summary>
	/// <param name="ItemID">아이템 ID</param>
	public override void DeveloperPayloadReq( int ItemID )
	{
		// This waiting window stays open until the payload reply arrives. Either an early exit in
		// the reply handler or BuyItem closes it.
		YMWaitingManager.GetInstance().VisibleWaitingObject( true, 1.0f );

		// MM 서버 생성
		YMMMPacketDeveloperPayloadReq SCMMDeveloperPayloadReq = new YMMMPacketDeveloperPayloadReq();
		// 아이템 ID를 전달
		SCMMDeveloperPayloadReq.m_ItemID = ItemID;
		// DeveloperPayload(개발자 PayLoad 정보)를 획득 한다.
		YMMMPacketDeveloperPayloadAck SCMMDeveloperPayloadAck = new YMMMPacketDeveloperPayloadAck();
		MonoSingleton<YMMMServer>.Instance.Send(SCMMDeveloperPayloadReq, SCMMDeveloperPayloadAck, MMSCDeveloperPayloadAck );
	}

	/// <summary>
	/// DeveloperPayload를 받는다.
	/// </summary>
	/// <param name="TimeOut">타임아웃</param>
	/// <param name="PacketBase">응답 패킷</param>
	void MMSCDeveloperPayloadAck(bool TimeOut, YMPacketBase PacketBase)
	{
		// 타임 아웃이 됬으면 에러메세지만 출력하고 끝낸다.
		if(TimeOut)
		{
			//메세지 대기창을 종료한다.
			YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
			// On timeout nothing is bought and no store window opens.
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}

		// This check runs after the server reply, so a payload is still issued in the editor, but
		// the store is never opened.
		if(Application.isEditor)
		{
			YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
			YMUIPopupManager.GetInstance().MiniMessageBox("에디터에서는 이용할 수 없습니다.", false);
			return;
		}

		// 구매 할 수 없으면 메세지를 출력하고 돌려보낸다.
		YMPacket.YMMMPacketDeveloperPayloadAck ccSCMMDeveloperPayloadAck = (YMPacket.YMMMPacketDeveloperPayloadAck)PacketBase;
		if (ccSCMMDeveloperPayloadAck.m_Result != YMMMPacketDeveloperPayloadAck.YMMMPacketResultType.SUCCESS)
		{
			YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString(1803, "현재 구매할 수 없습니다.", YMLanguageType.Language), false);
			return;
		}

		// 아이템 구매를 진행한다.
		BuyItem( ccSCMMDeveloperPayloadAck.m_ItemID, ccSCMMDeveloperPayloadAck.m_DeveloperPayload, null );
	}

	/// <summary>
	/// 아이템을 구매 시킨다.
	/// </summary>
	/// <param name="ItemID">아이템 ID 이다.</param>
	/// <param name="DeveloperPayload">개발자 페이로드 이다.</param>
	/// <param name="BuyFailedDelegate">구매 실패 시 호출 되는 Delegate</param>
	public override void BuyItem(int ItemID, string DeveloperPayload, YMBuyFailedDelegate BuyFailedDelegate)
	{
		// Only one purchase is tracked at a time. A new call overwrites _BuyItemID, which the
		// finish reply later uses for the counter.
		_BuyFailedDelegate = BuyFailedDelegate;
		_BuyItemID = ItemID;
		
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Buy ItemID: " + ItemID );
		if(OnestoreIapManager == null)
		{
			if(_BuyFailedDelegate != null)
			{
				_BuyFailedDelegate( ItemID );
			}
			return;
		}

		// 원스토어와 인앱과금에 필요한 아이템 ID를 획득한다.
		string InAppID = GetInAppID(ItemID);
		// An unmapped ItemID stops here without calling PaymentRequest or the failure delegate.
		if(InAppID == string.Empty)
		{
			return;
		}

		// 대기창을 닫는다.
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );

		// The waiting window is closed above so it is not left under the store's payment window.
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Call PaymentRequest ItemID: " + ItemID + "InAppID: " + InAppID );

		// 원스토어 인앱 결제창을 호출 한다.
		OnestoreIapManager.Call("PaymentRequest", AppId, InAppID, string.Empty, DeveloperPayload );
	}
	#endregion

	/// <summary>
	/// 상품 구매후 소비되지 않는 상품을 넘겨줬을때
	/// </summary>
	public void CallCommandRequest()
	{
		if(OnestoreIapManager == null)
		{
			return;
		}
		
		OnestoreIapManager.Call("CommandRequest", "ONESTORE_HISTORY_APP_ID", "0901208001", "request_purchase_history", 0);
	}

	/// <summary>
	/// 원스토어 Plugin 성공실패 처리 방식
	/// </summary>
	/// <param name="strParam"></param>
	public void CommandComplete(string strParam)
	{
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "CommandComplete: " + strParam);
	}

	/// <summary>
	/// 상품 구매 완료 후 처리 부분
	/// </summary>
	/// <param name="strParam"></param>
	public void PurchaseComplete(string strParam)
	{
		// The waiting window stays up during server confirmation and is closed by
		// MMSCOneStoreFurchaseFinishedAck.
		YMWaitingManager.GetInstance().VisibleWaitingObject( true , 0);

		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "PurchaseComplete: " + strParam);

		string developerPayload = string.Empty;
		string Date = string.Empty;
		// The value read as "tid" is returned in developerPayload and sent to the server as
		// m_DeveloperPayload.
		if(!GetPurchaseParam( strParam, ref developerPayload, ref Date ))
		{
			YMUIPopupManager.GetInstance().MiniMessageBox("결제가 정상적으로 이루어지지 않았습니다.", false);
			return;
		}

		// MM 서버 생성
		YMMMPacketOneStoreFurchaseFinishedReq SCMMOneStoreFurchaseFinalizedReq = new YMMMPacketOneStoreFurchaseFinishedReq();
		SCMMOneStoreFurchaseFinalizedReq.m_AppID = AppId;
		SCMMOneStoreFurchaseFinalizedReq.m_DeveloperPayload = developerPayload;
		SCMMOneStoreFurchaseFinalizedReq.m_Date = Date;
		// DLL 파라메터로 부터 획득한 TransactionID값을 사용하여 결제가 완료 되었음을 판단한다.
		YMMMPacketOneStoreFurchaseFinishedAck SCMMUOneStoreFurchaseFinalizedAck = new YMMMPacketOneStoreFurchaseFinishedAck();
		MonoSingleton<YMMMServer>.Instance.Send(SCMMOneStoreFurchaseFinalizedReq, SCMMUOneStoreFurchaseFinalizedAck, MMSCOneStoreFurchaseFinishedAck );
	}

	void MMSCOneStoreFurchaseFinishedAck(bool TimeOut, YMPacketBase PacketBase)
	{
		// Closed first so the timeout and failure paths also remove it.
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );

		// 타임 아웃이 됬으면 에러메세지만 출력하고 끝낸다.
		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}

		YMPacket.YMMMPacketOneStoreFurchaseFinishedAck ccSCMMOneStoreFurchaseFinalizedAck = (YMPacket.YMMMPacketOneStoreFurchaseFinishedAck)PacketBase;
		if (ccSCMMOneStoreFurchaseFinalizedAck.m_Result != YMMMPacketOneStoreFurchaseFinishedAck.YMMMPacketResultType.SUCCESS)
		{
			YMUIPopupManager.GetInstance().MessageBox(
				YMDataManager.GetInstance().GetString( 6, "에러", YMLanguageType.Language),
				YMDataManager.GetInstance().GetString(513, "아이템 지급에 실패하였습다.\n 운영자에게 문의 하시기 바랍니다.", YMLanguageType.Language));
			return;
		}

		YMItemTable ItemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
		// Only items in the item table update analytics and the buy-cash counter. The cash credit
		// below runs either way.
		if(ItemTable.TableData.ContainsKey(_BuyItemID) == true)
		{
			string eventName = "ItemID_" + _BuyItemID.ToString();
			YMIgawManager.Buy(eventName);
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Send Adbrix Buy : " + eventName + "[ConsumeFinished]" );

			YMUserCounterManager.GetInstance().IncreaseTargetCount( YMCounterType.YMCT_BUY_CASH, ItemTable.TableData[_BuyItemID].StoreBuyValue );
		}

		// The server sends the new total, not the amount. With server 1500 and local 1000, 500 is
		// rewarded.
		int DiffCash = ccSCMMOneStoreFurchaseFinalizedAck.m_Cash - (int)YMUserDataManager.GetInstance().UserInfo.Cash;
		YMManagerOfManager.GetInstance().StartCoroutine(YMGlobalFunc.RewardCash(DiffCash, 1.0f ));
	}

	private bool GetPurchaseParam(string Result, ref string tid, ref string Date) 
	{
		// Split() with no arguments splits on whitespace, so every token must look like key:value.
		string[] ret0 = Result.Split();

		for (int i = 0; i < ret0.Length; i++) 
		{
			// Only the first two parts are used, so a value that itself contains ':' is cut at
			// that colon.
			string[] ret1 = ret0[i].Split(':');

			if( ret1.Length > 1 )
			{
				YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Title: " + ret1[0] + " Value: " + ret1[1] );
				if(ret1[0] == "log_time")
				{
					// Date keeps the first 8 characters of log_time. For log_time:12345678901,
					// Date is 12345678. A shorter value fails.
					if(ret1[1].Length < 8)
					{
						return false;
					}
					Date = ret1[1].Substring(0,8);
				}
				else if(ret1[0] == "tid")
				{
					tid = ret1[1];
				}
				else if(ret1[0] == "detail" && ret1[1] != "0000")
				{
					//실패
					return false;
				}
			}
		}

		// Both tid and log_time must appear. A detail other than "0000" has already returned false
		// above.
		if(tid == string.Empty || Date == string.Empty)
		{
			return false;
		}

		return true;
	}
}
