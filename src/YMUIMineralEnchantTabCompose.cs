using UnityEngine;
using System.Collections.Generic;
using YMDebugDLL;
using YMPacket;
using Shared;

/// <summary>
/// Compose tab of the mineral enchant popup. It shows the merge result, the current mineral and the
/// material mineral as cards, and sends the compose request. Initialize must run before the first
/// Update, because Update reads the popup reference set there.
/// </summary>
public class YMUIMineralEnchantTabCompose : MonoBehaviour 
{
	/// <summary> 광물 강화팝업 객체 </summary>
	private YMUIMineralEnchantPopup	_UIMineralEnchantPopup			= null;

	/// <summary> 합성 카드 표시 부모 게임 객체 </summary>	
	public GameObject 				ComposeCardParentObject			= null;
	
	/// <summary> 현재 카드 표시 부모 게임 객체 </summary>	
	public GameObject 				CurrentCardParentObject			= null;
	
	/// <summary> 재료 아이템 표시 부모 게임 객체(선택완료) </summary>	
	public GameObject 				MaterialCardParentObject		= null;
	
	/// <summary> 재료 아이템 표시 부모 게임 객체(미선택) </summary>	
	public GameObject 				EmptyCardMaterialObject			= null;

	/// <summary> 가격표시UI </summary>
	public YMUIBuyTypeObject 		UIBuyTypeObject					= null;

	/// <summary> 광물 합성 입력 정보 </summary>	
	private YMComposeTable.YMComposeTableData _ComposeTableData 	= null;
	
	/// <summary> 선택된 재료 아이템 </summary>	
	private YMBagItemObject 		_MaterialItemObject				= null;
	
	/// <summary> 선택된 재료 아이템 아이디 </summary>	
	private int 					_MaterialItemID					= 0;
	
	/// <summary> 선택 아이템 정보 </summary>	
	private bool 					_IsEquipItem					= false;
	
	/// <summary> 카드 형태로 생성된 아이템 객체 </summary>	
	private YMUIItemCardObject 		_UIItemCardObject				= null;
	
	/// <summary> 카드 형태로 생성된 현재 아이템 객체 </summary>	
	private YMUIItemCardObject 		_CurrentItemCardObject			= null;
	
	/// <summary> 카드 형태로 생성된 재료 아이템 객체 </summary>	
	private YMUIItemCardObject 		_MaterialItemCardObject			= null;

	/// <summary>
	/// 광물 합성 카드 초기화
	/// </summary>
	public void Initialize(YMUIMineralEnchantPopup UIMineralEnchantPopup)
	{
		// The popup must be stored first, because Reset below reads the selected item through it.
		_UIMineralEnchantPopup = UIMineralEnchantPopup;
		
		// 광물 아이템 카드 객체 체크
		if(_UIItemCardObject == null)
		{
			// Each card is created only once, so calling Initialize again reuses the existing card
			// objects instead of adding duplicate children.
			GameObject obj = NGUITools.AddChild(ComposeCardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
			_UIItemCardObject = obj.GetComponent<YMUIItemCardObject>();
		}
		
		// 현재 광물 아이템 카드 객체 체크
		if(_CurrentItemCardObject == null)
		{
			GameObject obj = NGUITools.AddChild(CurrentCardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
			_CurrentItemCardObject = obj.GetComponent<YMUIItemCardObject>();
		}
		
		// 재료 아이템 카드 객체 체크
		if(_MaterialItemCardObject == null)
		{
			GameObject obj = NGUITools.AddChild(MaterialCardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
			_MaterialItemCardObject = obj.GetComponent<YMUIItemCardObject>();
		}
		
		// 초기화 시작
		Reset();

		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1450, "합성", YMLanguageType.Language));
	}

	/// <summary>
	/// 광물 합성 카드 초기화
	/// </summary>
	public void Reset()
	{
		// With no selected mineral, Reset keeps the previous table row and material choice
		// unchanged.
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return;
		// The row is found by the selected item's ID, not by its unique ID, so any copy of the
		// same mineral maps to the same compose row.
		_ComposeTableData = GetComposeTableData(bagItemObject.ItemID);
		_MaterialItemObject = null;
		if(_ComposeTableData != null)
		{
			// Slot 1 of NeedItemID is taken as the default material ID, and a bag item with that
			// ID is preselected. When the bag holds none, the material stays null until the user
			// picks one.
			_MaterialItemID		= _ComposeTableData.NeedItemID[1];
			_MaterialItemObject = YMBagManager.GetInstance().GetSameItem(_MaterialItemID);
		}
		else
		{
			_MaterialItemID		= 0;
			_MaterialItemObject	= null;
		}
	}
	
	/// <summary>
	/// 선택된 아이템에 맞는 합성표 정보를 가져온다.
	/// </summary>
	/// <returns>The compose table data.</returns>
	/// <param name="MaterialItemID">Material item I.</param>
	private YMComposeTable.YMComposeTableData GetComposeTableData(int MaterialItemID)
	{
		YMComposeTable composeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if (composeTable == null)
			return null;

		// The first mineral-type row wins. If the same ID appears in several rows, which row is
		// returned depends on the dictionary's enumeration order.
		foreach(KeyValuePair<int, YMComposeTable.YMComposeTableData> compoeTablePair in composeTable.TableData)
		{
			YMComposeTable.YMComposeTableData elem = compoeTablePair.Value;
			if(elem.ComposeType != YMComposeType.YMCOM_MINERAL)
				continue;
			
			// Only the first 6 NeedItemID slots are searched, so NeedItemID must hold at least 6
			// entries or indexing throws.
			for(int i=0; i<6; ++i)
			{
				if(elem.NeedItemID[i] == MaterialItemID)
				{
					return elem;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if(YMDataManager.GetInstance() == null)
			return;
		
		// 현재 선택되어진 광물.
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if (bagItemObject == null)
			return;

		YMItemGrade itemGrade = bagItemObject.ItemTableData.Grade;
		YMItemExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		YMItemExpTable.ItemExpTableData expTableData = expTable.GetExpTableDataExp(itemGrade, bagItemObject.Exp);

		bool isMaxLevel = false;
		YMItemExpTable.ItemExpTableData maxExpTableData = expTable.GetMaxLevel(itemGrade);
		// Max level means the current exp is at or above the top level's threshold, so overflow
		// exp still counts as max.
		if(bagItemObject.Exp >= maxExpTableData.Exp)
		{
			isMaxLevel = true;
		}

		// 합성 결과 2~5성 카드 정보
		if(_ComposeTableData != null)
		{
			// The result card always shows level 1, and it carries over the selected item's
			// enchant count.
			_UIItemCardObject.SetCardItem(_ComposeTableData.ItemID, 1, (byte)bagItemObject.EnchantCount, true);
			_UIItemCardObject.SetCardLevel(1, false);
			_UIItemCardObject.SetItemCount(0, false);
		}
		_CurrentItemCardObject.SetCardItem(bagItemObject.ItemID, expTableData.Level, (byte)bagItemObject.EnchantCount, true);
		_CurrentItemCardObject.SetCardLevel(expTableData.Level, isMaxLevel);
		_CurrentItemCardObject.SetItemCount(0, false);
		if(isMaxLevel)
			_CurrentItemCardObject.LevelMaxParticle.gameObject.SetActive(true);
		else
			_CurrentItemCardObject.LevelMaxParticle.gameObject.SetActive(false);

		// 재료 아이템의 정보 표시
		if(_MaterialItemObject != null)
		{
			MaterialCardParentObject.gameObject.SetActive(true);
			EmptyCardMaterialObject.SetActive(false);

			isMaxLevel = false;
			expTableData = expTable.GetExpTableDataExp(itemGrade, _MaterialItemObject.Exp);
			// The material is checked against the selected mineral's grade and max row. The picker
			// only offers same-grade items, but a preselected material from Reset is not
			// grade-checked here.
			if(_MaterialItemObject.Exp >= maxExpTableData.Exp)
			{
				isMaxLevel = true;
			}
			
			_MaterialItemCardObject.SetCardItem(_MaterialItemObject.ItemID, expTableData.Level, (byte)_MaterialItemObject.EnchantCount, true);
			_MaterialItemCardObject.SetCardLevel(expTableData.Level, isMaxLevel);
			_MaterialItemCardObject.SetItemCount(0, false);
		}
		else
		{
			MaterialCardParentObject.gameObject.SetActive(false);
			EmptyCardMaterialObject.SetActive(true);
		}

		if (_ComposeTableData != null)
		{
			// The price comes from the table row, and ComposeItemClick later checks the player's
			// money against this displayed value. With no row, the price shown earlier is left as
			// it was.
			UIBuyTypeObject.SetBuyType(_ComposeTableData.BuyType, _ComposeTableData.BuyValue);
		}
	}

	/// <summary>
	/// 재료 광물 선택
	/// </summary>
	public void MaterialSelectClick()
	{
		// 합성 리스트가 Null 인지 체크
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return;

		// The candidate list excludes equipped items, the selected item itself, other grades and
		// non-minerals, so a worn mineral can never be consumed as material.
		YMUICardSelectPopupInfo popupInfo = new YMUICardSelectPopupInfo();
		Dictionary<long, YMBagItemObject> bagDic = YMBagManager.GetInstance().GetBagItems();
		foreach (KeyValuePair<long, YMBagItemObject> elem in bagDic)
		{
			YMBagItemObject item = elem.Value;
			if(YMUserDataManager.GetInstance().IsEquipItem(item.ItemUniqueID))
				continue;
			if(item.ItemUniqueID == bagItemObject.ItemUniqueID)
				continue;
			// 등급 체크
			if(item.ItemTableData.Grade != bagItemObject.ItemTableData.Grade)
				continue;
			// 광물 체크
			if(item.ItemTableData.ItemType != YMItemType.YMIT_MINERAL)
				continue;
			
			popupInfo.ItmeCardList.Add(item);
		}
		
		// The popup hands the picked item back through SetMaterialItem, which only stores it; the
		// next Update then draws it.
		popupInfo.ItemSelect = SetMaterialItem;
		YMUIPopupManager.GetInstance().Popup(popupInfo);

	}

	/// <summary>
	/// 재료 아이템 선택
	/// </summary>
	/// <param name="BagItemObject">Bag item object.</param>
	private void SetMaterialItem(YMBagItemObject BagItemObject)
	{
		_MaterialItemObject = BagItemObject;
	}

	/// <summary>
	/// 합성!!!!!
	/// </summary>
	public void ComposeItemClick()
	{
		if(_ComposeTableData == null)
			return;
		
		if(_MaterialItemObject == null)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1434, "선택된 재료 아이템이 없습니다.", YMLanguageType.Language), false);
			return;
		}
		
		// The money check reads the price UI, so it depends on Update having already pushed the
		// table price into that UI.
		if(YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()) == false)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
			return;
		}

		// 합성할 아이템 체크
		YMBagItemObject bagItemObject = _UIMineralEnchantPopup.GetSelectItemObject();
		if(bagItemObject == null)
			return;
		
		// Whether the target is worn is recorded before sending, because the equip state has to be
		// restored after the reply and the target is gone by then.
		_IsEquipItem = false;
		if(YMUserDataManager.GetInstance().IsEquipItem(bagItemObject.ItemUniqueID) == true)
		{
			_IsEquipItem = true;
		}
		
		// The waiting overlay is hidden again at the start of ComposeItemAck, on both timeout and
		// reply.
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
		YMPacket.YMMMPacketComposeReq req = new YMPacket.YMMMPacketComposeReq();
		req.m_ComposeID				= _ComposeTableData.ComposeID;
		req.m_TargetItemUniqueID	= bagItemObject.ItemUniqueID;
		req.m_MaterialItemUniqueID	= _MaterialItemObject.ItemUniqueID;
		
		YMPacket.YMMMPacketComposeAck ack = new YMPacket.YMMMPacketComposeAck();
		MonoSingleton<YMMMServer>.Instance.Send(req, ack, ComposeItemAck);
	}
	
	/// <summary>
	/// 아이템 합성 완료.
	/// </summary>
	/// <param name="TimeOut"></param>
	/// <param name="PacketBase"></param>
	public void ComposeItemAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		
		if (TimeOut)
		{
			// On timeout the reply is dropped and only an item list refresh is scheduled, so the
			// client does not guess the outcome.
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}
		
		YMPacket.YMMMPacketComposeAck ack = PacketBase as YMPacket.YMMMPacketComposeAck;
		// The shared network handler applies the reply before the checks below, so the new item is
		// looked up in the bag after it has been updated.
		YMNetworkCompose.ComposeItemAck(ack);
		
		if(ack.m_Result == YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.SUCCESS)
		{
			YMBagItemObject bagItemObject = YMBagManager.GetInstance().GetBagItem(ack.m_ComposeItemUniqueID);
			if(bagItemObject != null)
			{
				// When the composed item is not in the bag, the old selection stays.
				_UIMineralEnchantPopup.SetSelectItemObject(bagItemObject);
			}
			
			// 업데이트 할 아이템이 있다면 초기화.
			_UIMineralEnchantPopup.SetInitializeTab();
			// Tabs are reinitialised and reset only after the selection points at the new item, so
			// their recomputed data follows it.
			_UIMineralEnchantPopup.Reset();
			
			// bagItemObject can be null here if the lookup above failed, and then this branch is skipped.
			if(_IsEquipItem && bagItemObject != null)
			{
				// 합성으로 새로 생긴 아이템을 장착 정보에 반영한다.
				YMPacket.YMUserEquipType equipType = YMGlobalFunc.GetEquipTypeToUserEquipType(bagItemObject.ItemTableData.EquipType);
				// YMUET_ITEM_MAX marks an equip type with no user slot, so nothing is written.
				// Otherwise the new unique ID replaces the consumed target in the worn slot,
				// client-side only.
				if(equipType != YMUserEquipType.YMUET_ITEM_MAX)
				{					
					YMUserInfo userInfo = YMUserDataManager.GetInstance().UserInfo;
					userInfo.EquipItem[(int)equipType] = bagItemObject.ItemUniqueID;
				}
			}
		}
	}
}
