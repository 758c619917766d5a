/*
 * Lets the player buy or extend a timed chat-color item (item 97) and choose a color while the
 * item is active. Initialize sets the buy or extend label from the bag item's expiry and forces
 * the toggles' visibility once. A one-second coroutine then re-reads the bag item, updates the
 * remaining time and shows or hides the toggles when that state changes. The chosen toggle index
 * is restored from PlayerPrefs on open and written back on close. Purchases go through a
 * confirmation dialog and a server request, whose reply refreshes the time display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



using Shared;
using YMPacket;
using YMDebugDLL;


////////////////////////////////////////////////////////////////////
//YMUIChangeChatColorPopupInfo
public class YMUIChangeChatColorPopupInfo : YMUIPopupInfo {
	public YMUIChangeChatColorPopupInfo() : base( YMPopupType.YMPT_CHANGE_CHAT_COLOR, YMUIPopupLayer.DEFAULT)	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupChangeChatColorPrefab;
	}
	
}
////////////////////////////////////////////////////////////////////
//YMUIChangeChatColorPopup
public class YMUIChangeChatColorPopup : YMUIPopup
{
	YMUIChangeChatColorPopupInfo _UIPopupInfo;
	
	/// <summary>
	/// Public and static, so it can be read without an instance.
	/// </summary>
	public static int ChangeChatColorItemID = 97;
	
	public UILabel TimeLabel;	
	public YMUIBuyTypeObject UIBuyTypeObject;
	
	

	YMBagItemObject _BagItemObject = null;
	YMItemTable.ItemTableData _ItemTableData;
	


	public List<UIToggle> ColorToggles;

	/// <summary>
	/// Whether the color toggles are currently shown; UpdateToggle compares against it to skip
	/// repeated work.
	/// </summary>
	bool _IsToggleActive;
	
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUIChangeChatColorPopupInfo;				
	
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if(ItemTable == null)
			return ;				
		

		// The table is indexed directly, so it must contain entry 97.
		_ItemTableData = ItemTable.TableData[ChangeChatColorItemID];
		

		UIBuyTypeObject.SetBuyType((YMStoreBuyType)_ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue);					
		


		
		_BagItemObject = YMBagManager.GetInstance().GetSameItem(ChangeChatColorItemID);
		if(_BagItemObject == null)
		{
			UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1850,"구매",YMLanguageType.Language));						

		}
		else
		{
			if(YMGlobalFunc.IsProidTimeEnd(_BagItemObject))
			{
				UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1850,"구매",YMLanguageType.Language));						
			}
			else
			{
				UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1852,"연장",YMLanguageType.Language));
								
				// Set so that the forced UpdateToggle below shows the toggles. Without
				// ForceUpdate, the equal value would be skipped and the toggles left in their
				// prefab state.
				_IsToggleActive = true;
				
			}			
		}
	
		UpdateToggle(_IsToggleActive,true);


		//아이템 남은 시간 체크
		UpdateTimeLabel();

		StartCoroutine(UpdateTime());

		// The saved index defaults to 0 and is applied only when it fits the toggle list, so an
		// index past the end is ignored.
		int Saveindex = PlayerPrefs.GetInt(SettingNames.ChangeChatColor,0);

		if(Saveindex < ColorToggles.Count)
		{
			ColorToggles[Saveindex].value = true;
		}

	}

	/// <summary>
	/// If the bag holds the item, the index of the first toggle that is on is saved, and nothing is
	/// saved when none is on. Without the item, 0 is saved. _BagItemObject reflects the latest
	/// once-a-second lookup. The method ends by calling DestoryPopup on the base.
	/// </summary>
	public override void ClosePopup ()
	{
		if(_BagItemObject != null)
		{
			for(int i=0; i<ColorToggles.Count; i++)
			{
				if(ColorToggles[i].value)
				{
					PlayerPrefs.SetInt(SettingNames.ChangeChatColor,i);
					break;
				}
			}
		}
		else
		{
			PlayerPrefs.SetInt(SettingNames.ChangeChatColor,0);

		}

		base.DestoryPopup ();
	}


	IEnumerator UpdateTime()
	{
		while(true)
		{				

			yield return new WaitForSeconds(1.0f);
			UpdateTimeLabel();
		}
	}
	
	/// <summary>
	/// Re-fetches the bag item on each call. Remaining time is RechargeStartTime, converted and
	/// shifted by the server offset, minus local now. For example, 1 day 2 h 30 min 40 s shows 1, 2
	/// and 30, dropping the seconds. A missing or expired item shows the purchase hint and hides
	/// the toggles.
	/// </summary>
	void UpdateTimeLabel()
	{
		bool IsActiveToggle = false;

		
		_BagItemObject = YMBagManager.GetInstance().GetSameItem(ChangeChatColorItemID);
		if(_BagItemObject == null || YMGlobalFunc.IsProidTimeEnd(_BagItemObject))
		{
			TimeLabel.text = YMDataManager.GetInstance().GetString(1853, "채팅 변경권 구매 후 사용 가능합니다.", YMLanguageType.Language);
		}
		else
		{
			
			
			DateTime TimeObject = YMGlobalFunc.YMInt64ToDateTime(_BagItemObject.RechargeStartTime);
            TimeObject += YMUserDataManager.GetInstance().GetServerOffectTime();			
			
			TimeSpan diffTime = TimeObject - DateTime.Now;		
			
			//아이템 남은 시간 체크
			IsActiveToggle = true;	
			TimeLabel.text = string.Format(YMDataManager.GetInstance().GetString(1854, "남은 시간: {0}일 {1}시간 {2}분", YMLanguageType.Language), diffTime.Days, diffTime.Hours, diffTime.Minutes);
		}
		
		
		UpdateToggle(IsActiveToggle);
		
		
	}
	
	
	
	/// <summary>
	/// Skips when the state is unchanged unless forced; otherwise it sets every toggle's GameObject
	/// active or inactive to match.
	/// </summary>
	void UpdateToggle(bool IsActive, bool ForceUpdate = false)
	{
		if(!ForceUpdate && _IsToggleActive == IsActive)
			return; // 기존 값과 같으면 처리 할 필요 없음
			
		_IsToggleActive = IsActive;

		

		for(int i=0; i<ColorToggles.Count; i++)
		{
			if(_IsToggleActive)
			{
				ColorToggles[i].gameObject.SetActive(true);
			}
			else
			{
				ColorToggles[i].gameObject.SetActive(false);
			}
		}
	}
	
	
	/// <summary>
	/// Funds are checked against the item-table price before the confirmation dialog opens.
	/// </summary>
	public void BuyItemClick()
	{				
		//buyafter 확인 메시지 출력

		if(!YMUserDataManager.GetInstance().CheckMoney((YMStoreBuyType)_ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue))
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);		
			return ;
		}


		YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), 
			YMDataManager.GetInstance().GetString(9031, "정말로 구입하시겠습니까?", YMLanguageType.Language), BuyItem, null, false);
	}

	void BuyItem(GameObject Object)
	{

		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);

		YMPacket.YMMMPacketBuyItem BuyItem = new YMPacket.YMMMPacketBuyItem();
		BuyItem.m_ItemID = _ItemTableData.ItemID;
		BuyItem.m_ItemCount = 1;

		YMPacket.YMMMPacketBuyItemAck BuyItemAckPacket = new YMPacket.YMMMPacketBuyItemAck();		
		MonoSingleton<YMMMServer>.Instance.Send(BuyItem,BuyItemAckPacket,BuyItemResult);
	}

	public void BuyItemResult(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{

		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);


		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}


		YMMMPacketBuyItemAck BuyItemAck = PacketBase as YMMMPacketBuyItemAck;
		// The shared shop handler applies the reply first. The time label is then refreshed for
		// every reply, successful or not, and only a success is logged.
		YMNetworkShop.BuyItemResult(BuyItemAck);			

		//아이템 남은 시간 갱신
		UpdateTimeLabel();
		
		if(BuyItemAck.m_Result == YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS)
		{
			//IGA 로그 저장
			YMIgawManager.Retention(YMIGADefine.BuyChat, BuyItemAck.m_ItemID.ToString());
		}
	}
}
