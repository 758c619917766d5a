/*
 * Draws one filled material slot of the mineral level-up tab and removes it from the tab when
 * clicked. Update redraws from the shared info object every frame, so a changed MaterialItemCount
 * shows up without calling Initialize again.
 */
using UnityEngine;

public class YMUIMineralEnchantMaterialObject : MonoBehaviour 
{
	public YMUIMaterialObject UIMaterialObject = null;

	private YMUIMineralEnchantTabLevelUp _UIMineralEnchantTabLevelUp = null;
	private YMUIMineralEnchantMaterialItemInfo _UIMineralEnchantMaterialItemInfo = null;

	public void Initialize(YMUIMineralEnchantTabLevelUp UIMineralEnchantTabLevelUp,
		YMUIMineralEnchantMaterialItemInfo UIMineralEnchantMaterialItemInfo)
	{
		_UIMineralEnchantTabLevelUp = UIMineralEnchantTabLevelUp;
		_UIMineralEnchantMaterialItemInfo = UIMineralEnchantMaterialItemInfo;

		UIMaterialObject.SetText(YMDataManager.GetInstance().GetString(1410, "선택 개수", YMLanguageType.Language));
	}
	
	void Update()
	{
		if(_UIMineralEnchantMaterialItemInfo == null)
		{
			return;
		}

		YMBagItemObject BagItemObject = _UIMineralEnchantMaterialItemInfo.BagItemObject;
		int ItemID = BagItemObject.ItemID;
		int ItemCount = _UIMineralEnchantMaterialItemInfo.MaterialItemCount;
		
		// The slot shows the chosen material count, not the bag's stack count.
		UIMaterialObject.SetItem(ItemID, ItemCount);

		if(BagItemObject.ItemTableData.ItemType == YMPacket.YMItemType.YMIT_MINERAL)
		{
			UIMaterialObject.UIIconObject.SetItemGrade(BagItemObject.ItemTableData.Grade, true);
			UIMaterialObject.UIIconObject.SetItemLevelExp(BagItemObject.ItemTableData.Grade, BagItemObject.Exp, true);
		}
		else
		{
			UIMaterialObject.UIIconObject.SetItemGrade(BagItemObject.ItemTableData.Grade, false);
			UIMaterialObject.UIIconObject.SetItemLevelExp(BagItemObject.ItemTableData.Grade, BagItemObject.Exp, false);
		}

	}

	public void ItemClick()
	{
		// 등록된 아이템 제거
		if(_UIMineralEnchantMaterialItemInfo == null)
		{
			return;
		}

		// The info instance given to Initialize is passed back unchanged.
		_UIMineralEnchantTabLevelUp.RemoveMaterialItem(_UIMineralEnchantMaterialItemInfo);
	}
}
