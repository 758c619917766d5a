/*
 * Describes the bag popup: its type, middle layer and the prefab taken from the global UI.
 */
using UnityEngine;

public class YMUIBagPopupInfo : YMUIPopupInfo {

	public YMUIBagPopupInfo()
		: base(Shared.YMPopupType.YMPT_BAG, YMUIPopupLayer.MIDDLE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupBagPrefab;
	}
}
