/*
 * Fills the rank reward popup with one reward row per entry of the rank reward table. Each row is
 * created under the grid and initialized with its table entry.
 */
using UnityEngine;
using YMCommonDLL;
using YMPacket;

public class YMUIRankRewardPopup : YMUIPopup 
{
	private YMUIRankRewardPopupInfo _UIPopupInfo;
	
	public GameObject RankRewardItemObjectPrefab;
	public UIGrid RankReardParentObject;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUIRankRewardPopupInfo;
		
		UpdateItems();
	}

	void UpdateItems()
	{
		YMRankRewardTable DayTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_RANK_REWARD) as YMRankRewardTable;

		// Rows are added on every call without clearing old ones; Initialize calls this once.
		for(int i = 0; i < DayTable.TableData.Count; i++)
		{
			GameObject freeRewardObject = NGUITools.AddChild(RankReardParentObject.gameObject, RankRewardItemObjectPrefab);
			YMUIRankRewardItemObject FreeRewardItem = freeRewardObject.GetComponent<YMUIRankRewardItemObject>();
			FreeRewardItem.Initialize(this, DayTable.TableData[i]);
		}
	}
}
