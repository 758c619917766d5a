/*
 * One material row of an upgrade recipe. It shows the item required in one slot, with the owned
 * count against the needed count. Pressing it shows a tooltip, and selecting it opens a store
 * popup. Initialize stores the recipe and slot index, and Update refreshes the counts every frame
 * so they follow changes in the bag.
 */
using UnityEngine;
using Shared;

public class YMUIMineralEnchantUpgradeMaterialObject : MonoBehaviour
{
    public YMUIMaterialObject   UIMaterialObject;

    private MonoBehaviour       _UIMineralEnchantTab;
    private YMComposeTable.YMComposeTableData
                                _ComposeTableData;
    /// <summary>
    /// Slot position into NeedItemID and NeedItemCount, as passed by the tab (0 to 5).
    /// </summary>
    private int                 _ComposeIndex = -1;

    public void Initialize(MonoBehaviour UIMineralEnchantTab, int ComposeID, int ComposeIndex)
    {
        _UIMineralEnchantTab = UIMineralEnchantTab;
        _ComposeIndex = ComposeIndex;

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

        UIMaterialObject.SetText(YMDataManager.GetInstance().GetString(1303, "필요 개수", YMLanguageType.Language));
    }

    void Update()
    {
        if (_ComposeTableData == null)
        {
            return;
        }

        int itemHaveCount = 0;
        byte itemHaveEnchant = 0;
        int itemID = _ComposeTableData.NeedItemID[_ComposeIndex];
        YMBagItemObject bagItemObject = YMBagManager.GetInstance().GetSameItem(itemID);
        // When the bag holds no such item, the row shows 0 owned and 0 enchant.
        if (bagItemObject != null)
        {
            itemHaveCount = (int)bagItemObject.ItemCount;
            itemHaveEnchant = (byte)bagItemObject.EnchantCount;
        }

        int itemNeedCount = _ComposeTableData.NeedItemCount[_ComposeIndex];
        UIMaterialObject.SetItem(itemID, itemHaveCount, itemNeedCount, itemHaveEnchant);
    }

    /// <summary>
    /// Shows a tooltip only when the item info table has an entry for the required item.
    /// </summary>
    public void OnPress()
    {
        YMItemInfoTable itemInfoTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_INFO) as YMItemInfoTable;
        if (itemInfoTable == null)
        {
            return;
        }

        int itemID = _ComposeTableData.NeedItemID[_ComposeIndex];
        if (itemInfoTable.IsItemInfo(itemID) == false)
        {
            return;
        }

        string itemInfoString = itemInfoTable.GetItemInfo(itemID);
        YMUITooltip.ShowEx(itemInfoString, 375f, 62f);
    }

    /// <summary>
    /// Hides the tooltip that OnPress opened.
    /// </summary>
    public void OnRelease()
    {
        UITooltip.Hide();
    }

    /// <summary>
    /// Opens the buy popup for the required item only when it exists in the item table and
    /// IsStoreOpen is true.
    /// </summary>
    public void Select()
    {
        if (_ComposeTableData == null)
        {
            return;
        }

        int itemID = _ComposeTableData.NeedItemID[_ComposeIndex];

        YMItemTable itemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (itemTable == null)
        {
            return;
        }

        if (itemTable.TableData.ContainsKey(itemID) == false)
        {
            return;
        }

        if (itemTable.TableData[itemID].IsStoreOpen == false)
        {
            return;
        }

        YMUIBuyCardPopupInfo popupInfo = new YMUIBuyCardPopupInfo();
        popupInfo.BuyItemID = itemID;
        YMUIPopupManager.GetInstance().Popup(popupInfo);
    }
}
