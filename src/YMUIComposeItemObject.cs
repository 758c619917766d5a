/*
 * One entry in a compose list. Initialize looks up a compose table row by ID and then the row for
 * its result item, and shows that item's name and icon. ItemClick hands the stored compose row to
 * the owning popup. Initialize returns early, leaving the previous display, when the compose
 * table, the row or the item row is missing.
 */
using UnityEngine;

using Shared;

// <합성 아이템 오브젝트> 
public class YMUIComposeItemObject : MonoBehaviour 
{
	public UILabel ItemNameLabel = null;									// 아이템 이름 라벨
	public GameObject IconParentObject = null;

	private YMUIComposePopup _UIComposePopup;									// UI 합성 팝업
	private YMComposeTable.YMComposeTableData _ComposeTableData = null; 			// 합성 테이블 데이터
	private YMUIIconObject _UIIconObject = null;

	// [초기화] 
	public void Initialize(YMUIComposePopup UIComposePopup, int ComposeID)
	{
		_UIComposePopup = UIComposePopup;
		
		YMComposeTable composeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
		if(composeTable == null)
			return;
		
		if(composeTable.TableData.ContainsKey(ComposeID) == false)
			return;
		
		_ComposeTableData = composeTable.TableData[ComposeID];
		
		YMItemTable itemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if(itemTable.TableData.ContainsKey(_ComposeTableData.ItemID) == false)
			return;

		// The icon is created once; it takes this object's layer and the popup's drag camera so it
		// draws and scrolls with the list.
		if(_UIIconObject == null)
		{
			GameObject iconObject = NGUITools.AddChild(IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
			_UIIconObject = iconObject.GetComponent<YMUIIconObject>();
			YMGlobalFunc.SetLayerRecursively(_UIIconObject.gameObject, this.gameObject.layer);
			UIDragCamera uiDragCamera = this.gameObject.GetComponent<UIDragCamera>();
			if(uiDragCamera != null)
				uiDragCamera.draggableCamera = UIComposePopup.ItemDraggableCamera;
		}

		ItemNameLabel.text = YMDataManager.GetInstance().GetItemName(_ComposeTableData.ItemID, YMLanguageType.Language);
		_UIIconObject.SetItem(_ComposeTableData.ItemID, 0, 0, true, false);
		_UIIconObject.SetItemGrade(itemTable.TableData[_ComposeTableData.ItemID].Grade, true);
		_UIIconObject.SetItemLevelExp(itemTable.TableData[_ComposeTableData.ItemID].Grade, 0, true);
		// The particle scale follows the x scale of the icon's parent.
		_UIIconObject.SetParticleScale(IconParentObject.transform.localScale.x);
	}
	
	// [아이템 클릭] 
	public void ItemClick()
	{
		// If Initialize returned before a compose row was stored, this passes null.
		if(_UIComposePopup != null)
			_UIComposePopup.SetComposeListItem(_ComposeTableData);
	}
}
