/*
 * Offers the next bag-size upgrade for purchase. Initialize finds the bag-expansion item one level
 * above the user's bag level and looks up in the change table how much space it adds. It then
 * shows that space and the price. BagExtendClick checks the user's money and sends a buy request,
 * and BagExtendResult passes the reply to the shop handler and closes the popup.
 */
using UnityEngine;
using Shared;
using System.Collections.Generic;
using YMPacket;
using YMDebugDLL;

public class YMUIBagExtendPopup : YMUIPopup {
	
	private YMUIBagExtendPopupInfo		_UIBagExtendPopupInfo;

	public YMItemTable.ItemTableData	BuyItemTableData;
	public UILabel						BagExtendDescLabel;
	public UILabel						CancelButtonTextLabel;
	public YMUIBuyTypeObject			UIBuyTypeObject;
	YMItemTable.ItemTableData			_BagItemTableData = null;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIBagExtendPopupInfo = UIPopupInfo as YMUIBagExtendPopupInfo;

		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1120,"증가",YMLanguageType.Language));
		CancelButtonTextLabel.text = YMDataManager.GetInstance().GetString(1200,"닫기",YMLanguageType.Language);

		// 필요한 데이터 체크

		YMItemTable ItemTable = YMDataManager.GetInstance().GetData( YMDataTable.YMDT_ITEM ) as YMItemTable;
		if( ItemTable == null)
		{
			return ;
		}

		int BagLevel = YMUserDataManager.GetInstance().UserInfo.BagLevel;

		foreach( KeyValuePair< int, YMItemTable.ItemTableData > BagValue in ItemTable.TableData )
		{
			if( BagValue.Value.StoreType != YMStoreType.STORE_BAG_EXPAND )
				continue;
		
			// Only an item exactly one level above the current bag level qualifies, so bag level 3
			// picks the level-4 expansion item; if no item matches, the description and price are
			// left unset.
			if( BagValue.Value.ItemLevel == ( BagLevel + 1 ) )
			{
				BuyItemTableData = BagValue.Value;
				break;
			}
		}

		if( BuyItemTableData == null )
		{
			// 구매 가능한 ITEM 이 없습니다.
			return;
		}

		YMChangeBuyItemTable ChangeItemTable = YMDataManager.GetInstance().GetData( YMDataTable.YMDT_CHANGE_ITEM ) as YMChangeBuyItemTable;
		if( ChangeItemTable.TableData.ContainsKey(BuyItemTableData.ItemID) == false )
		{
			return;
		}

		// This reads the same table entry as BuyItemTableData, but it is assigned only after the
		// change-table check passes, which BagExtendClick relies on.
		_BagItemTableData = ItemTable.TableData[ BuyItemTableData.ItemID ];

		int ChangeSpace = ChangeItemTable.TableData[ BuyItemTableData.ItemID ].ChangeValue;

		string ReplaceString = YMDataManager.GetInstance().GetString(1121,"가방 용량이 {0:D} 증가 됩니다. \n 증가 시키겠습니까? \n 소모 금액 {1:s}",YMLanguageType.Language);
		// The price is formatted with thousands separators, so 12500 becomes "12,500", and it
		// fills the second slot as a string.
		string ReplaceText = string.Format(ReplaceString,ChangeSpace,_BagItemTableData.StoreBuyValue.ToString("#,##0") );
		BagExtendDescLabel.text = ReplaceText;
		UIBuyTypeObject.SetBuyType((YMStoreBuyType)_BagItemTableData.StoreBuyType, _BagItemTableData.StoreBuyValue);
	}

	public void BagExtendClick()
	{
		// Checks BuyItemTableData and _BagItemTableData, since the money check below reads
		// _BagItemTableData, which is set only when the change-table entry was found.
		if(BuyItemTableData == null || _BagItemTableData == null)
		{
			ClosePopup();
			return;
		}

		// When the money check fails, a message is shown and the popup stays open.
		if( !YMUserDataManager.GetInstance().CheckMoney( (YMStoreBuyType)_BagItemTableData.StoreBuyType, _BagItemTableData.StoreBuyValue ) )
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString(9019,"금액이 부족합니다.",YMLanguageType.Language),false);
			return;
		}
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
		YMMMPacketBuyItem BuyItem = new YMMMPacketBuyItem();
		BuyItem.m_ItemID = (int)BuyItemTableData.ItemID;
		BuyItem.m_ItemCount = 1;
		YMMMPacketBuyItemAck BuyItemAck = new YMMMPacketBuyItemAck();
		MonoSingleton<YMMMServer>.Instance.Send(BuyItem, BuyItemAck, BagExtendResult);
	}

	/// <summary>
	/// On a timeout the overlay is hidden but the popup stays open; otherwise the reply is applied
	/// before the popup closes.
	/// </summary>
	public void BagExtendResult(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		if( TimeOut == true )
		{
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}
		
		YMMMPacketBuyItemAck BuyItemAck = PacketBase as YMMMPacketBuyItemAck;
		YMNetworkShop.BuyItemResult(BuyItemAck);
		
		ClosePopup();
	}
}
