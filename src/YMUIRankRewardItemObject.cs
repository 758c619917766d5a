/*
 * Shows one tier of the ranking reward list. The tier's reward ID is looked up in the reward table
 * and the reward's item ID in the item table, and the item's localized name is fetched. One icon
 * is created on the first call and reused after that. The description either names a single rank
 * or a rank range. If either lookup fails, the method returns before any icon or text is set.
 */
using UnityEngine;
using YMCommonDLL;

public class YMUIRankRewardItemObject : MonoBehaviour 
{
	public UILabel RewardDescLabel;
	public GameObject IconParentObject;

	private YMUIRankRewardPopup _UIRankRewardPopup;
	private YMRankRewardTable.YMRankRewardTableData _RankRewardTableData;

	private YMUIIconObject _UIIconObject;

	public void Initialize(YMUIRankRewardPopup UIRankRewardPopup, YMRankRewardTable.YMRankRewardTableData RankRewardTableData)
	{
		_UIRankRewardPopup = UIRankRewardPopup;
		_RankRewardTableData = RankRewardTableData;
		
		
		YMRewardTable RewardTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_REWARD) as YMRewardTable;

		if(RewardTable.TableData.ContainsKey((int)RankRewardTableData.RewardID) == false)
		{
			return;
		}

		YMRewardTable.YMRewardTableData RewardData = RewardTable.TableData[RankRewardTableData.RewardID];
		
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
		if(ItemTable.TableData.ContainsKey((int)RewardData.ItemID) == false)
		{
			return;
		}

		YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[RewardData.ItemID];
		string ItemName = YMDataManager.GetInstance().GetItemName(ItemTableData.ItemID, YMLanguageType.Language);

		if(_UIIconObject == null)
		{
			GameObject iconObject = NGUITools.AddChild(IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
			_UIIconObject = iconObject.GetComponent<YMUIIconObject>();
			// Gives the new icon this row's layer, so it belongs to the same layer as the rest of
			// the row.
			YMGlobalFunc.SetLayerRecursively(_UIIconObject.gameObject, this.gameObject.layer);
		}
		
		_UIIconObject.SetItem(RewardData.ItemID, RewardData.ItemCount, 0, true, false);
		_UIIconObject.SetItemGrade(Shared.YMItemGrade.GRADE_NONE, false);
		_UIIconObject.SetItemLevelExp(Shared.YMItemGrade.GRADE_NONE, 0, false);
		
		// Equal bounds use the single-rank string; for example, a start and end of 1 prints rank
		// 1. A tier from 4 to 10 uses the range string with both bounds.
		if(_RankRewardTableData.RankStart == _RankRewardTableData.RankEnd)
		{
			RewardDescLabel.text = string.Format(YMDataManager.GetInstance().GetString(5200, "{0}위 {1} {2}개", YMLanguageType.Language), _RankRewardTableData.RankStart, ItemName , RewardData.ItemCount);
		}
		else
		{
			RewardDescLabel.text = string.Format(YMDataManager.GetInstance().GetString(5201, "{0} ~ {1}위 {2} {3}개", YMLanguageType.Language), _RankRewardTableData.RankStart, _RankRewardTableData.RankEnd, ItemName , RewardData.ItemCount);
		}
	}
}
