/*
 * Shows one bag item as a material choice in the mineral level-up tab and, when clicked, adds it
 * to that tab's material slots. Initialize stores the item and the tab and creates the icon;
 * Update redraws the icon from the item every frame. ItemClick asks GetMaxItemCount how many
 * copies are still useful, then either adds one at once or opens a count picker whose OK callback,
 * SelectItem, adds the chosen count.
 */
using UnityEngine;
using Shared;

public class YMUIMineralEnchantItemObject : MonoBehaviour 
{
	public GameObject IconParentObject = null;
	public UIButton ClickButton = null;

	private YMBagItemObject _UserItemInfo = null;
	private YMUIMineralEnchantTabLevelUp _UIMineralEnchantTabLevelUp = null;
	private YMUISelectPopupInfo _UISelectPopupInfo = null;
	private YMUIIconObject _UIIconObject = null;

	public void Initialize(YMUIMineralEnchantTabLevelUp UIMineralEnchantTabLevelUp, YMBagItemObject UserItemInfo)
	{
		_UserItemInfo = UserItemInfo;
		_UIMineralEnchantTabLevelUp = UIMineralEnchantTabLevelUp;

		// The icon child is made only on the first Initialize, so a reused object keeps its one
		// icon instead of stacking new ones.
		if(_UIIconObject == null)
		{
			GameObject tempIconObject = NGUITools.AddChild(IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
			_UIIconObject = tempIconObject.GetComponent<YMUIIconObject>();
		}
	}

	void Update()
	{
		if(_UserItemInfo == null)
		{
			return;
		}

		// Mineral items pass true for the grade and level-exp flags and false as SetItem's fourth
		// argument; every other item type passes the opposite.
		if(_UserItemInfo.ItemTableData.ItemType == YMPacket.YMItemType.YMIT_MINERAL)
		{		
			_UIIconObject.SetItem(_UserItemInfo.ItemID, (int)_UserItemInfo.ItemCount, (int)(byte)_UserItemInfo.EnchantCount, false, false);		
			_UIIconObject.SetItemGrade(_UserItemInfo.ItemTableData.Grade, true);
			_UIIconObject.SetItemLevelExp(_UserItemInfo.ItemTableData.Grade, _UserItemInfo.Exp, true);
		}
		else
		{
			_UIIconObject.SetItem(_UserItemInfo.ItemID, (int)_UserItemInfo.ItemCount, (int)(byte)_UserItemInfo.EnchantCount, true, false);		
			_UIIconObject.SetItemGrade(_UserItemInfo.ItemTableData.Grade, false);
			_UIIconObject.SetItemLevelExp(_UserItemInfo.ItemTableData.Grade, _UserItemInfo.Exp, false);
		}

		_UIIconObject.SetParticleScale(1.1f);
	}

	public void ItemClick()
	{
		// 재료 칸이 가득차 있다.
		if(_UIMineralEnchantTabLevelUp.IsMaxMaterItem())
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1432, "더 이상 추가할 수 없습니다.", YMLanguageType.Language), false);
			return;
		}

		// Both -1 (no max-level row for the grade) and 0 (already at or past max exp) end in the
		// same message.
		int MaxItemCount = GetMaxItemCount();
		if(MaxItemCount <= 0)
		{
			// 최대치 아이템
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1433, "이미 최대치 입니다.", YMLanguageType.Language), false);
			return;
		}
		else if(MaxItemCount == 1)
		{
			// 바로 Add
			_UIMineralEnchantTabLevelUp.AddMerialItem(_UserItemInfo, 1);
		}
		else
		{
			// The popup info is kept in a field so SelectItem can read SelectedCount after the
			// picker closes.
			_UISelectPopupInfo = new YMUISelectPopupInfo();
			_UISelectPopupInfo.SelectItemInfo = _UserItemInfo;
			_UISelectPopupInfo.LimitMaxCount = MaxItemCount;
			_UISelectPopupInfo.OkMethod = SelectItem;
			
			YMUIPopupManager.GetInstance().Popup(_UISelectPopupInfo);
		}
	}

	void SelectItem(GameObject Object)
	{
		if(_UISelectPopupInfo == null)
		{
			return;
		}

		// Clearing the field afterwards makes a repeated OK callback do nothing.
		_UIMineralEnchantTabLevelUp.AddMerialItem(_UserItemInfo, (short)_UISelectPopupInfo.SelectedCount);
		_UISelectPopupInfo = null;
	}

	private int GetMaxItemCount()
	{
		// Counts how many of this item fit before the selected item reaches its grade's max-level
		// exp, capped at the stack size. Example: max exp 1000, anticipated 700, item exp 40,
		// count 10: the sum is 1100, over 1000, so (1000-700)/40 = 7.5 rounds up to 8; with count
		// 5 the sum is 900 and all 5 are returned.
		int AnticipationExp = _UIMineralEnchantTabLevelUp.GetAnticipationExp();

		YMItemGrade ItemGrade = _UIMineralEnchantTabLevelUp.GetSelectItemObject().ItemTableData.Grade;
		YMItemExpTable ItemGradeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		YMItemExpTable.ItemExpTableData ItemGradeData = ItemGradeTable.GetMaxLevel(ItemGrade);
		if(ItemGradeData == null)
		{
			return -1;
		}

		if(AnticipationExp >= ItemGradeData.Exp)
		{
			return 0;
		}

		// 만약 계산 해보니 성장치가 넘치면 넘친만큼 계산해서 되돌린다.
		int SumExp = AnticipationExp + (_UserItemInfo.ItemTableData.Exp * (int)_UserItemInfo.ItemCount);
		if(SumExp <= ItemGradeData.Exp)
		{
			return (int)_UserItemInfo.ItemCount;
		}
		else
		{
			int CalcExp = ItemGradeData.Exp - AnticipationExp;

			float NeedItemCount = (float)CalcExp / (float)_UserItemInfo.ItemTableData.Exp;
			int FullNeedItemCount = (int)Mathf.Ceil(NeedItemCount);
			return FullNeedItemCount;
		}
	}
}
