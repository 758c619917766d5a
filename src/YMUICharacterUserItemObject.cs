/*
 * Shows the item equipped in one user equip slot, with a level derived from its grade and
 * experience. The background sprite appears only when the slot is empty. Start creates the icon,
 * OnEnable redraws when the object is activated again, and ItemClick opens the mineral popup for
 * the slot's equip type.
 */
using UnityEngine;

using Shared;
using YMPacket;

// <유저 장비 오브젝트> 
public class YMUICharacterUserItemObject : MonoBehaviour 
{
	public YMUserEquipType UserEquipType = YMUserEquipType.YMUET_ITEM_MAX;			// 유저 장비 타입
	public UISprite BGSprite = null;															// BG 스프라이트

	private YMUIIconObject _UIIconObject = null;

	// [초기화] 
	void Start()
	{
		GameObject iconObject = NGUITools.AddChild(this.gameObject, YMGlobalUI.GetInstance().IconObjectPrefab);
		_UIIconObject = iconObject.GetComponent<YMUIIconObject>();
		
		UpdateItem();
	}
	
	// [활성화, 비활성화] 
	void OnEnable()
	{
		// Skips the first activation, which comes before Start creates the icon.
		if(_UIIconObject == null)
			return;
		
		UpdateItem();
	}

	// [아이템 정보 갱신] 
	void UpdateItem()
	{
		YMUserInfo userInfo = YMUserDataManager.GetInstance().UserInfo;
		
		long itemUniqueID = userInfo.EquipItem[(byte)UserEquipType];
		YMBagItemObject item = YMBagManager.GetInstance().GetBagItem(itemUniqueID);
		if(item != null)
		{
			_UIIconObject.SetItem(item.ItemID, (int)item.ItemCount, (int)((byte)item.EnchantCount), false, false);
			_UIIconObject.SetItemGrade(item.ItemTableData.Grade, true);
			_UIIconObject.SetItemLevelExp(item.ItemTableData.Grade, item.Exp, true);
			_UIIconObject.SetParticleScale(1.3f);
			// The background is hidden while an item fills the slot and shown again when it is
			// empty.
			BGSprite.gameObject.SetActive(false);
		}
		else
		{
			_UIIconObject.SetItem(0, 0, 0, false, false);
			_UIIconObject.SetItemGrade(YMItemGrade.GRADE_NONE, false);
			_UIIconObject.SetItemLevelExp(YMItemGrade.GRADE_NONE, 0, false);
			BGSprite.gameObject.SetActive(true);
		}
	}
	
	// [아이템 클릭] 
	public void ItemClick()
	{
		YMUIMineralPopupInfo itemPopupInfo = new YMUIMineralPopupInfo();
		itemPopupInfo.EquipType = YMGlobalFunc.GetUserEquipTypeToEquipType(UserEquipType);
		YMUIPopupManager.GetInstance().Popup(itemPopupInfo);
	}
}
