/*
 * Sells a stamina recharge item for currency and offers a rewarded ad for stamina. UpdateUI
 * resolves the sold item from item-table entry 490, reads its price and stamina amount, and fills
 * the labels. BuyStaminaClick checks funds and the stamina cap and asks for confirmation;
 * BuyStamina then sends the purchase, and BuyItemResult processes the reply and refreshes the UI.
 * Update checks the shared ad limit and the 90-second cooldown every frame to drive the ad button,
 * and the ad itself runs through a YMUIBuffCommon instance.
 */
using UnityEngine;
using System;
using System.Text;


using YMDebugDLL;
using YMPacket;
using Shared;

////////////////////////////////////////////////////////////////////
//YMUIBuyStaminaPopupInfo
public class YMUIBuyStaminaPopupInfo : YMUIPopupInfo
{
	public YMUIBuyStaminaPopupInfo() : base( YMPopupType.YMPT_BUY_STAMINA, YMUIPopupLayer.DEFAULT)
	{

		UIPoupPrefab = YMGlobalUI.GetInstance().PopupBuyStaminaPrefab;

	}
}
////////////////////////////////////////////////////////////////////
//YMUIBuyStaminaPopup
public class YMUIBuyStaminaPopup : YMUIPopup
{
	YMUIBuyStaminaPopupInfo _UIPopupInfo;

	public UILabel DescStaminaLabel;
	public YMUIBuyTypeObject UIBuyTypeObject;			
	public UILabel MyCashTextLabel;
	public UILabel MyCashLabel;
	public UIButton ShowAdButton;
	public UILabel ShowAdButtionLabel;


	int _BuyItemID;
	YMItemTable.ItemTableData _ItemTableData;
	int _AddStamina;


	YMUIBuffCommon _UIBuffCommon = new YMUIBuffCommon();
	
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		// Labels are filled before _UIPopupInfo is assigned, and UpdateUI does not read it.
		UpdateUI();			
		
		_UIPopupInfo = UIPopupInfo as YMUIBuyStaminaPopupInfo;
	}

	/// <summary>
	/// A missing table entry returns early and leaves the later labels and fields as they were. If
	/// the change-table entry is missing, the cash labels and description stay unset and
	/// _AddStamina keeps its previous value, which is 0 on the first run.
	/// </summary>
	void UpdateUI()
	{							
		
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if(ItemTable == null)
			return ;


		if(!ItemTable.TableData.ContainsKey(490))
		{
			return ;
		}		

		// Entry 490 is the base; GetBuyItemID returns the ID actually sold, and that ID must also
		// be in the table.
		_BuyItemID = YMGlobalFunc.GetBuyItemID(ItemTable, 490);		

		if(!ItemTable.TableData.ContainsKey(_BuyItemID))
		{
			return ;
		}

		_ItemTableData = ItemTable.TableData[_BuyItemID];


	
		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(4855, "구매", YMLanguageType.Language));							
		UIBuyTypeObject.SetBuyType((YMStoreBuyType)_ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue);



		YMChangeBuyItemTable ChangeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHANGE_ITEM) as YMChangeBuyItemTable;

		if(!ChangeTable.TableData.ContainsKey(_BuyItemID))
		{
			return ;
		}
		
		_AddStamina = ChangeTable.TableData[_BuyItemID].ChangeValue;


		StringBuilder builder = new StringBuilder();
		// Builds text such as "+ 100" followed by the localized charge word, adding the item
		// description in parentheses when it is non-empty.
		builder.Append ("+ ");
		builder.Append(_AddStamina);
		builder.Append(YMDataManager.GetInstance().GetString(4853, "충전", YMLanguageType.Language));


		if(_ItemTableData.Desc != null && _ItemTableData.Desc.Length > 0) 
		{
			builder.Append(" (");
			builder.Append(_ItemTableData.Desc);
			builder.Append(" )");
		}

        int Cash = (int)YMUserDataManager.GetInstance().UserInfo.Cash;        		
		MyCashTextLabel.text = YMDataManager.GetInstance().GetString(4605, "보유 보석:", YMLanguageType.Language);			
		// Adds thousands separators with no decimals, so 12345 shows as 12,345.
		MyCashLabel.text = Cash.ToString("#,##0");


		DescStaminaLabel.text = builder.ToString();
	}

	public void BuyStaminaClick()
	{
		YMDebug.Log(YMLogType.YMLOGTYPE_DEBUG,"BuyStaminaClick");

		// Both guards ignore clicks when UpdateUI returned before resolving the item.
		if(_BuyItemID <= 0)
		{
			return ;
		}
		if(_ItemTableData == null)
		{
			return ;
		}
		
		// Funds are checked against the type and value on the buy button, which UpdateUI set from
		// the item table.
		if(!YMUserDataManager.GetInstance().CheckMoney((YMStoreBuyType)UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()))
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);		
			return ;
		}


		long Uniuqeid = YMBagManager.GetInstance().GetItemUniqueIDToItemType(YMPacket.YMItemType.YMIT_RECHARGE_ITEM, 1);

		YMBagItemObject Object = YMBagManager.GetInstance().GetBagItem(Uniuqeid);
		if(Object == null)
			return;

		// Refuses purchases that would take stamina past 10000. For example, 9950 plus 100 gives
		// 10050, which is refused.
		if(Object.ItemCount + _AddStamina > 10000)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9029, "행동력이 이미 최대치 입니다.", YMLanguageType.Language),false);
			return;
		}		

		YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), 
			YMDataManager.GetInstance().GetString(9031, "정말로 구입하시겠습니까?", YMLanguageType.Language), BuyStamina, null, false);
	}

	void BuyStamina(GameObject Object)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);

		YMPacket.YMMMPacketBuyItem BuyItem = new YMPacket.YMMMPacketBuyItem();
		BuyItem.m_ItemID = _BuyItemID;
		BuyItem.m_ItemCount = 1;

		YMPacket.YMMMPacketBuyItemAck BuyItemAckPacket = new YMPacket.YMMMPacketBuyItemAck();		
		MonoSingleton<YMMMServer>.Instance.Send(BuyItem,BuyItemAckPacket,BuyItemResult);
	}

	public void BuyItemResult(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);


		// On timeout the reply is not read. YMMMTimeOut.AddScheduleUserItemList is called instead
		// and the UI is not refreshed.
		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}


		YMMMPacketBuyItemAck BuyItemAck = PacketBase as YMMMPacketBuyItemAck;
		// The shared shop handler applies the result before this popup logs and refreshes.
		YMNetworkShop.BuyItemResult(BuyItemAck);		

		if(BuyItemAck.m_Result == YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS)
		{
			//IGA 로그 저장
			YMIgawManager.Retention(YMIGADefine.BuyStamina, _BuyItemID.ToString());
		}
		

		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if(ItemTable != null)
		{
			_BuyItemID = YMGlobalFunc.GetBuyItemID(ItemTable, _BuyItemID);		
			// Refreshes the price, stamina amount and cash labels after the purchase.
			UpdateUI();
		}	
	}
	
	
	//무료로 모아 행동력 채우기	
	public void FreeStaminaClick()
	{
		YMDebug.Log(YMLogType.YMLOGTYPE_DEBUG,"FreeStaminaClick");
		YMAdPopcon.GetInstance().OpenOfferwall();
	}

	/// <summary>
	/// Runs every frame. The ad button is disabled once 25 uses are recorded, and otherwise only
	/// within 90 s of ShowBuffTime, when the remaining minutes and seconds are appended. These
	/// labels are fixed text, not string-table lookups.
	/// </summary>
	void Update()
	{

		int UseBuffCount = _UIBuffCommon.GetBuffCount(99);
		int Count = 25 - UseBuffCount;
		if(Count <= 0)
		{
			ShowAdButton.isEnabled = false;
			ShowAdButtionLabel.text = "+100 충전\n 광고로 충전하기";
			return;
		}
		
		//시간만 비교해라		
		bool EnableBuffButton = true;
		// Stays zero when no grant has happened, and is shown only while the button is disabled.
		TimeSpan diffTime = new TimeSpan();

		if(YMUserDataManager.GetInstance().ShowBuffTime == DateTime.MinValue)
		{
			EnableBuffButton = true;
		}
		else
		{	
			DateTime ShowTime = YMUserDataManager.GetInstance().ShowBuffTime.AddSeconds(90);
					
			diffTime = ShowTime - DateTime.Now;
			
			if(diffTime.TotalSeconds > 0.0f)
			{
				EnableBuffButton = false;
			}
		}

		if(EnableBuffButton)
		{
			ShowAdButton.isEnabled = true;
			ShowAdButtionLabel.text = "+100 충전\n 광고로 충전하기";
		}
		else
		{
			ShowAdButton.isEnabled = false;
			ShowAdButtionLabel.text = string.Format("+100 충전\n 광고로 충전하기 ({0}:{1} 남음)",diffTime.Minutes, diffTime.Seconds );
		
		}
		

	}

	//광고 CostButton클릭
	public void ShowAdStaminaClick()
	{
		// Goes through UseStaminaBuff, which has its own 1000-stamina check and the same cooldown.
		_UIBuffCommon.UseStaminaBuff();
	}

	public void CashPlusClick()
	{	
		// This popup closes before the cash shop opens on its cash tab.
		ClosePopup();
		
		YMUICashShopPopupInfo PopupInfo = new YMUICashShopPopupInfo();
		
		PopupInfo.SelectTab = YMCashShopTab.CASH;
		
		YMUIPopupManager.GetInstance().Popup(PopupInfo);
	}
}
