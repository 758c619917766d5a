/*
 * Describes the sell popup, which carries the selected bag item and sets IsCreateMultiPopup.
 */
using UnityEngine;

public class YMUISellPopupInfo : YMUIPopupInfo 
{
	public YMBagItemObject SelectItemInfo = null;
	public YMUISellPopupInfo() : 
		base(Shared.YMPopupType.YMPT_SELL, YMUIPopupLayer.DEFAULT)
	{
		IsCreateMultiPopup = true;
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupSellPrefab;
	}
}
