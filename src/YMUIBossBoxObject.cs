/*
 * Shows one boss box entry in the cash shop and opens a list of its contents when tapped. The shop
 * popup calls Initialize with one item-table row. Initialize builds the icon, the name and the
 * buy-type view, and checks the monster counter to decide whether the box is locked. It stores the
 * row, the lock flag and the monster name, which ItemClick later copies into the list popup.
 * ItemClick does nothing until Initialize has stored a row.
 */
using UnityEngine;
using System.Text;

public class YMUIBossBoxObject : MonoBehaviour {
    public GameObject UIIconParentObject;
    public UILabel ItemNameLabel;
    public UILabel LimitLabel;

    public YMUIBuyTypeObject UIBuyTypeObject;

    private YMUICashShopPopup _UICashShopPopup;
    private YMItemTable.ItemTableData _ItemTableData;
    private YMUIIconObject _UIIconObject;
    private bool _IsBuyLimit = false;
    private string _MonsterName;

    public void Initialize(int index, YMUICashShopPopup UICashShopPopup, YMItemTable.ItemTableData ItemTableData) {
        _UICashShopPopup = UICashShopPopup;
        _ItemTableData = ItemTableData;

        // The icon is spawned under UIIconParentObject on every call, so calling Initialize twice
        // on the same object adds a second icon.
        GameObject IconObject = NGUITools.AddChild(UIIconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
        _UIIconObject = IconObject.GetComponent<YMUIIconObject>();
        _UIIconObject.SetItem(ItemTableData.ItemID, 0, 0, false, false);
        _UIIconObject.SetItemGrade(Shared.YMItemGrade.GRADE_NONE, false);
        _UIIconObject.SetItemLevel(0, false);

        ItemNameLabel.text = YMDataManager.GetInstance().GetItemName(_ItemTableData.ItemID, YMLanguageType.Language);

        YMUserCounterBase MonsterCounter = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_MONSTER);
        // BuyMonsterLimit is the key into the monster counter. A count of zero or below marks the
        // box as locked, and the limit label then shows the monster name, a space and the
        // localized text.
        int count = MonsterCounter.GetCount(_ItemTableData.BuyMonsterLimit);
        if (count <= 0 ) {
            LimitLabel.gameObject.SetActive(true);
            StringBuilder SB = new StringBuilder();

            _MonsterName = YMDataManager.GetInstance().GetMonsterName(_ItemTableData.BuyMonsterLimit);
            SB.Append(_MonsterName);
            SB.Append(" ");
            SB.Append(YMDataManager.GetInstance().GetString(4863, "포획 후 구매 가능", YMLanguageType.Language));
            LimitLabel.text = SB.ToString();
            _IsBuyLimit = true;
        }
        else {
            LimitLabel.gameObject.SetActive(false);
        }

        UIBuyTypeObject.SetBuyType((YMPacket.YMStoreBuyType)_ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue);
    }

    public void ItemClick() {
        if (null == _ItemTableData) {
            return;
        }
        YMUIItemListPopupInfo UIItemListPopupInfo = new YMUIItemListPopupInfo();
        UIItemListPopupInfo.Title = YMDataManager.GetInstance().GetItemName(_ItemTableData.ItemID, YMLanguageType.Language);
        UIItemListPopupInfo.BuyItemID = _ItemTableData.ItemID;
        UIItemListPopupInfo.IsBossBox = true;
        // _MonsterName is only set on the locked path, so it stays null for a box that is not
        // locked.
        UIItemListPopupInfo.IsBuyLimit = _IsBuyLimit;
        UIItemListPopupInfo.MonsterName = _MonsterName;

        YMRandomBoxTable RandomBoxTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_RANDOM_BOX) as YMRandomBoxTable;

        // If RandomTableIndex has no row in the random box table, no entries are added and the
        // popup still opens.
        if (RandomBoxTable.TableData.ContainsKey(_ItemTableData.RandomTableIndex)) {
            YMRandomBoxTable.YMRandomBoxTableData RandomTableData = RandomBoxTable.TableData[_ItemTableData.RandomTableIndex];
            for (int i = 0; i < RandomTableData.RandomBoxInfos.Count; i++) {
                UIItemListPopupInfo.ItemIDList.Add(new YMUIItemListInfo(RandomTableData.RandomBoxInfos[i].ItemIDs, RandomTableData.RandomBoxInfos[i].ItemCount, RandomTableData.RandomBoxInfos[i].ItemPercent));
            }
        }

        YMUIPopupManager.GetInstance().Popup(UIItemListPopupInfo);
    }
}
