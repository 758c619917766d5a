/*
 * Builds a fixed number of bag slots from a prefab under a grid, then fills them from the list
 * that YMGlobalFunc.GetItemList returns. UpdateBagItems runs once at the end of Start. It runs
 * again whenever the bag manager's BagChange or the save-item manager's SaveItemChange fires. Each
 * run hides every slot, rewrites the size label and shows the first slots in InvenOrder.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMUIBagItems : MonoBehaviour {
	public UILabel	BagSizeLabel;
	public UIGrid	UIGrid;
	public GameObject UIBagItemPrefab;
	public int		BagItemCount;

	/// <summary>
	/// One entry per slot, filled in Start before UpdateBagItems first reads it.
	/// </summary>
	UIBagItem[] _CreatedBagItems;
	// Use this for initialization
	void Start () {
		_CreatedBagItems = new UIBagItem[BagItemCount];

		UIAtlas IconAtlas = YMResourceManager.GetInstance().GetIconAtlas();

		for (int i = 0;
			 i < BagItemCount;
			 ++i )
		{
			GameObject ItemObject			= NGUITools.AddChild(UIGrid.gameObject, UIBagItemPrefab);
			_CreatedBagItems[i]				= new UIBagItem();
			_CreatedBagItems[i].ParentObject= ItemObject;
			_CreatedBagItems[i].ItemSprite	= ItemObject.GetComponentInChildren<UISprite>();
			if (_CreatedBagItems[i].ItemSprite != null)
			{
				_CreatedBagItems[i].ItemSprite.atlas = IconAtlas;
			}

			_CreatedBagItems[i].CountLabel	= ItemObject.GetComponentInChildren<YMUINumberAnimation>();
		}

		// Arranges the children added above in the grid.
		UIGrid.Reposition();

		UpdateBagItems();

		// Subscribed only after the first fill, so both events refresh slots that already exist.
		EventDelegate.Add(YMBagManager.GetInstance().BagChange,		 new EventDelegate.Callback(UpdateBagItems));
		EventDelegate.Add(YMSaveItemManager.GetInstance().SaveItemChange,	 new EventDelegate.Callback(UpdateBagItems));
	}

	public void OnDestroy()
	{
		EventDelegate.Remove(YMBagManager.GetInstance().BagChange,		 new EventDelegate.Callback(UpdateBagItems));
		EventDelegate.Remove(YMSaveItemManager.GetInstance().SaveItemChange,	 new EventDelegate.Callback(UpdateBagItems));
	}

	/**
	 * 유아이 활성화 처리.
	 */ 
	void UpdateBagItems()
	{
		// 우선 비활성화 처리.
		for (int i = 0;
			 i < _CreatedBagItems.Length;
			 ++i)
		{
			// Slots left over from a longer earlier list stay hidden unless this run shows them
			// again.
			_CreatedBagItems[i].ParentObject.SetActive(false);
		}

		List<YMUIMineralCountInfo> ItemList = new List<YMUIMineralCountInfo>();
		YMGlobalFunc.GetItemList(ref ItemList, true);
			
		 // The shown size adds the save-item manager's pending change to the bag manager's size.
		 // The percent stays 0 unless both the max and this sum are above zero.
		 int BagSize =  YMBagManager.GetInstance().GetBagSize() + YMSaveItemManager.GetInstance().GetModifyBagSize();
		float ItemPercent = 0.0f;
		if (YMBagManager.GetInstance().GetMaxBagSize() > 0 &&
			BagSize > 0) {
			ItemPercent = (BagSize * 100f) / YMBagManager.GetInstance().GetMaxBagSize();
		}

		// E.g. size 30 of max 120 gives 25% and reads 30/120(25.00%).
		BagSizeLabel.text = string.Format("{0:D}/{1:D}({2:N2}%)", BagSize, YMBagManager.GetInstance().GetMaxBagSize(), ItemPercent);


		ItemList.Sort(
			delegate(YMUIMineralCountInfo x, YMUIMineralCountInfo y) {
			return x.ItemTableData.InvenOrder.CompareTo(y.ItemTableData.InvenOrder);
		}
		);

		// Items beyond the slot count are not shown: with 10 slots and 14 items, only the 10
		// lowest InvenOrder entries appear.
		int limitCnt = Mathf.Min(_CreatedBagItems.Length, ItemList.Count);

		for (int i = 0;
			 i < limitCnt;
			 ++i) {
			 _CreatedBagItems[i].ParentObject.SetActive(true);
			 _CreatedBagItems[i].CountLabel.SetNumber(ItemList[i].ItemCount);

			// The sprite name, looked up in the icon atlas set in Start, is Icon_ followed by the
			// item's ItemIcon value.
			_CreatedBagItems[i].ItemSprite.spriteName		 = "Icon_" + ItemList[i].ItemTableData.ItemIcon.ToString();
		}
		

	}
}
