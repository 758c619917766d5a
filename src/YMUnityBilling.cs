using UnityEngine;
using System;
using System.Text;
using UnityEngine.Purchasing;
using YMPacket;

/// <summary>
/// 유니티 결제 처리
/// </summary>
public class YMUnityBilling : YMBillingBase, IStoreListener
{
	public static readonly string Successed = "Successed";
	public static readonly string Failed = "Failed";

	YMBuyFailedDelegate _BuyFailedDelegate;

	#region Single Tone
	private static YMUnityBilling _instance;
	public static YMUnityBilling GetInstance()
	{
		if(_instance == null)
		{
			_instance = (YMUnityBilling) FindObjectOfType(typeof (YMUnityBilling));
			if (!_instance)
			{
				GameObject container = new GameObject();
				container.name = "YMUnityBilling";
				_instance = (YMUnityBilling) container.AddComponent(typeof (YMUnityBilling));
				DontDestroyOnLoad(_instance);
			}
		}

		return _instance;
	}
	#endregion

	IStoreController StoreController;			// The Unity Purchasing system.
	IExtensionProvider ExtensionProvider;		// The store-specific Purchasing subsystems.

	private int _BuyItemID;

	/// Call OnInitializeFailed when the setup fails.
	public override bool Initialize()
	{
		var builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );

		// Add a product to sell by way of its identifier.
		builder.AddProduct( "400", ProductType.Consumable );
		builder.AddProduct( "401", ProductType.Consumable );
		builder.AddProduct( "402", ProductType.Consumable );
		builder.AddProduct( "403", ProductType.Consumable );
		builder.AddProduct( "404", ProductType.Consumable );
		builder.AddProduct( "405", ProductType.Consumable );
		builder.AddProduct( "406", ProductType.Consumable );
		builder.AddProduct( "408", ProductType.Consumable );
		builder.AddProduct( "450", ProductType.Consumable );
		builder.AddProduct( "451", ProductType.Consumable );
		builder.AddProduct( "452", ProductType.Consumable );
		builder.AddProduct( "453", ProductType.Consumable );
		builder.AddProduct( "454", ProductType.Consumable );
		builder.AddProduct( "455", ProductType.Consumable );
		builder.AddProduct( "456", ProductType.Consumable );

		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "YMUnityBilling Initialize" );
		UnityPurchasing.Initialize( this, builder );
		return true;
	}

	public void OnInitialized(IStoreController sc, IExtensionProvider ep)
	{
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "YMUnityBilling OnInitialized" );

	    // Overall Purchasing system, configured with products for this application.
	    StoreController = sc;
	
	    // Store specific subsystem, for accessing device-specific store features.
	    ExtensionProvider = ep;
	
		StringBuilder sb = new StringBuilder();
	
		for (int i = 0; i < StoreController.products.all.Length; ++i) 
		{
			sb.Length = 0;
			sb.Append( string.Format("[{0}]", i) );
			sb.Append( " ItemID: " );
			sb.Append( StoreController.products.all[i].definition.id );
			sb.Append( " isoCurrencyCode: " );
			sb.Append( StoreController.products.all[i].metadata.isoCurrencyCode );
			sb.Append( " localizedDescription: " );
			sb.Append( StoreController.products.all[i].metadata.localizedDescription );
			sb.Append( " localizedPrice: " );
			sb.Append( StoreController.products.all[i].metadata.localizedPrice.ToString() );
			sb.Append( " localizedPriceString: " );
			sb.Append( StoreController.products.all[i].metadata.localizedPriceString );
			sb.Append( " localizedTitle: " );
			sb.Append( StoreController.products.all[i].metadata.localizedTitle );

			int ItemID = int.Parse(StoreController.products.all[i].definition.id);
			YMUserDataManager.GetInstance().LocalizedPriceString.Add( ItemID, StoreController.products.all[i].metadata.localizedPriceString );
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, sb.ToString() );
		}
	}
	
	/// <summary>
	/// DeveloperPayload를 획득한다
	/// </summary>
	/// <param name="ItemID">아이템 ID</param>
	public override void DeveloperPayloadReq( int ItemID )
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject( true, 1.0f );

		// MM 서버 생성
		YMMMPacketDeveloperPayloadReq SCMMDeveloperPayloadReq = new YMMMPacketDeveloperPayloadReq();
		SCMMDeveloperPayloadReq.m_ItemID = ItemID;
		YMMMPacketDeveloperPayloadAck SCMMDeveloperPayloadAck = new YMMMPacketDeveloperPayloadAck();
		MonoSingleton<YMMMServer>.Instance.Send(SCMMDeveloperPayloadReq, SCMMDeveloperPayloadAck, MMSCDeveloperPayloadAck );
	}

	void MMSCDeveloperPayloadAck(bool TimeOut, YMPacketBase PacketBase)
	{
		// 타임 아웃이 됬으면 에러메세지만 출력하고 끝낸다.
		if(TimeOut)
		{
			YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}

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

		BuyItem( ccSCMMDeveloperPayloadAck.m_ItemID, ccSCMMDeveloperPayloadAck.m_DeveloperPayload, null );
	}

	void BuyItemFailed(int ItemID)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
		YMPacket.YMMMPacketGoogleBillingCancel SCMMBuyFailed = new YMPacket.YMMMPacketGoogleBillingCancel();
		MonoSingleton<YMMMServer>.Instance.Send(SCMMBuyFailed);
	}

	/// <summary>
	/// 아이템을 구매 시킨다.
	/// </summary>
	/// <param name="ItemID">아이템 ID 이다.</param>
	/// <param name="DeveloperPayload">개발자 페이로드 이다.</param>
	/// <param name="BuyFailedDelegate">구매 실패 시 호출 되는 Delegate</param>
	public override void BuyItem(int ItemID, string DeveloperPayload, YMBuyFailedDelegate BuyFailedDelegate )
	{
		_BuyFailedDelegate = BuyFailedDelegate;
		_BuyItemID = ItemID;

		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Buy ItemID: " + ItemID );
		if (StoreController == null || ExtensionProvider == null)
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Failed StoreController: " + StoreController + " ExtensionProvider: " + ExtensionProvider );
			YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString(1803, "현재 구매할 수 없습니다.", YMLanguageType.Language), false);
			if(_BuyFailedDelegate != null)
			{
				_BuyFailedDelegate( ItemID );
			}
			return;
		}
	    // Retrieve the product for the item identifier.
	    Product _draggingProduct = StoreController.products.WithID( ItemID.ToString() );

	    // Start the purchase; the result arrives through the IStoreListener methods.
	    if (_draggingProduct != null && _draggingProduct.availableToPurchase)
	    {
	        StoreController.InitiatePurchase( _draggingProduct, DeveloperPayload );
	    }
		else
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Failed ProductItem: " + _draggingProduct + " availableToPurchase: " + (_draggingProduct != null && _draggingProduct.availableToPurchase) );
			YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString(1803, "현재 구매할 수 없습니다.", YMLanguageType.Language), false);
			if(_BuyFailedDelegate != null)
			{
				_BuyFailedDelegate( ItemID );
			}
		}
	}

	public void OnInitializeFailed( InitializationFailureReason reason )
	{
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "OnInitializeFailed InitializationFailureReason: " + reason );
	    // Purchasing has failed to initialize. Check InitializationFailureReason for more information
		if(_BuyFailedDelegate != null)
		{
			_BuyFailedDelegate( _BuyItemID );
		}
	}

	/// <summary>
	/// 상품 구매 완료 처리
	/// </summary>
	/// <param name="args">Argument.</param>
	public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs args )
	{
		if(args.purchasedProduct.hasReceipt == false)
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "ProcessPurchase hasReceipt == false" );
			if(_BuyFailedDelegate != null)
			{
				_BuyFailedDelegate( _BuyItemID );
			}
			return PurchaseProcessingResult.Complete;
		}

		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "TransactionID : " + args.purchasedProduct.transactionID + " receipt : " + args.purchasedProduct.receipt );

		#if UNITY_ANDROID
		YMMMPacketNewGoogleFurchaseFinishedReq SCMMGoogleStoreFurchaseFinalizedReq = new YMMMPacketNewGoogleFurchaseFinishedReq();
		SCMMGoogleStoreFurchaseFinalizedReq.m_Receipt = args.purchasedProduct.receipt;
		YMMMPacketNewGoogleFurchaseFinishedAck SCMMGoogleStoreFurchaseFinalizedAck = new YMMMPacketNewGoogleFurchaseFinishedAck();
		MonoSingleton<YMMMServer>.Instance.Send(SCMMGoogleStoreFurchaseFinalizedReq, SCMMGoogleStoreFurchaseFinalizedAck, MMSCGoogleStoreFurchaseFinishedAck );
		#else
		YMMMPacketAppleStoreFurchaseFinishedReq SCMMAppleStoreFurchaseFinalizedReq = new YMMMPacketAppleStoreFurchaseFinishedReq();
		SCMMAppleStoreFurchaseFinalizedReq.m_Receipt = args.purchasedProduct.receipt;
		YMMMPacketAppleStoreFurchaseFinishedAck SCMMAppleStoreFurchaseFinalizedAck = new YMMMPacketAppleStoreFurchaseFinishedAck();
		MonoSingleton<YMMMServer>.Instance.Send(SCMMAppleStoreFurchaseFinalizedReq, SCMMAppleStoreFurchaseFinalizedAck, MMSCAppleStoreFurchaseFinishedAck );
		#endif
		return PurchaseProcessingResult.Complete;
	}

	void MMSCGoogleStoreFurchaseFinishedAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );

		// 타임 아웃이 됬으면 에러메세지만 출력하고 끝낸다.
		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}

		YMPacket.YMMMPacketNewGoogleFurchaseFinishedAck ccSCMMGoogleStoreFurchaseFinalizedAck = (YMPacket.YMMMPacketNewGoogleFurchaseFinishedAck)PacketBase;
		if (ccSCMMGoogleStoreFurchaseFinalizedAck.m_Result != YMMMPacketNewGoogleFurchaseFinishedAck.YMMMPacketResultType.SUCCESS)
		{
			YMUIPopupManager.GetInstance().MessageBox(
				YMDataManager.GetInstance().GetString( 6, "에러", YMLanguageType.Language),
				YMDataManager.GetInstance().GetString(513, "아이템 지급에 실패하였습다.\n 운영자에게 문의 하시기 바랍니다.", YMLanguageType.Language));
			return;
		}

		int DiffCash = ccSCMMGoogleStoreFurchaseFinalizedAck.m_Cash - (int)YMUserDataManager.GetInstance().UserInfo.Cash;
		PurchaseSuccessed( _BuyItemID, DiffCash );
	}

	void MMSCAppleStoreFurchaseFinishedAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );

		// 타임 아웃이 됬으면 에러메세지만 출력하고 끝낸다.
		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}

		YMPacket.YMMMPacketAppleStoreFurchaseFinishedAck ccSCMMGoogleStoreFurchaseFinalizedAck = (YMPacket.YMMMPacketAppleStoreFurchaseFinishedAck)PacketBase;
		if (ccSCMMGoogleStoreFurchaseFinalizedAck.m_Result != YMMMPacketAppleStoreFurchaseFinishedAck.YMMMPacketResultType.SUCCESS)
		{
			YMUIPopupManager.GetInstance().MessageBox(
				YMDataManager.GetInstance().GetString( 6, "에러", YMLanguageType.Language),
				YMDataManager.GetInstance().GetString(513, "아이템 지급에 실패하였습다.\n 운영자에게 문의 하시기 바랍니다.", YMLanguageType.Language));
			return;
		}

		int DiffCash = ccSCMMGoogleStoreFurchaseFinalizedAck.m_Cash - (int)YMUserDataManager.GetInstance().UserInfo.Cash;
		PurchaseSuccessed( _BuyItemID, DiffCash );
	}

	void PurchaseSuccessed(int BuyItemID, int DiffCash)
	{
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
		if(ItemTable.TableData.ContainsKey(BuyItemID) == true)
		{
			string eventName = "ItemID_" + BuyItemID.ToString();
			YMIgawManager.Buy(eventName);
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, "Send Adbrix Buy : " + eventName + "[ConsumeFinished]" );
			YMUserCounterManager.GetInstance().IncreaseTargetCount( YMCounterType.YMCT_BUY_CASH, ItemTable.TableData[BuyItemID].StoreBuyValue );
		}
		YMManagerOfManager.GetInstance().StartCoroutine(YMGlobalFunc.RewardCash(DiffCash, 1.0f ));
	}

	/// Invoked upon any purchase failure.
	public void OnPurchaseFailed( Product product, PurchaseFailureReason failureReason )
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_BILLING, String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason ));
	}
}
