/*
 * Displays one coin item in the cash shop and buys it on click. The owning popup calls Initialize
 * with an item-table row, which is stored and used to fill in the name, the level-limit note and
 * the price. ItemClick checks money, then level, then asks for confirmation. On confirmation
 * BuyItem sends a one-unit buy packet, and BuyItemResult passes the reply to YMNetworkShop; a
 * timeout instead schedules a user item list refresh.
 */
using UnityEngine;
using System;
using Shared;

public class YMUICoinItemObject : MonoBehaviour
{
	public UILabel 				ItemNameLabel								= null;
	public UILabel				LimitLabel 									= null;
	public YMUIBuyTypeObject               UIBuyTypeObject                     = null;

	private YMUICashShopPopup _UICashShopPopup		= null;
	private YMItemTable.ItemTableData _ItemTableData			= null;

	/// <summary>
	/// Must run before ItemClick; until then _ItemTableData is null and clicks are ignored.
	/// </summary>
	public void Initialize(int index, YMUICashShopPopup UICashShopPopup, YMItemTable.ItemTableData ItemTableData)
	{
		_UICashShopPopup 		= UICashShopPopup;
		_ItemTableData			= ItemTableData;

		ItemNameLabel.text		= YMDataManager.GetInstance().GetItemName(ItemTableData.ItemID, YMLanguageType.Language);
		int playerLevel = YMUserDataManager.GetInstance().UserInfo.Level;
		// The note appears only when the level is strictly below the limit; e.g. level 10 with
		// limit 15 shows the text followed by 15, while level 15 clears the label.
		if(playerLevel < _ItemTableData.BuyLevelLimit)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append(YMDataManager.GetInstance().GetString(4871,"구매 레벨 제한: ",YMLanguageType.Language));
			builder.Append(_ItemTableData.BuyLevelLimit);
			LimitLabel.text = builder.ToString();
		}
		else
			LimitLabel.text = string.Empty;


		UIBuyTypeObject.SetBuyType((YMPacket.YMStoreBuyType) _ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue );
	}

	public void ItemClick()
	{
		if(_ItemTableData == null)
			return;
		
		// Money is checked before level, so a player short on both sees only the money message.
		if(!YMUserDataManager.GetInstance().CheckMoney((YMPacket.YMStoreBuyType) _ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue))
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString( 9019, "금액이 부족합니다.", YMLanguageType.Language ), false );
			return;	
		}		

		int playerLevel = YMUserDataManager.GetInstance().UserInfo.Level;
		// The level is read again at click time rather than taken from the note set in Initialize.
		if(playerLevel < _ItemTableData.BuyLevelLimit)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString( 95, "레벨이 낮아서 구매할 수 없습니다.", YMLanguageType.Language ), false );
			return;	
		}

		YMUIPopupManager.GetInstance().MessageBoxYesOrNo( 
		                                                YMDataManager.GetInstance().GetString( 34, "알림", YMLanguageType.Language ), 
		                                                YMDataManager.GetInstance().GetString( 9031, "정말로 구입하시겠습니까?", YMLanguageType.Language ),
		                                                new YMUIPopupManager.DelegateMethod( BuyItem ), null , false
		                                                );

	}

	void BuyItem( GameObject Object )
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
		
		YMPacket.YMMMPacketBuyItem BuyItem 	= new YMPacket.YMMMPacketBuyItem();
		// The row's own ItemID is bought, with no GetBuyItemID lookup.
		BuyItem.m_ItemID	 				= _ItemTableData.ItemID;
		BuyItem.m_ItemCount					= 1;

		YMPacket.YMMMPacketBuyItemAck BuyItemAck = new YMPacket.YMMMPacketBuyItemAck();
		
		MonoSingleton<YMMMServer>.Instance.Send(BuyItem, BuyItemAck, BuyItemResult);
	}
	
	public void BuyItemResult( bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
		
		// On timeout the reply is not passed on or recorded.
		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}
		
		YMPacket.YMMMPacketBuyItemAck tp = PacketBase as YMPacket.YMMMPacketBuyItemAck;
		YMNetworkShop.BuyItemResult(tp);


		if( tp.m_Result == YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS )
		{
			// Retention is tagged with the item id from the ack, not from the stored row; no
			// labels are refreshed afterwards.
			YMIgawManager.Retention(YMIGADefine.BuyCoin, tp.m_ItemID.ToString());
		}
	}

}
