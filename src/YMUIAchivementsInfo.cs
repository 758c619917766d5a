/*
 * Describes the achievements popup: its type, default layer and prefab, with multiple instances
 * allowed.
 */
using UnityEngine;

public class YMUIAchivementsInfo : YMUIPopupInfo {

	public YMBagItemObject			SelectItemInfo;

	public YMUIAchivementsInfo()
		:base(Shared.YMPopupType.YMPT_ACHIVEMENTS, YMUIPopupLayer.DEFAULT)
	{
		IsCreateMultiPopup = true;
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupAchivementsPrefab;
	}

}
