/*
 * Builds the cash shop popup. It scans the whole item table, sorts the store-open items into
 * buckets by store type and spawns one prefab row per item into the grid for that type. Initialize
 * sets the title and runs UpdateItems once. Each row's Initialize receives this popup, which lets
 * cash rows call back into GetPrice for a localized price string. Start then turns on the tab
 * named by the popup info. Rows are only added, never cleared, so the list is built once per
 * popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Popup info that opens the cash shop in the middle layer. SelectTab picks which toggle Start
/// turns on.
/// </summary>
public class YMUICashShopPopupInfo : YMUIPopupInfo {
    public YMCashShopTab SelectTab;
    public YMUICashShopPopupInfo() : base(Shared.YMPopupType.YMPT_CASH_SHOP, YMUIPopupLayer.MIDDLE) {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupCashShopPrefab;
    }
}

//캐시로 구매하는 아이템.
public class YMUICashShopPopup : YMUIPopup {
    private YMUICashShopPopupInfo _UIPopupInfo = null;
    public UILabel TitleLabel;
    public GameObject CashItemObjetPrefab;
    public UIGrid CashItemParentObject;

    public GameObject CoinItemObjetPrefab;
    public UIGrid CoinItemParentObject;

    public GameObject BossBoxObjetPrefab;
    public UIGrid BossBoxParentObject;

    public GameObject RandomBoxObjetPrefab;
    public UIGrid RandomBoxParentObject;

    public List<UIToggle> Tabs;

    public override void Initialize(YMUIPopupInfo UIPopupInfo) {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = UIPopupInfo as YMUICashShopPopupInfo;
        TitleLabel.text = YMDataManager.GetInstance().GetString(4858, "캐시 상점", YMLanguageType.Language);
        UpdateItems();
    }


    /// <summary>
    /// Start reads _UIPopupInfo, so Initialize must run before Unity calls Start. A SelectTab past
    /// the end of Tabs leaves every toggle unchanged.
    /// </summary>
    void Start() {
        if (Tabs.Count > (int)_UIPopupInfo.SelectTab) {
            Tabs[(int)_UIPopupInfo.SelectTab].value = true;
        }
    }

    private void UpdateItems() {
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
        if (null == ItemTable) {
            return;
        }

        // Buckets indexed by store type: 0 cash, 1 money, 3 boss box, 4 random box.
        List<YMItemTable.ItemTableData>[] Items = new List<YMItemTable.ItemTableData>[6];

        for (int i = 0; i < Items.Length; i++) {
            Items[i] = new List<YMItemTable.ItemTableData>();
        }

        foreach (KeyValuePair<int, YMItemTable.ItemTableData> Pair in ItemTable.TableData) {
            if (IsCheckItem(Pair.Value, Shared.YMStoreType.STORE_CASH)) {
                // Items 408 and 460 are listed only when the buy-cash counter exists and reads
                // zero or below. Every other cash item needs only a matching store open type.
                if (Pair.Value.ItemID == 408 || Pair.Value.ItemID == 460) {
                    var counter = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_BUY_CASH);
                    if (counter != null) {
                        int count = counter.GetCount();
                        if (count <= 0 && IsStoreOpenType(Pair.Value)) {
                            Items[0].Add(Pair.Value);
                        }
                    }
                }
                else {
                    if (IsStoreOpenType(Pair.Value)) {
                        Items[0].Add(Pair.Value);
                    }
                }
                // A row that passed the cash check cannot match any other store type, so skipping
                // the remaining checks changes only the work done.
                continue;
            }
            if (IsCheckItem(Pair.Value, Shared.YMStoreType.STORE_MONEY)) {
                Items[1].Add(Pair.Value);
            }
            else if (IsCheckItem(Pair.Value, Shared.YMStoreType.STORE_BOSS_BOX)) {
                Items[3].Add(Pair.Value);
            }
            else if (IsCheckItem(Pair.Value, Shared.YMStoreType.STORE_RANDOM_BOX)) {
                Items[4].Add(Pair.Value);
            }
        }

        // Ascending StoreOrder, so an item with order 1 is listed before one with order 5.
        for (int i = 0; i < Items.Length; i++) {
            Items[i].Sort((x, y) =>
                 x.StoreOrder.CompareTo(y.StoreOrder));
        }
        UpdateItemCash(Items[0]);
        UpdateItemCoin(Items[1]);
        UpdateItemBossBox(Items[3]);
        UpdateItemRandomBox(Items[4]);
    }

    /// <summary>
    /// A null row counts as open. Otherwise only STORE_ALL and STORE_GOOGLE_APPLE pass.
    /// </summary>
    private bool IsStoreOpenType(YMItemTable.ItemTableData ItemTableData) {
        if (null == ItemTableData) {
            return true;
        }

        if (Shared.YMStoreOpenType.STORE_ALL == ItemTableData.StoreOpenType) {
            return true;
        }

        if (Shared.YMStoreOpenType.STORE_GOOGLE_APPLE == ItemTableData.StoreOpenType) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True only when the row exists, its StoreType equals the requested type and IsStoreOpen is
    /// set.
    /// </summary>
    private bool IsCheckItem(YMItemTable.ItemTableData ItemTableData, Shared.YMStoreType StoreType) {
        if (null == ItemTableData) {
            return false;
        }

        if (ItemTableData.StoreType != StoreType) {
            return false;
        }

        if (false == ItemTableData.IsStoreOpen) {
            return false;
        }


        return true;
    }

    /// <summary>
    /// The running index i is passed as each row's position, and Reposition lays out the grid after
    /// all rows exist. The three methods below follow the same pattern, each with its own prefab
    /// and grid.
    /// </summary>
    private void UpdateItemCash(List<YMItemTable.ItemTableData> Items) {
        int i = 0;

        foreach (YMItemTable.ItemTableData ItemTableData in Items) {
            GameObject ItemObject = NGUITools.AddChild(CashItemParentObject.gameObject, CashItemObjetPrefab);
            YMUICashItemObject YMUIItemObject = ItemObject.GetComponent<YMUICashItemObject>();
            YMUIItemObject.Initialize(i, this, ItemTableData);
            i++;
        }

        CashItemParentObject.Reposition();
    }

    private void UpdateItemCoin(List<YMItemTable.ItemTableData> Items) {
        int i = 0;

        foreach (YMItemTable.ItemTableData ItemTableData in Items) {
            GameObject ItemObject = NGUITools.AddChild(CoinItemParentObject.gameObject, CoinItemObjetPrefab);
            YMUICoinItemObject YMUIItemObject = ItemObject.GetComponent<YMUICoinItemObject>();
            YMUIItemObject.Initialize(i, this, ItemTableData);
            i++;
        }

        CoinItemParentObject.Reposition();
    }

    private void UpdateItemBossBox(List<YMItemTable.ItemTableData> Items) {
        int i = 0;

        foreach (YMItemTable.ItemTableData ItemTableData in Items) {
            GameObject ItemObject = NGUITools.AddChild(BossBoxParentObject.gameObject, BossBoxObjetPrefab);
            YMUIBossBoxObject YMUIItemObject = ItemObject.GetComponent<YMUIBossBoxObject>();
            YMUIItemObject.Initialize(i, this, ItemTableData);
            i++;
        }

        BossBoxParentObject.Reposition();
    }

    private void UpdateItemRandomBox(List<YMItemTable.ItemTableData> Items) {
        int i = 0;

        foreach (YMItemTable.ItemTableData ItemTableData in Items) {
            GameObject ItemObject = NGUITools.AddChild(RandomBoxParentObject.gameObject, RandomBoxObjetPrefab);
            YMUIRandomBoxObject YMUIItemObject = ItemObject.GetComponent<YMUIRandomBoxObject>();
            YMUIItemObject.Initialize(i, this, ItemTableData);
            i++;
        }

        RandomBoxParentObject.Reposition();
    }

    /// <summary>
    /// Opens the free-cash popup with default info.
    /// </summary>
    public void FreeCashClick() {
        YMUIFreeCashPopupInfo UIFreeCashPopupInfo = new YMUIFreeCashPopupInfo();
        YMUIPopupManager.GetInstance().Popup(UIFreeCashPopupInfo);
    }

    /// <summary>
    /// Looks up the price string stored in the user data for this ItemID, or returns an empty
    /// string when none is stored.
    /// </summary>
    public string GetPrice(int ItemID) {
        if (YMUserDataManager.GetInstance().LocalizedPriceString.ContainsKey(ItemID)) {
            return YMUserDataManager.GetInstance().LocalizedPriceString[ItemID];
        }
        return string.Empty;
    }
}
