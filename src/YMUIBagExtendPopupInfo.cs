/*
 * Describes the bag-extension popup: its type, default layer and the prefab taken from the global
 * UI.
 */
using UnityEngine;
using Shared;

public class YMUIBagExtendPopupInfo : YMUIPopupInfo {

	public YMUIBagExtendPopupInfo()
		:base(Shared.YMPopupType.YMPT_BAG_EXTEND, YMUIPopupLayer.DEFAULT)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupBagExtendPrefab;
	}
}
