/*
 * Describes the ranking popup: its type, middle layer and prefab.
 */
using UnityEngine;

public class YMUIRankPopupInfo : YMUIPopupInfo 
{
	public YMUIRankPopupInfo() :
		base(Shared.YMPopupType.YMPT_RANK, YMUIPopupLayer.MIDDLE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupRankPrefab;
	}
}
