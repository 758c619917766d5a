/*
 * Shows and sells a stamina refill in the cash shop. On Start, UpdateUI looks up the item to buy
 * from table entry 490 through YMGlobalFunc.GetBuyItemID. It then fills in the price widget, the
 * "+N" amount from the change-buy table and the daily recharge time, shifted by the user's
 * time-zone difference. BuyStaminaClick checks money and the 10000 cap, then asks for
 * confirmation. On confirmation BuyStamina sends a buy packet, and its reply lands in
 * BuyItemResult, which hides the waiting indicator, hands the ack to YMNetworkShop and reruns
 * UpdateUI.
 */
using UnityEngine;
using Shared;

public class YMUICashStaminaObject : MonoBehaviour
{
	public UILabel			AddStaminaLabel								= null;
	public YMUIBuyTypeObject	UIBuyTypeObject								= null;
	public UILabel 				DiscountDescLabel							= null;
	public UILabel				StaminaTimeLabel							= null;

	/// <summary>
	/// Set only by UpdateUI; stays null when the item table is missing or has no entry 490, and
	/// BuyStaminaClick then does nothing.
	/// </summary>
	private YMItemTable.ItemTableData	_ItemTableData	= null;
	private int									_BuyItemID				= 0;
	/// <summary>
	/// Stamina granted per purchase, taken from the change-buy entry's ChangeValue; it keeps its
	/// previous value when UpdateUI returns early, and BuyStaminaClick uses it in the cap check.
	/// </summary>
	private int                         		AddStamina 				= 0;


	void Start()
	{
		UpdateUI();
	}

	private void UpdateUI()
	{
		YMItemTable t = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if (t == null)
			return;
		if (!t.TableData.ContainsKey(490))
			return;
		// The id returned here indexes TableData directly, so it must itself be a key of the item
		// table.
		_BuyItemID = YMGlobalFunc.GetBuyItemID(t, 490);
		_ItemTableData = t.TableData[_BuyItemID];

		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(4855, "구매", YMLanguageType.Language));
		UIBuyTypeObject.SetBuyType((YMPacket.YMStoreBuyType)_ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue);

		YMChangeBuyItemTable ct = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHANGE_ITEM) as YMChangeBuyItemTable;
		// Without a change-buy entry the price is already set, but the amount, description and
		// recharge-time labels are left as they were.
		if (!ct.TableData.ContainsKey(_BuyItemID))
			return;


		AddStamina = ct.TableData[_BuyItemID].ChangeValue;

		DiscountDescLabel.text = YMDataManager.GetInstance().GetItemName(_ItemTableData.ItemID, YMLanguageType.Desc);

		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		builder.Append("+ ");
		builder.Append(AddStamina);
		builder.Append(YMDataManager.GetInstance().GetString(4853, "충전", YMLanguageType.Language));
		AddStaminaLabel.text 	= builder.ToString();


		// The recharge hour starts at 4:00 and is shifted by the time-zone difference, then
		// wrapped once into 0–24h; e.g. a difference of -6h gives -2h, so 22:00, and +21h gives
		// 25h, so 1:00.
		System.TimeSpan time = new System.TimeSpan(4,0,0);
		System.TimeSpan a = time + YMUserDataManager.GetInstance().GetDiffTimeZone();
		if(a.TotalSeconds < 0.0f)
			a = a + new System.TimeSpan(24, 0, 0);
		else if(a.TotalHours >= 24.0f)
			a = a - new System.TimeSpan(24, 0, 0);
		string sReChargeTimeText = string.Format(YMDataManager.GetInstance().GetString(4867, "행동력은 매일 {0}시 {1}분 충전됩니다.", YMLanguageType.Language), a.Hours, a.Minutes);

		StaminaTimeLabel.text   = sReChargeTimeText;

	}

	public void BuyStaminaClick()
	{
		if(_BuyItemID <= 0)
			return;

		if(_ItemTableData == null)
			return;
		
		// Checks against the price held by UIBuyTypeObject, which UpdateUI set from the item row.
		if(!YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()))
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString( 9019, "금액이 부족합니다.", YMLanguageType.Language ), false );
			return;	
		}	

		// The recharge-type bag item's ItemCount is what the cap applies to; if no such item is
		// found the click is ignored silently.
		long uniqueid = YMBagManager.GetInstance().GetItemUniqueIDToItemType( YMPacket.YMItemType.YMIT_RECHARGE_ITEM, 1 );
		YMBagItemObject bagItem = YMBagManager.GetInstance().GetBagItem(uniqueid);
		if(bagItem == null) return;

		// The total after buying may not pass 10000; e.g. 9950 held plus 100 added gives 10050,
		// which is refused.
		if(bagItem.ItemCount + AddStamina > 10000)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString( 9029, "행동력이 이미 최대치 입니다.", YMLanguageType.Language ), false );
			return;	
		}	

		
		// BuyStamina is passed as the first handler and null as the second, so only that choice
		// sends the purchase.
		YMUIPopupManager.GetInstance().MessageBoxYesOrNo( 
		                                                YMDataManager.GetInstance().GetString( 34, "알림", YMLanguageType.Language ), 
		                                                YMDataManager.GetInstance().GetString( 9031, "정말로 구입하시겠습니까?", YMLanguageType.Language ),
		                                                new YMUIPopupManager.DelegateMethod( BuyStamina ), null , false
		                                                );
		
	}

	public void FreeStaminaClick()
	{
		YMAdPopcon.GetInstance().OpenOfferwall();
	}

	void BuyStamina( GameObject Object )
	{
		// Shown here and hidden at the top of BuyItemResult, whatever the outcome.
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);

		YMPacket.YMMMPacketBuyItem BuyItem 	= new YMPacket.YMMMPacketBuyItem();
		BuyItem.m_ItemID	 				= _BuyItemID;
		BuyItem.m_ItemCount					= 1;

		YMPacket.YMMMPacketBuyItemAck BuyItemAck = new YMPacket.YMMMPacketBuyItemAck();
		
		// The empty ack object is handed to Send together with BuyItemResult, which receives the
		// reply.
		MonoSingleton<YMMMServer>.Instance.Send(BuyItem, BuyItemAck, BuyItemResult);
	}	

	public void BuyItemResult( bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
		
		// On timeout a user item list refresh is scheduled and the labels are not refreshed.
		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}

		YMPacket.YMMMPacketBuyItemAck tp = PacketBase as YMPacket.YMMMPacketBuyItemAck;
		// Every reply goes to the shop handler; only SUCCESS is also recorded for retention,
		// tagged with _BuyItemID.
		YMNetworkShop.BuyItemResult(tp);

		if( tp.m_Result == YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS )
		{
			YMIgawManager.Retention(YMIGADefine.BuyStamina, _BuyItemID.ToString());
		}

		// Refreshes the labels after every reply that is not a timeout, so they follow any change
		// in the item or its price.
		UpdateUI();
	}

	public void BuffClick()
	{
		YMUINewBuffPopupInfo popup = new YMUINewBuffPopupInfo();
		YMUIPopupManager.GetInstance().Popup(popup);
	}

}
