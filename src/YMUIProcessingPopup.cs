/*
 * Reuses the compose popup for processing recipes. Initialize runs only the base popup setup and
 * relabels the texts. It then lists every processing recipe or, when the info carries a chosen
 * recipe, only that one, and the first entry becomes current. The inherited Update, slots and
 * compose request then run as in the parent.
 */
using ConstContainer;
using Shared;
using System.Collections.Generic;
using UnityEngine;

public class YMUIProcessingPopup : YMUIComposePopup
{
	private YMUIProcessingPopupInfo _UIProcessingPopupInfo;

	private void Start()
	{
	}

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		// Bypasses the parent Initialize, so the parent's recipe filtering and label texts are not
		// applied.
		InitializeBase(UIPopupInfo);
		_UIProcessingPopupInfo = (UIPopupInfo as YMUIProcessingPopupInfo);
		TitleLabel.text = YMDataManager.GetInstance().GetString(1450, "합성");
		TabLabel.text = YMDataManager.GetInstance().GetString(1450, "합성");
		ComposeItemTitleLabel.text = YMDataManager.GetInstance().GetString(1451, "합성 목록");
		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1450, "합성"));
		YMComposeTable yMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if (yMComposeTable == null)
		{
			return;
		}
		// With no chosen recipe, the full processing list is built and sorted. With one, a single
		// row is paired with it directly, so no sort is needed.
		if (_UIProcessingPopupInfo.SelectComposeTableData == null)
		{
			CreateComposeItemList();
			ComposeItemListSort();
		}
		else
		{
			GameObject gameObject = NGUITools.AddChild(ComposeItemParentObject.gameObject, ComposeItemObjectPrefab);
			YMUIComposeItemObject component = gameObject.GetComponent<YMUIComposeItemObject>();
			_UIComposeItemObjectList.Add(component);
			YMComposeItemSort yMComposeItemSort = new YMComposeItemSort();
			yMComposeItemSort.ComposeTableData = _UIProcessingPopupInfo.SelectComposeTableData;
			yMComposeItemSort.UIComposeItemObject = _UIComposeItemObjectList[0];
			yMComposeItemSort.Order = 0;
			_ComposeItemObjects.Add(yMComposeItemSort);
		}
		CreateMaterialObjectList();
		if (_ComposeItemObjects.Count > 0)
		{
			_CurrentComposeTableData = _ComposeItemObjects[0].ComposeTableData;
		}
	}

	/// <summary>
	/// Rows are spawned inside the loop and paired with entries in list order, but
	/// ComposeItemListSort later reassigns the rows by sorted index.
	/// </summary>
	protected override void CreateComposeItemList()
	{
		YMComposeTable yMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if (yMComposeTable == null)
		{
			return;
		}
		int num = 0;
		foreach (KeyValuePair<int, YMComposeTable.YMComposeTableData> tableDatum in yMComposeTable.TableData)
		{
			if (tableDatum.Value.ComposeType != YMPacket.YMComposeType.YMCOT_PROCESSING)
			{
				continue;
			}
			GameObject gameObject = NGUITools.AddChild(ComposeItemParentObject.gameObject, ComposeItemObjectPrefab);
			YMUIComposeItemObject component = gameObject.GetComponent<YMUIComposeItemObject>();
			if (component != null)
			{
				_UIComposeItemObjectList.Add(component);
				YMComposeItemSort yMComposeItemSort = new YMComposeItemSort();
				yMComposeItemSort.ComposeTableData = tableDatum.Value;
				// Here SelectItemID is matched against the recipe's ComposeID, not its output
				// item; a match gets -100 and sorts first.
				if (_UIProcessingPopupInfo.SelectItemID == tableDatum.Value.ComposeID)
				{
					yMComposeItemSort.Order = -100;
				}
				else
				{
					yMComposeItemSort.Order = num;
				}
				_ComposeItemObjects.Add(yMComposeItemSort);
			}
			else
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMDLT_ERROR, "Create Compose Item Error!! [YMUIComposePopup::Initialize]");
			}
			// The counter also advances for rows that failed, so the order values can have gaps.
			num++;
		}
		ComposeItemParentObject.Reposition();
	}
}
