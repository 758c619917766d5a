/*
 * One row of the upgrade tab's recipe list. It shows the result item's name and icon, and on click
 * hands its recipe back to the tab as the chosen one. Initialize stores the recipe and item data,
 * and Update draws the icon only when the result item has changed.
 */
using UnityEngine;
using Shared;

public class YMUIMineralEnchantUpgradeItemObject : MonoBehaviour
{
    public UILabel          ItemNameLabel;
    public GameObject       IconParentObject;

    private YMUIMineralEnchantTabUpgrade    _UIMineralEnchantTabUpgrade;
    private YMComposeTable.YMComposeTableData
                            _ComposeTableData;
    private YMUIIconObject  _UIIconObject = null;
    private YMItemTable.ItemTableData
                            _TableData = null;
    /// <summary>
    /// Id of the item last drawn into the icon. It starts at -1 so the first Update after
    /// Initialize always draws.
    /// </summary>
    private int             _ItemID = -1;

    public void Initialize(YMUIMineralEnchantTabUpgrade UIMineralEnchantTabUpgrade, int ComposeID)
    {
        _UIMineralEnchantTabUpgrade = UIMineralEnchantTabUpgrade;

        YMComposeTable composeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
        if (composeTable == null)
        {
            return;
        }
        if (composeTable.TableData.ContainsKey(ComposeID) == false)
        {
            return;
        }
        _ComposeTableData = composeTable.TableData[ComposeID];

        YMItemTable itemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (itemTable.TableData.ContainsKey(_ComposeTableData.ItemID) == false)
        {
            return;
        }
        _TableData = itemTable.TableData[_ComposeTableData.ItemID];

        // The icon is created once per row and kept when the pool reinitializes the row for
        // another recipe. Copying the row's layer keeps the icon on the same camera. Linking the
        // drag camera lets a drag on the row scroll the list.
        if (_UIIconObject == null)
        {
            GameObject cardObject = NGUITools.AddChild(IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
            _UIIconObject = cardObject.GetComponent<YMUIIconObject>();
            YMGlobalFunc.SetLayerRecursively(_UIIconObject.gameObject, this.gameObject.layer);

            UIDragCamera dragCamera = this.gameObject.GetComponent<UIDragCamera>();
            if (dragCamera != null)
            {
                dragCamera.draggableCamera = _UIMineralEnchantTabUpgrade.ItemDraggableCamera;
            }
        }

        ItemNameLabel.text = YMDataManager.GetInstance().GetItemName(_ComposeTableData.ItemID, YMLanguageType.Language);
    }

    void Update()
    {
        if (_TableData == null)
        {
            return;
        }

        // Redraws only when the result id differs from the one last drawn. Example: a row reused
        // for another recipe with the same result item skips the redraw.
        if (_ItemID == _ComposeTableData.ItemID)
        {
            return;
        }
        _ItemID = _ComposeTableData.ItemID;

        _UIIconObject.SetItem(_ComposeTableData.ItemID, 0, 0, true, false);
        _UIIconObject.SetItemGrade(_TableData.Grade, true);
        _UIIconObject.SetItemLevelExp(_TableData.Grade, 0, true);
        _UIIconObject.SetParticleScale(IconParentObject.transform.localScale.x);
    }

    /// <summary>
    /// Passes this row's recipe to the tab, which rebuilds the materials and preview for it.
    /// </summary>
    public void ItemClick()
    {
        if (_UIMineralEnchantTabUpgrade != null)
        {
            _UIMineralEnchantTabUpgrade.SetUpgradeListItem(_ComposeTableData);
        }
    }
}
