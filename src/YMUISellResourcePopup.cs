/*
 * Sells every resource-piece stack in the bag at once. The popup builds a fixed pool of row
 * objects once. UpdateItems then hides all rows, collects the qualifying bag items, sorts them and
 * fills the first rows. The same _Items list drives both the rows and the sell request. After a
 * successful reply the popup records completion, applies the result and rebuilds the list. Closing
 * the popup may open an assessment prompt.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One pooled row that shows an item's icon and a line with its name, count and total sell price.
/// </summary>
public class YMUISellResourceItemObject : MonoBehaviour {
    public UISprite ItemSprite;
    public UILabel ItemNameLabel;
    private int _BeforeItemID = -1;
    private int _BeforeItemCount = -1;

    /// <summary>
    /// Points the sprite at the icon atlas from the resource manager, so the "Icon_" sprite names
    /// are looked up in that atlas.
    /// </summary>
    public void Start() {
        UIAtlas IconObjectAtlas = YMResourceManager.GetInstance().GetIconAtlas();
        ItemSprite.atlas = IconObjectAtlas;
    }

    public void SetItem(int ItemID, int ItemCount) {
        // Skips the rebuild when both the ID and the count match the last call. The cache starts
        // at -1, so the first call always draws.
        if (_BeforeItemID == ItemID && _BeforeItemCount == ItemCount) {
            return;
        }
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
        if (null == ItemTable) {
            return;
        }

        // The cache is updated even when the ID is not in the table, so a repeat call with that
        // same ID returns early.
        _BeforeItemID = ItemID;
        _BeforeItemCount = ItemCount;
        if (ItemTable.TableData.ContainsKey(ItemID)) {
            YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[ItemID];

            ItemSprite.gameObject.SetActive(true);
            System.Text.StringBuilder SB = new System.Text.StringBuilder();
            SB.Append("Icon_");
            SB.Append(ItemTableData.ItemIcon);
            ItemSprite.spriteName = SB.ToString();

            SB.Length = 0;
            SB.Append(YMDataManager.GetInstance().GetItemName(ItemID, YMLanguageType.Language));
            // The count goes in through a format placeholder, while the total is appended already
            // formatted. For a count of 3 at price 250 the label reads "Name X 3 = 750".
            SB.Append(" X {0:D} = ");
            int TotalPrice = ItemTable.TableData[ItemID].StoreSellPrice * ItemCount;
            SB.Append(TotalPrice.ToString("#,##0"));
            ItemNameLabel.text = string.Format(SB.ToString(), ItemCount);
        }
    }
}


public class YMUISellResourcePopupInfo : YMUIPopupInfo {
    public YMUISellResourcePopupInfo() : base(Shared.YMPopupType.YMPT_SELL_RESOURCE, YMUIPopupLayer.DEFAULT) {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupSellResourcePrefab;
    }
}

public class YMUISellResourcePopup : YMUIPopup {
    private YMUISellResourcePopupInfo _UIPopupInfo = null;
    public UILabel SellButtonTextLabel;
    public GameObject SellResourceItemObjectPrefab;
    public UIGrid SellResourceItemParentObject;
    public UILabel EmptyLabel;
    public UILabel TotalPriceLabel;
    public UIButton SellButton;

    private List<YMUISellResourceItemObject> _CreatedItemObject = new List<YMUISellResourceItemObject>();
    private List<YMBagItemObject> _Items = new List<YMBagItemObject>();
    /// <summary>
    /// Cut-off for EventPopup: once the current time is past it, that popup is never shown.
    /// </summary>
    private System.DateTime _EventEndTime = new System.DateTime(2016,3,27);
    public bool IsSellCompletion {
        get; private set;
    }
    public override void Initialize(YMUIPopupInfo UIPopupInfo) {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = UIPopupInfo as YMUISellResourcePopupInfo;
        SellButtonTextLabel.text = YMDataManager.GetInstance().GetString(1800, "판매", YMLanguageType.Language);
        CreateSellResourceItems();
        UpdateItems();
        IsSellCompletion = false;
    }

    private void CreateSellResourceItems() {
        // Fixed pool size. At most this many stacks are shown, but every qualifying stack is still
        // added to the total and the request.
        const int CreateItemCount = 19;
        for (int i = 0; i < CreateItemCount; i++) {
            GameObject ItemObject = NGUITools.AddChild(SellResourceItemParentObject.gameObject, SellResourceItemObjectPrefab);
            YMUISellResourceItemObject YMUIItemObject = ItemObject.GetComponent<YMUISellResourceItemObject>();
            if (null != YMUIItemObject) {
                YMUIItemObject.gameObject.SetActive(false);
                _CreatedItemObject.Add(YMUIItemObject);
            }
            else {
                YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOGTYPE_ERROR, "Create Object Error!! [YMUISellResourcePopup::CreateSellResourceItems]");
            }
        }
        SellResourceItemParentObject.Reposition();
    }

    private void UpdateItems() {
        // Rows are reused: all are hidden first, and only the first count rows are shown again.
        for(int i = 0; i < _CreatedItemObject.Count; i++) {
            _CreatedItemObject[i].gameObject.SetActive(false);
        }
        _Items.Clear();
        int TotalPrice = 0;
        Dictionary<long, YMBagItemObject> Items = YMBagManager.GetInstance().GetBagItems();
        foreach (KeyValuePair<long, YMBagItemObject> Pair in Items) {
            YMBagItemObject BagItem = Pair.Value;
            // Empty stacks are skipped and only resource-piece items are kept. Each kept stack
            // adds its price times its count to the total.
            if (BagItem.ItemCount <= 0) {
                continue;
            }
            if (BagItem.ItemTableData.ItemType == YMPacket.YMItemType.YMIT_RESOURCES_PIECE) {
                _Items.Add(BagItem);
                TotalPrice += BagItem.ItemTableData.StoreSellPrice*BagItem.ItemCount;
            }
        }
        // Descending InvenOrder, so an item with order 9 is listed before one with order 2.
        _Items.Sort((x, y) => 
        y.ItemTableData.InvenOrder.CompareTo(x.ItemTableData.InvenOrder));
        int count = Mathf.Min(_CreatedItemObject.Count, _Items.Count);
        for (int i = 0; i < count; i++) {
            _CreatedItemObject[i].gameObject.SetActive(true);
            _CreatedItemObject[i].SetItem(_Items[i].ItemID, _Items[i].ItemCount);
        }

        // With nothing to show, the empty label appears and the total reads 0.
        if (0 >= count) {
            EmptyLabel.gameObject.SetActive(true);
        }
        else {
            EmptyLabel.gameObject.SetActive(false);
        }
        
        System.Text.StringBuilder SB = new System.Text.StringBuilder();
        SB.Append(YMDataManager.GetInstance().GetString(1801, "총 판매 금액:", YMLanguageType.Language));
        SB.Append(" ");
        SB.Append(TotalPrice.ToString("#,##0"));
        TotalPriceLabel.text = SB.ToString();
    }

    public void SellItemsClick() {
        // An empty list shows a message instead of sending a request.
        if (0 >= _Items.Count) {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1802, "판매할 수 있는 아이템이 없습니다.", YMLanguageType.Language));
            return;
        }
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
        YMPacket.YMMMPacketSellItemsReq Req = new YMPacket.YMMMPacketSellItemsReq();
        // Only the unique IDs of the listed stacks go into the request; no counts are sent.
        Req.m_ItemUniqueIDs = new List<long>();
        for (int i = 0; i < _Items.Count; i++) {
            Req.m_ItemUniqueIDs.Add(_Items[i].ItemUniqueID);
        }
        YMPacket.YMMMPacketSellItemsAck Ack = new YMPacket.YMMMPacketSellItemsAck();
        YMMMServer.Instance.Send(Req, Ack, SellItemsAck);
    }

    void SellItemsAck(bool TimeOut, YMPacket.YMPacketBase PacketBase) {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        // Unlike the single-item sell popup, a timeout here leaves the popup open and only
        // schedules an item-list refresh.
        if (TimeOut) {
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }
        IsSellCompletion = true;
        YMPacket.YMMMPacketSellItemsAck Ack = PacketBase as YMPacket.YMMMPacketSellItemsAck;
        YMNetworkShop.SellItemResult(Ack);
        // Rebuilds the rows from the bag after the result is applied, so the list shows the bag as
        // it is at that point.
        UpdateItems();
    }

    public override void ClosePopup() {
        // The popup is destroyed first, and the assessment prompt check runs after that.
        DestoryPopup();
        CheckAssessmentPopup();
    }

    private bool CheckAssessmentPopup() {
        int DisableAssessment = PlayerPrefs.GetInt(YMUIAssessmentBox.DisableAssessment, 0);

        // The prompt needs the disable flag in PlayerPrefs to be 0 and the player to be level 8 or
        // above. With no stored time it shows at once. Otherwise it shows only when a full day has
        // passed since the stored time, which Convert.ToDateTime parses using the current culture.
        if (0 == DisableAssessment && YMUserDataManager.GetInstance().UserInfo.Level >= 8) {
            string PrefsData = PlayerPrefs.GetString(YMUIAssessmentBox.ChekcAssessmentTime, "none");
            if (PrefsData == "none") {
                YMUIAssessmentBoxInfo AssessmentBoxInfo = new YMUIAssessmentBoxInfo();
                YMUIPopupManager.GetInstance().Popup(AssessmentBoxInfo);
                return true;
            } else {
                System.DateTime BeforeTime = System.Convert.ToDateTime(PrefsData);

                System.TimeSpan Delayed = System.DateTime.Now - BeforeTime;
                if (Delayed.Days >= 1) {
                    YMUIAssessmentBoxInfo AssessmentBoxInfo = new YMUIAssessmentBoxInfo();
                    YMUIPopupManager.GetInstance().Popup(AssessmentBoxInfo);
                }
            }
        }
        return false;
    }

    private void EventPopup() {
        if (6 > YMUserDataManager.GetInstance().UserInfo.Level) {
            return;
        }
        // Requires level 6 or above, a time before _EventEndTime, and a buy-cash counter that
        // exists and reads zero or below. The popup then shows when no time is stored or the
        // stored time has already passed.
        if (System.DateTime.Now > _EventEndTime) {
            return;
        }
        var counter = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_BUY_CASH);

        if (counter == null) {
            return;
        }

        int count = counter.GetCount();

        if (count > 0) {
            return;
        }

        var savingTime = PlayerPrefs.GetString(SettingNames.CheckEventPopupTime, "none");
        if (savingTime == "none") {
            YMUIEventPopupInfo AssessmentBoxInfo = new YMUIEventPopupInfo();
            YMUIPopupManager.GetInstance().Popup(AssessmentBoxInfo);
        }
        else {
            System.DateTime BeforeTime = System.Convert.ToDateTime(savingTime);

            if (System.DateTime.Now > BeforeTime) {
                YMUIEventPopupInfo AssessmentBoxInfo = new YMUIEventPopupInfo();
                YMUIPopupManager.GetInstance().Popup(AssessmentBoxInfo);
            }
        }
    }
}
