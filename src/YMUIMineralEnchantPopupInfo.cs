/*
 * Carries the bag item the enchant popup opens for and sets the popup's type, middle layer and
 * prefab.
 */
using UnityEngine;
using Shared;

public class YMUIMineralEnchantPopupInfo : YMUIPopupInfo
{
	public YMBagItemObject SelectBagItemObject = null;			// 처음으로 선택한 아이템

	public YMUIMineralEnchantPopupInfo()
		: base(YMPopupType.YMPT_MINERAL_ENCHANT, YMUIPopupLayer.MIDDLE)
	{
		IsCreateMultiPopup = true;
		
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupMineralEnchantPopupPrefab;
	}
}
