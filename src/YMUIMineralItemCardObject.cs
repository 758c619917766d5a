/*
 * Shows one owned mineral as a card in the mineral list, with enchant and equip buttons.
 * Initialize maps the item's equip type to a user equip slot and draws the card. Every frame,
 * Update compares that slot's equipped unique ID with this item's to show the equipped marker and
 * to switch the button label between equip and unequip. EquipItemClick sends an equip or unequip
 * request and shows a waiting indicator until the reply; the reply handlers apply the result to
 * user data and redraw the card.
 */
using UnityEngine;
using Shared;
using YMPacket;

public class YMUIMineralItemCardObject : MonoBehaviour
{
	public UILabel EnchantButtonTextLabel = null;
	public UILabel EquipButtonTextLabel = null;
	public UISprite EquipSprite = null;
	public UILabel EquipTextLabel = null;
	public GameObject CardParentObject = null;

	public UIButton EnchantButton = null;
	public UIButton EquipButton = null;

	/// <summary>
	/// The list popup reads this in its sort and card lookup to get each card's item.
	/// </summary>
	public YMBagItemObject _BagItemObject { get; private set; }
	private YMUIMineralPopup _UIMineralPopup = null;
	private YMUserEquipType _UserEquipType = YMUserEquipType.YMUET_ITEM0;
	private YMUIItemCardObject _UIItemCardObject = null;

	public void Initialize(YMUIMineralPopup UIMineralPopup, YMBagItemObject BagItemObject)
	{
		_UIMineralPopup = UIMineralPopup;
		_BagItemObject = BagItemObject;

		// Update and EquipItemClick both index UserInfo.EquipItem with the slot chosen here.
		_UserEquipType = YMGlobalFunc.GetEquipTypeToUserEquipType(_BagItemObject.ItemTableData.EquipType);

		EnchantButtonTextLabel.text = YMDataManager.GetInstance().GetString(1352, "강화", YMLanguageType.Language);

		if(_UIItemCardObject == null)
		{
			GameObject tempCardObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
			_UIItemCardObject = tempCardObject.GetComponent<YMUIItemCardObject>();
		}

		UpdateItem();
	}

	/// <summary>
	/// Only swaps the reference; the card's drawing changes on the next UpdateItem or Initialize.
	/// </summary>
	public void SetBagItem(YMBagItemObject BagItemObject)
	{
		if(_BagItemObject == BagItemObject)
		{
			return;
		}

		_BagItemObject = BagItemObject;
	}

	void UpdateItem()
	{
		if(_BagItemObject == null)
		{
			return;
		}

		bool IsActive = true;
		// A card whose stack count is zero or less is drawn inactive.
		if(_BagItemObject.ItemCount <= 0)
		{
			IsActive = false;
		}

		// 레벨 표시
		YMItemGrade ItemGrade = _BagItemObject.ItemTableData.Grade;
		YMItemExpTable ItemGradeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		YMItemExpTable.ItemExpTableData CurrentExpTableData = ItemGradeTable.GetExpTableDataExp(ItemGrade, _BagItemObject.Exp);

		bool IsMaxLevel = false;
		YMItemExpTable.ItemExpTableData ItemGradeData = ItemGradeTable.GetMaxLevel(ItemGrade);
		// Max level means the item's exp has reached the exp of its grade's top-level row, the
		// same row the level-up tab uses for its full check.
		if(_BagItemObject.Exp >= ItemGradeData.Exp)
		{
			IsMaxLevel = true;
		}
		
		_UIItemCardObject.SetCardItem(_BagItemObject.ItemID, CurrentExpTableData.Level, 
		                              (byte)_BagItemObject.EnchantCount, IsActive);
		_UIItemCardObject.SetCardLevel(CurrentExpTableData.Level, IsMaxLevel);
		_UIItemCardObject.SetItemCount(0, false);
	}

	void Update()
	{
		// 현재 장착중인지 보고 UI상태 변경
		long EquipItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[(byte)_UserEquipType];
		if(EquipItemUniqueID == _BagItemObject.ItemUniqueID)
		{
			EquipSprite.gameObject.SetActive(true);
			EquipTextLabel.gameObject.SetActive(true);

			EquipButtonTextLabel.text = YMDataManager.GetInstance().GetString(1354, "해제", YMLanguageType.Language);
		
		}
		else
		{
			EquipSprite.gameObject.SetActive(false);
			EquipTextLabel.gameObject.SetActive(false);

			EquipButtonTextLabel.text = YMDataManager.GetInstance().GetString(1353, "착용", YMLanguageType.Language);
		}
	}

	public void EnchantItemClick()
	{
		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_UI, "YMUIMineralItemCardObject EnchantItemClick");

		YMUIMineralEnchantPopupInfo MineralEnchantPopupInfo = new YMUIMineralEnchantPopupInfo();
		// The enchant popup opens with this card's item as its selected item.
		MineralEnchantPopupInfo.SelectBagItemObject = _BagItemObject;
		YMUIPopupManager.GetInstance().Popup(MineralEnchantPopupInfo);
	}

	public void EquipItemClick()
	{
		// An item with no positive unique ID sends no request.
		if(_BagItemObject.ItemUniqueID <= 0)
		{
			return;
		}

		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);

		long EquipItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[(byte)_UserEquipType];
		// The request kind depends on whether this item is the one in its slot right now, so the
		// same button both equips and unequips.
		if(EquipItemUniqueID != _BagItemObject.ItemUniqueID)
		{
			// 아이템 착용
			YMPacket.YMMMPacketUserEquipItemReq Req = new YMPacket.YMMMPacketUserEquipItemReq();
			Req.m_EquipItemUniqueID = _BagItemObject.ItemUniqueID;

			YMPacket.YMMMPacketUserEquipItemAck Ack = new YMPacket.YMMMPacketUserEquipItemAck();
			
			MonoSingleton<YMMMServer>.Instance.Send(Req, Ack, EquipItemAck);
		}
		else
		{
			// 아이템 해제
			YMPacket.YMMMPacketUserUnEquipItemReq Req = new YMPacket.YMMMPacketUserUnEquipItemReq();
			Req.m_UnEquipItemUniqueID = _BagItemObject.ItemUniqueID;

			YMPacket.YMMMPacketUserUnEquipItemAck Ack = new YMPacket.YMMMPacketUserUnEquipItemAck();
			
			MonoSingleton<YMMMServer>.Instance.Send(Req, Ack, UnEquipItemAck);
		}

		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_UI, "YMUIMineralItemCardObject EquipItemClick");
	}

	void EquipItemAck(bool TimeOut, YMPacketBase PacketBase)
	{
		// The waiting indicator is hidden first, so it also goes away on timeout; a timeout only
		// schedules a user-info refresh and skips applying the reply.
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
		
		if(TimeOut == true)
		{
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}

		YMPacket.YMMMPacketUserEquipItemAck Ack = PacketBase as YMPacket.YMMMPacketUserEquipItemAck;
		YMNetworkUserInfo.UserEquipItemAck(Ack);
		UpdateItem();
	}

	public void UnEquipItemAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);

		if(TimeOut == true)
		{
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}

		YMPacket.YMMMPacketUserUnEquipItemAck Ack = PacketBase as YMPacket.YMMMPacketUserUnEquipItemAck;
		YMNetworkUserInfo.UserUnEquipItemAck(Ack);
		UpdateItem();
	}
}
