using UnityEngine;
using Shared;

/// <summary>
/// 아이템 획득 팝업 정보 클래스
/// </summary>
public class YMUIMiniMessageBoxItemInfo : YMUIPopupInfo
{
	public int							ItemID;				//!< 획득 아이템 ID
	public int							ItemCount;			//!< 획득 아이템 수량
	public string						Message;			//!< 내용 (예: 횡이동광선 2일 획득)
	
	/// <summary>
	/// 전제 설정 생성자
	/// </summary>
	public YMUIMiniMessageBoxItemInfo() : base (YMPopupType.YMPT_MINI_MESSAGEBOX_ITEM,
	                                         YMUIPopupLayer.DEFAULT)
	{
		//타켑으로 처리할 일 때 툴바가 보이도록, 처리
		if (IsTopmost)
		{
			PopupLayer = YMUIPopupLayer.TOPMOST;
		}
		
		UIPoupPrefab = YMGlobalUI.GetInstance().MiniMessageBoxItemPrefab;
	}
}

/// <summary>
/// 아이템 획득 팝업 클래스
/// </summary>
public class YMUIMiniMessageBoxItem : YMUIPopup
{
	public UILabel							MessageLable;	//!< 획득 내용 레이블
	public YMUIIconObject						UIIconObject;	//!< 획득 아이템 UI
	private YMUIMiniMessageBoxItemInfo		_UIMessageBoxItemInfo;
	private YMItemTable.ItemTableData		_ItemTableData;

	/// <summary>
	/// 초기화
	/// </summary>
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIMessageBoxItemInfo = UIPopupInfo as YMUIMiniMessageBoxItemInfo;
		MessageLable.text = _UIMessageBoxItemInfo.Message;

		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if (ItemTable == null)
		{
			return;
		}
		
		// With an unknown item ID, no icon is ever set, yet the message still shows.
		if (ItemTable.TableData.ContainsKey(_UIMessageBoxItemInfo.ItemID) == false)
		{
			return;
		}
		
		_ItemTableData = ItemTable.TableData[_UIMessageBoxItemInfo.ItemID];
	}
	
	/// <summary>
	/// Reapplies the icon every frame, so changes to the icon object are overwritten.
	/// </summary>
	void Update()
	{
		if (_ItemTableData == null)
		{
			return;
		}

		// Minerals show their grade and level; other items hide both and pass true for the fourth
		// SetItem argument.
		if (_ItemTableData.ItemType == YMPacket.YMItemType.YMIT_MINERAL)
		{
			UIIconObject.SetItem(_ItemTableData.ItemID,
			                     _UIMessageBoxItemInfo.ItemCount,
			                     0, false, false);
			UIIconObject.SetItemGrade(_ItemTableData.Grade, true);
			UIIconObject.SetItemLevelExp(_ItemTableData.Grade, 0, true);
		}
		else
		{
			UIIconObject.SetItem(_ItemTableData.ItemID,
			                     _UIMessageBoxItemInfo.ItemCount,
			                     0, true, false);
			UIIconObject.SetItemGrade(YMItemGrade.GRADE_NONE, false);
			UIIconObject.SetItemLevelExp(YMItemGrade.GRADE_NONE, 0, false);
		}
	}

	/// <summary>
	/// Destroys the object directly instead of using the base close steps.
	/// </summary>
	protected override void DestoryPopup()
	{
		Destroy(gameObject);
	}
}
