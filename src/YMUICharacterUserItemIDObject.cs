/*
 * Shows the icon of the item equipped in one user equip slot, or DefaultItemID when the slot is
 * empty. Start creates the icon child and draws it. OnEnable redraws whenever the object is
 * activated again. ItemClick opens the item popup for this slot's equip type.
 */
using UnityEngine;

using Shared;
using YMPacket;
using YMDebugDLL;

// <유저 ID 장비 오브젝트> 
public class YMUICharacterUserItemIDObject : MonoBehaviour 
{
	public int DefaultItemID = 0;												// 기본도구 ID
	public YMUserEquipType UserEquipType = YMUserEquipType.YMUET_ITEM_MAX;			// 유저 장비 타입

	private YMUIIconObject _UIIconObject = null;

	// [초기화] 
	public void Start()
	{
		GameObject iconObject = NGUITools.AddChild(this.gameObject, YMGlobalUI.GetInstance().IconObjectPrefab);
		_UIIconObject = iconObject.GetComponent<YMUIIconObject>();
		
		UpdateItem();
	}
	
	// [상태가 바뀔때] 
	void OnEnable()
	{
		// On first activation OnEnable runs before Start, when the icon does not exist yet; Start
		// draws in that case.
		if(_UIIconObject == null)
			return;
		
		UpdateItem();
	}

	// [아이템 갱신] 
	void UpdateItem()
	{
		YMUserInfo userInfo = YMUserDataManager.GetInstance().UserInfo;

		// The slot type, cast to byte, is the index into the user's equip array.
		long itemUniqueID = userInfo.EquipItem[(byte)UserEquipType];
		YMBagItemObject item = YMBagManager.GetInstance().GetBagItem(itemUniqueID);
		if(item != null)
		{
			_UIIconObject.SetItem(item.ItemID, (int)item.ItemCount, (int)((byte)item.EnchantCount), true, false);
			_UIIconObject.SetItemGrade(item.ItemTableData.Grade, true);
			_UIIconObject.SetItemLevel(item.ItemTableData.ItemLevel, true);
		}
		else
		{
			// With an empty slot, the default item is drawn with no count, grade or level.
			_UIIconObject.SetItem(DefaultItemID, 0, 0, false, true);
			_UIIconObject.SetItemGrade(YMItemGrade.GRADE_NONE, false);
			_UIIconObject.SetItemLevel(0, false);
		}
	}
	
	// [아이템 클릭] 
	public void ItemClick()
	{
		YMDebug.Log(YMLogType.YM_LOG_WARNING, "YMUserItemObject ItemClick");
		
		YMUIItemPopupInfo itemPopupInfo = new YMUIItemPopupInfo();
		itemPopupInfo.EquipType = YMGlobalFunc.GetUserEquipTypeToEquipType(UserEquipType);
		YMUIPopupManager.GetInstance().Popup(itemPopupInfo);
	}
}
