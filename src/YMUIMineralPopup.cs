/*
 * Lists the player's minerals for one equip type as cards and opens the card-making popup.
 * Initialize builds the cards and subscribes UpdateItems to the bag's change event, and
 * DestoryPopup removes that subscription. UpdateItems reuses pooled card objects by position,
 * creates more when needed, hides the rest and repositions the grid through MyCustomSort. During a
 * tutorial only one item ID is listed, and that item is preselected for card making.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;
using YMPacket;

public class YMUIMineralPopupInfo : YMUIPopupInfo
{
	/// <summary>
	/// Only minerals whose EquipType equals this value are listed.
	/// </summary>
	public YMEquipType EquipType = YMEquipType.YMUET_WEAPON;			// 어떤 무기 타입인지

	public YMUIMineralPopupInfo()
		: base(YMPopupType.YMPT_MINERAL, YMUIPopupLayer.MIDDLE)
	{
		IsCreateMultiPopup = true;
		
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupMineralPopupPrefab;
	}
}

public class YMUIMineralPopup : YMUIPopup
{
	YMUIMineralPopupInfo _UIPopupInfo = null;

	public UILabel TitleLabel = null;
	public GameObject CardItemObjetPrefab = null;
	public GameObject NewCardItemObjetPrefab = null;
	public UIGrid ParentObject = null;
	public UILabel ItemBookTextLabel = null;
	public UIButton NewCardButton = null;

	public UIButton CloseButton = null;

	private YMEquipType _LastEquipType = YMEquipType.YMUET_WEAPON;
	/// <summary>
	/// Card pool kept across refreshes; hidden cards stay in it for reuse.
	/// </summary>
	private List<YMUIMineralItemCardObject> _CreatedItemCardObject = new List<YMUIMineralItemCardObject>();
	private int _LastUpdateItemCount = -1;

	private bool _IsTutorial = false;
	private int _TutorialItemID = 1998;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIPopupInfo = UIPopupInfo as YMUIMineralPopupInfo;
		_IsTutorial = YMRoomManager.GetInstance().IsTutorial();

		TitleLabel.text = YMDataManager.GetInstance().GetString(1350, "광물변경", YMLanguageType.Language);
		ItemBookTextLabel.text = YMDataManager.GetInstance().GetString(1351, "광물도감", YMLanguageType.Language);

		UpdateItems();

		EventDelegate.Add(YMBagManager.GetInstance().BagChange, UpdateItems);

		ParentObject.onCustomSort = MyCustomSort;
	}

	protected override void DestoryPopup()
	{
		// The bag event is unsubscribed before base.DestoryPopup runs, so later bag changes no
		// longer call UpdateItems on this popup.
		EventDelegate.Remove(YMBagManager.GetInstance().BagChange, UpdateItems);
		base.DestoryPopup();
	}

	void UpdateItems()
	{
		Dictionary<long, YMBagItemObject> Items = YMBagManager.GetInstance().GetBagItems();

		int Index = 0;
		foreach(KeyValuePair<long, YMBagItemObject> pair in Items)
		{
			YMBagItemObject ItemObject = pair.Value;
			if(ItemObject.ItemTableData.ItemType != YMItemType.YMIT_MINERAL)
			{
				continue;
			}

			if(ItemObject.ItemTableData.EquipType != _UIPopupInfo.EquipType)
			{
				continue;
			}

			// 튜토리얼은 특정 무기만 보여준다.
			if(_IsTutorial && _TutorialItemID != ItemObject.ItemID)
			{
				continue;
			}

			// Index counts only the listed items, so card i shows the i-th matching bag entry.
			if(Index >= _CreatedItemCardObject.Count)
			{
				// 만든 버튼이 생성해둔 버튼보다 많을때 새로 만든다.
				GameObject CardItemObject = NGUITools.AddChild(ParentObject.gameObject, CardItemObjetPrefab);
				YMUIMineralItemCardObject MineralItemCardObject = CardItemObject.GetComponent<YMUIMineralItemCardObject>();
				if(MineralItemCardObject != null)
				{
					MineralItemCardObject.Initialize(this, ItemObject);
					_CreatedItemCardObject.Add(MineralItemCardObject);
				}
				else
				{
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "Create Card Item Error!! [YMUIMineralPopup::UpdateItems]");
				}
			}
			else
			{
				_CreatedItemCardObject[Index].gameObject.SetActive(true);
				_CreatedItemCardObject[Index].Initialize(this, ItemObject);
			}

			++Index;
		}

		// 나머지 버튼 숨긴다.
		for(int i=Index; i<_CreatedItemCardObject.Count; ++i)
		{
			_CreatedItemCardObject[i].gameObject.SetActive(false);
		}

		ParentObject.Reposition();
	}

	static public int MyCustomSort(Transform a, Transform b)
	{
		// Sorts cards by InvenOrder, highest first. Hidden cards score -2 and transforms without a
		// card score -1, so both fall below any card whose InvenOrder is -1 or more. Example: A at
		// 3 and B at 5 give 5.CompareTo(3) = 1, so B comes first.
		int AOrder = -1, BOrder = -1;

		YMUIMineralItemCardObject USAObject = a.GetComponent<YMUIMineralItemCardObject>();
		YMUIMineralItemCardObject USBObject = b.GetComponent<YMUIMineralItemCardObject>();

		if(USAObject != null)
		{
			if(USAObject.gameObject.activeSelf)
				AOrder = USAObject._BagItemObject.ItemTableData.InvenOrder;
			else
				AOrder = -2;
		}

		if(USBObject != null)
		{
			if(USBObject.gameObject.activeSelf)
				BOrder = USBObject._BagItemObject.ItemTableData.InvenOrder;
			else
				BOrder = -2;
		}
		
		return BOrder.CompareTo(AOrder);
	}

	public void CreateCardClick()
	{
		// 광물 카드 제작하는 팝업창 연다
		YMUIComposePopupInfo Info = new YMUIComposePopupInfo();

		Info.EquipType = _UIPopupInfo.EquipType;

		// In a tutorial the card-making popup opens with the tutorial item already chosen.
		if(_IsTutorial)
		{
			Info.SelectItemID = _TutorialItemID;
		}

		YMUIPopupManager.GetInstance().Popup(Info);
	}

	/// <summary>
	/// Returns the first visible card whose item ID matches and whose level, looked up from its
	/// exp, equals Level; returns null when no card does.
	/// </summary>
	public YMUIMineralItemCardObject GetMineralItemCardObject(int ItemID, int Level)
	{
		YMItemExpTable ItemGradeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;

		for(int i=0; i<_CreatedItemCardObject.Count; ++i)
		{
			if(_CreatedItemCardObject[i].gameObject.activeSelf == true && _CreatedItemCardObject[i]._BagItemObject.ItemID == ItemID)
			{
				YMItemGrade ItemGrade = _CreatedItemCardObject[i]._BagItemObject.ItemTableData.Grade;
				YMItemExpTable.ItemExpTableData CurrentExpTableData = ItemGradeTable.GetExpTableDataExp(ItemGrade, _CreatedItemCardObject[i]._BagItemObject.Exp);
				if(CurrentExpTableData.Level == Level)
				{
					return _CreatedItemCardObject[i];
				}
			}
		}

		return null;
	}
}
