/*
 * Describes the rank reward popup: its type, default layer and prefab.
 */
using UnityEngine;

public class YMUIRankRewardPopupInfo : YMUIPopupInfo 
{
	public YMUIRankRewardPopupInfo() : 
		base(Shared.YMPopupType.YMPT_RANK_REWARD, YMUIPopupLayer.DEFAULT)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupRankRewardPrefab;
	}
}
