/*
 * Shows one ingredient slot of a compose recipe: the popup passes a recipe ID and a slot index.
 * Each frame, the slot compares how many of that ingredient the bag holds with how many the recipe
 * needs. Initialize must run before the first Update, because Update reads the recipe that
 * Initialize stores. Pressing the slot shows the ingredient's info tooltip and releasing hides it.
 * Select opens a processing popup for the processing recipe that makes this ingredient, if one
 * exists.
 */
using Shared;
using System.Collections.Generic;
using UnityEngine;

public class YMUIComposeMaterialObject : MonoBehaviour
{
	public YMUIMaterialObject UIMaterialObject;

	private YMUIComposePopup _UIComposePopup;

	private YMComposeTable.YMComposeTableData _ComposeTableData;

	private YMComposeTable.YMComposeTableData _ProcessingComposeTableData;

	/// <summary>
	/// Slot position in the recipe's NeedItemID and NeedItemCount arrays; both arrays are read with
	/// this same index.
	/// </summary>
	private int _ComposeIndex = -1;

	public void Initialize(YMUIComposePopup UIComposePopup, int ComposeID, int ComposeIndex)
	{
		_UIComposePopup = UIComposePopup;
		_ComposeIndex = ComposeIndex;
		YMComposeTable yMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		// An unknown recipe ID leaves both the recipe and the processing data unset.
		if (!(yMComposeTable == null) && yMComposeTable.TableData.ContainsKey(ComposeID))
		{
			_ComposeTableData = yMComposeTable.TableData[ComposeID];
			UIMaterialObject.SetText(YMDataManager.GetInstance().GetString(1303, "필요 개수"));
			int itemID = _ComposeTableData.NeedItemID[_ComposeIndex];
			// Select reads this cached result; it stays null when no processing recipe outputs
			// this ingredient.
			_ProcessingComposeTableData = GetProcessingItem(itemID);
		}
	}

	/// <summary>
	/// Scans the whole compose table and returns the first processing-type recipe whose output
	/// ItemID equals ItemID; it returns null if none matches or the table is missing.
	/// </summary>
	private YMComposeTable.YMComposeTableData GetProcessingItem(int ItemID)
	{
		YMComposeTable yMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if (yMComposeTable == null)
		{
			return null;
		}
		foreach (KeyValuePair<int, YMComposeTable.YMComposeTableData> tableDatum in yMComposeTable.TableData)
		{
			if (tableDatum.Value.ComposeType != YMPacket.YMComposeType.YMCOT_PROCESSING)
			{
				continue;
			}
			if (tableDatum.Value.ItemID == ItemID)
			{
				return tableDatum.Value;
			}
		}
		return null;
	}

	private void Update()
	{
		int num = 0;
		byte enchantCount = 0;
		int itemID = _ComposeTableData.NeedItemID[_ComposeIndex];
		// If the bag holds no such item, the owned count and enchant level stay 0, so the slot
		// still renders, e.g. 0 owned of 3 needed.
		YMBagItemObject sameItem = YMBagManager.GetInstance().GetSameItem(itemID);
		if (sameItem != null)
		{
			num = (int)sameItem.ItemCount;
			enchantCount = (byte)sameItem.EnchantCount;
		}
		int needItemCount = _ComposeTableData.NeedItemCount[_ComposeIndex];
		UIMaterialObject.SetItem(itemID, num, needItemCount, enchantCount);
	}

	public void OnPress()
	{
		YMItemInfoTable yMItemInfoTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_INFO) as YMItemInfoTable;
		if (yMItemInfoTable != null)
		{
			int itemID = _ComposeTableData.NeedItemID[_ComposeIndex];
			if (yMItemInfoTable.IsItemInfo(itemID))
			{
				string itemInfo = yMItemInfoTable.GetItemInfo(itemID);
				YMUITooltip.ShowEx(itemInfo, 375f, 62f);
			}
		}
	}

	public void OnRelease()
	{
		UITooltip.Hide();
	}

	public void Select()
	{
		// Does nothing for ingredients that no processing recipe produces.
		if (_ProcessingComposeTableData != null)
		{
			YMUIProcessingPopupInfo yMUIProcessingPopupInfo = new YMUIProcessingPopupInfo();
			yMUIProcessingPopupInfo.SelectComposeTableData = _ProcessingComposeTableData;
			YMUIPopupManager.GetInstance().Popup(yMUIProcessingPopupInfo);
		}
	}
}
