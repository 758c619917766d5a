/*
 * Lets the player move items between the bag and the bank on working copies, then sends only the
 * differences to the server. CopyItems snapshots both sides from the bag and bank managers into
 * _BagItems and _BankItems. It runs again whenever the bag or equipment changes, which discards
 * moves not yet applied. AddBankItem and AddBagItem shift counts between the copies and redraw
 * both grids, the bank weight bar and the title. ApplyBankClick compares the copies with the
 * managers' current data, builds one update request and passes the reply to YMNetworkBank.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using YMDebugDLL;
using YMPacket;

public class YMUIBankPopup : YMUIPopup
{
    YMUIBankPopupInfo _UIPopupInfo = null;
    public UIPanel Panel = null;
    
    public GameObject BankItemObjectPrefab = null;
    public UIGrid BankItemParentObject = null;
    public UIViewport UIBankItemView = null;    
    public UIDraggableCamera BankItemDraggableCamera = null;
    public GameObject BagItemObjectPrefab = null;
    public UIGrid BagItemParentObject = null;
    public UIViewport UIBagItemView = null;
    public UIDraggableCamera BagItemDraggableCamera = null;
    public UISprite BankGaugeBar = null;
    public UILabel BankLevelLabel = null;
    public UILabel BankSizeLabel = null;    
    public UIButton ApplayButton = null;
    public UILabel BankTitleLabel = null;
    /// <summary>
    /// Working copies shown in the bag grid; their counts change locally until Apply and are
    /// rebuilt from scratch by CopyItems.
    /// </summary>
    private List<YMUIBankItemInfo> _BagItems = new List<YMUIBankItemInfo>();
    /// <summary>
    /// Pool of row objects under the bag grid, grown on demand and reused by position; rows beyond
    /// the current list are deactivated, not destroyed.
    /// </summary>
    private List<YMUIBankItemObject> _CreatedBagItem = new List<YMUIBankItemObject>();
    private List<YMUIBankItemInfo> _BankItems = new List<YMUIBankItemInfo>();
    private List<YMUIBankItemObject> _CreatedBankItem = new List<YMUIBankItemObject>();
    private Dictionary<long, YMUIBankItemInfo> _InBankItems = new Dictionary<long, YMUIBankItemInfo>();
    private Dictionary<long, YMUIBankItemInfo> _OutBankItems = new Dictionary<long, YMUIBankItemInfo>();
    /// <summary>
    /// Sum of AddWeight times count over _BankItems, recomputed by UpdateBankSize and checked
    /// against _MaxBankSize, which CopyItems reads from the bank manager.
    /// </summary>
    private int _BankSize = 0;
    private int _MaxBankSize = 0;
    public int GetBagSize()
    {
        return _BankSize; // 보유 무게가 아님
    }
    public int GetMaxBankSize()
    {
        return _MaxBankSize;
    }
    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = UIPopupInfo as YMUIBankPopupInfo;

        // Both viewports take the main camera's orthographic size, and each one is optional.
        if (UIBankItemView != null)
            UIBankItemView.fullSize = Camera.main.orthographicSize;
        if (UIBagItemView != null)
            UIBagItemView.fullSize = Camera.main.orthographicSize;

        // Fill the grids once now, then register the same handler so any bag or equipment change
        // rebuilds everything from the managers; OnDestroy removes both registrations so the
        // managers keep no handler of a destroyed popup.
        CopyItems();
        EventDelegate.Add(YMBagManager.GetInstance().BagChange, CopyItems);
        EventDelegate.Add(YMUserDataManager.GetInstance().EquipChange, CopyItems);
    }
    void OnDestroy()
    {
        EventDelegate.Remove(YMBagManager.GetInstance().BagChange, CopyItems);
        EventDelegate.Remove(YMUserDataManager.GetInstance().EquipChange, CopyItems);
    }
    void UpdateBagItemList()
    {
        // Sort first so the pooled rows are filled in InvenOrder; a row is reused by position, not
        // by item.
        UpdateSortBagItem();
        int CreateCount = 0;
        YMUIBankItemObject UIBankItem = null;
        for (int i = 0; i < _BagItems.Count; ++i)
        {
            // Equipped items and empty entries stay in _BagItems but get no row, so zero-count
            // IsNoDelete entries kept by CopyBagItems and AddBankItem are hidden here.
            if (YMUserDataManager.GetInstance().IsEquipItem(_BagItems[i].ItemUniqueID))
                continue;
            if (_BagItems[i].ItemCount <= 0)
                continue;
            // CreateCount counts rows shown so far, so a new row is made only when every pooled
            // row is already in use.
            if (_CreatedBagItem.Count <= CreateCount)
            {
                GameObject ItemObject = NGUITools.AddChild(BagItemParentObject.gameObject, BagItemObjectPrefab);
                YMUIBankItemObject Item = ItemObject.GetComponent<YMUIBankItemObject>();
                if (Item == null)
                {
                    // A prefab without the component ends the rebuild here: later items get no row
                    // and the grid is not repositioned.
                    YMDebug.Log(YMLogType.Error, "Create Object Error!! [UpdateBagItemList::UIBankItemObject]");
                    return;
                }
                _CreatedBagItem.Add(Item);
                UIBankItem = Item;
            }
            else
            {
                UIBankItem = _CreatedBagItem[CreateCount];
            }
            UIBankItem.gameObject.SetActive(true);
            UIBankItem.Initialize(true, this, _BagItems[i]);
            ++CreateCount;
        }

        // Hide pooled rows left over from a longer previous list.
        for (int i = CreateCount; i < _CreatedBagItem.Count; ++i)
            _CreatedBagItem[i].gameObject.SetActive(false);
        BagItemParentObject.Reposition();
    }
    void UpdateBankItemList()
    {
        UpdateSortBankItem();
        int CreateCount = 0;
        YMUIBankItemObject UIBankItem = null;
        // Unlike the bag list, every bank entry gets a row, including entries with zero count.
        for (int i = 0; i < _BankItems.Count; ++i)
        {
            if (_CreatedBankItem.Count <= CreateCount)
            {
                GameObject ItemObject = NGUITools.AddChild(BankItemParentObject.gameObject, BankItemObjectPrefab);
                YMUIBankItemObject Item = ItemObject.GetComponent<YMUIBankItemObject>();
                if (Item == null)
                {
                    YMDebug.Log(YMLogType.Error, "Create Object Error!! [UpdateBagItemList::UpdateBankItemList]");
                    return;
                }
                _CreatedBankItem.Add(Item);
                UIBankItem = Item;
            }
            else
            {
                UIBankItem = _CreatedBankItem[CreateCount];
            }
            UIBankItem.gameObject.SetActive(true);
            // The flag is false for bank rows and true for bag rows; each row gets this popup and
            // the shared info object, not a copy.
            UIBankItem.Initialize(false, this, _BankItems[i]);
            ++CreateCount;
        }

        for (int i = CreateCount; i < _CreatedBankItem.Count; ++i)
            _CreatedBankItem[i].gameObject.SetActive(false);
        BankItemParentObject.Reposition();
    }
    void UpdateBankSize()
    {
        _BankSize = 0;
        foreach (YMUIBankItemInfo ItemInfo in _BankItems)
        {
            // Example: entries of AddWeight 3 with count 4 and AddWeight 5 with count 1 give a
            // bank size of 12 + 5 = 17.
            _BankSize += ItemInfo.ItemTableData.AddWeight * ItemInfo.ItemCount;
        }
        UpdateBankBar();
    }
    void UpdateBankTitleCount()
    {
        // Shows the number of entries, not their weight, against a fixed 50, the same cap
        // AddBankItem puts on new entries.
        BankTitleLabel.text = (string.Format(YMDataManager.GetInstance().GetString(5355,"창고({0}/{1})", YMLanguageType.Language), _BankItems.Count, 50));
    }
    void UpdateBankBar()
    {
        float FillAmount = 0;
        float Percent = 0;
        // Both must be positive, which also avoids dividing by a zero maximum; otherwise the bar
        // stays empty and 0% is shown.
        if (_MaxBankSize > 0 && _BankSize > 0)
        {
            FillAmount = (float)_BankSize / _MaxBankSize;
            Percent = FillAmount * 100;
        }
        // Example: 30 of 120 gives fillAmount 0.25 and the text 30/120BW(25.00%).
        BankSizeLabel.text = string.Format("{0:D}/{1:D}BW({2:N2}%)", _BankSize, _MaxBankSize, Percent);
        BankGaugeBar.fillAmount = FillAmount;
        // The level label is optional, while the bar and size label are used without a check.
        if( BankLevelLabel != null)
        {
            StringBuilder Builder = new StringBuilder();
            Builder.Append("Lv. ");
            Builder.Append(YMUserDataManager.GetInstance().UserInfo.BankLevel);
            BankLevelLabel.text = Builder.ToString();
        }
    }
    /// <summary>
    /// Moves Count units of a bag entry into the bank copies. Count must lie between 1 and the
    /// entry's count, and the added weight must fit: with 90 of 100 used, 3 units of AddWeight 4
    /// need 12 and are refused without a message.
    /// </summary>
    public void AddBankItem(YMUIBankItemInfo ItemInfo, int Count)
    {
        if (ItemInfo == null)
            return;
        if (Count <= 0)
            return;
        if (Count > ItemInfo.ItemCount)
            return;
        int NeedSize = ItemInfo.ItemTableData.AddWeight * Count;
        if (_BankSize + NeedSize > _MaxBankSize)
            return;
        YMUIBankItemInfo getItem = null;
        // Stackable items join a bank entry of the same ItemID whose ItemUniqueID is 0 or equal to
        // the source's; a 0 entry is stamped with the source's ID so CheckChangeBagItem can pair
        // it with this bag item.
        if (ItemInfo.ItemTableData.IsItemOverlap)
        {
            for (int i = 0; i < _BankItems.Count; ++i)
            {
                if (_BankItems[i].ItemID == ItemInfo.ItemID)
                {
                    if (_BankItems[i].ItemUniqueID == 0)
                        _BankItems[i].ItemUniqueID = ItemInfo.ItemUniqueID;
                    else if (_BankItems[i].ItemUniqueID != ItemInfo.ItemUniqueID)
                        continue;
                    getItem = _BankItems[i];
                    break;
                }
            }
        }
        if (getItem != null)
        {
            // Both sides change by the same amount, so the total units stay the same.
            getItem.ItemCount += Count;
            ItemInfo.ItemCount -= Count;
        }
        else
        {
            // The 50-entry cap applies only when a new entry is needed, since merging into a stack
            // is allowed at any count; it is checked before any change, so a refusal leaves both
            // lists as they were.
            if(_BankItems.Count >= 50)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9028, "더 이상 창고에 넣을 수 없습니다.", YMLanguageType.Language),false);
                return;
            }
            getItem = new YMUIBankItemInfo();
            // The fresh copy keeps the source's IDs, so its ItemUniqueID ties it back to the bag
            // item when changes are checked.
            getItem.Copy(ItemInfo);
            getItem.ItemCount = Count;
            ItemInfo.ItemCount -= Count;
            _BankItems.Add(getItem);
        }
       
        // Bag entries emptied by the move are dropped unless IsNoDelete, which keeps them in the
        // list at count 0.
        for (int i = 0; i < _BagItems.Count; ++i)
        {
            if (_BagItems[i].ItemTableData.IsNoDelete == false && _BagItems[i].ItemCount <= 0)
                _BagItems.Remove(_BagItems[i]);
        }
        // Any local move enables Apply; CopyItems and an empty difference disable it again.
        ApplayButton.isEnabled = true;
        UpdateBagItemList();
        UpdateBankItemList();
        UpdateBankSize();
        UpdateBankTitleCount();
    }
    /// <summary>
    /// Moves Count units of a bank entry into the bag copies, the reverse of AddBankItem, with no
    /// weight check or entry cap on the bag side.
    /// </summary>
    public void AddBagItem(YMUIBankItemInfo ItemInfo, int Count)
    {
        if (ItemInfo == null)
            return;
        if (ItemInfo == null)
            return;
        if (Count <= 0)
            return;
        if (Count > ItemInfo.ItemCount)
            return;
        YMUIBankItemInfo getItem = null;
        // Stacks pair by BankUniqueID here: a bag entry of the same ItemID with 0 is stamped with
        // the source's bank ID, which CheckChangeBankItem uses to match it with the server's bank
        // item.
        if (ItemInfo.ItemTableData.IsItemOverlap)
        {
            for (int i = 0; i < _BagItems.Count; ++i)
            {
                if (_BagItems[i].ItemID == ItemInfo.ItemID)
                {
                    if (_BagItems[i].BankUniqueID == 0)
                        _BagItems[i].BankUniqueID = ItemInfo.BankUniqueID;
                    else if (_BagItems[i].BankUniqueID != ItemInfo.BankUniqueID)
                        continue;
                    getItem = _BagItems[i];
                    break;
                }
            }
        }

        if (getItem != null)
        {
            getItem.ItemCount += Count;
            ItemInfo.ItemCount -= Count;
        }
        else
        {
            getItem = new YMUIBankItemInfo();
            getItem.Copy(ItemInfo);
            getItem.ItemCount = Count;
            ItemInfo.ItemCount -= Count;
            _BagItems.Add(getItem);
        }
        // Only the first bank entry at zero count is removed, and IsNoDelete is not consulted on
        // this side.
        for (int i = 0; i < _BankItems.Count; ++i)
        {
            if (_BankItems[i].ItemCount <= 0)
            {
                _BankItems.Remove(_BankItems[i]);
                break;
            }
        }
        ApplayButton.isEnabled = true;
        UpdateBagItemList();
        UpdateBankItemList();
        UpdateBankSize();
        UpdateBankTitleCount();
    }
    /// <summary>
    /// Rebuilds both working lists from the managers, so any moves not yet applied are lost; the
    /// bank size is recomputed by UpdateBankSize at the end.
    /// </summary>
    void CopyItems()
    {
        ApplayButton.isEnabled = false;
        _BagItems.Clear();
        _BankItems.Clear();
        _BankSize = 0;
        _MaxBankSize = YMBankManger.GetInstance().GetMaxBankSize();
        CopyBagItems();  
        CopyBankItems();

        UpdateBagItemList();
        UpdateBankItemList();
        UpdateBankSize();
        UpdateBankTitleCount();
    }
    void CopyBagItems()
    {
        Dictionary<long, YMBagItemObject> BagItems = YMBagManager.GetInstance().GetBagItems();
        foreach (KeyValuePair<long, YMBagItemObject> Pair in BagItems)
        {
            YMBagItemObject Item = Pair.Value;
            // Empty items are skipped unless IsNoDelete, and only IsInvenItem items are offered
            // for moving.
            if (Item.ItemCount <= 0 && Item.ItemTableData.IsNoDelete == false)
                continue;
            if (Item.ItemTableData.IsInvenItem == false)
                continue;
            YMUIBankItemInfo UIBankItem = new YMUIBankItemInfo();
            // Bag copies get only ItemUniqueID here and bank copies only BankUniqueID; the move
            // methods pair the two sides through these IDs.
            UIBankItem.ItemUniqueID = (long)Item.ItemUniqueID;
            UIBankItem.ItemID = (int)Item.ItemID;
            UIBankItem.ItemCount = (int)Item.ItemCount;
            UIBankItem.EnchantCount = (byte)Item.EnchantCount;
            UIBankItem.Exp = Item.Exp;
            UIBankItem.ItemEffectID = Item.ItemEffectID;
            UIBankItem.ItemTableData = Item.ItemTableData;
            _BagItems.Add(UIBankItem);
        }
    }
    void UpdateSortBagItem()
    {
        _BagItems.Sort((x, y) => x.ItemTableData.InvenOrder.CompareTo(y.ItemTableData.InvenOrder));

    }
    void CopyBankItems()
    {
        Dictionary<long, YMBankItemInfo> BankItems = YMBankManger.GetInstance().BankItems;
        foreach(KeyValuePair<long, YMBankItemInfo> Pair in BankItems)
        {
            YMBankItemInfo Item = Pair.Value;
            YMUIBankItemInfo UIBankItem = new YMUIBankItemInfo();
            UIBankItem.BankUniqueID = Item.BankUniqueID;
            UIBankItem.ItemID = Item.ItemID;
            UIBankItem.ItemCount = Item.ItemCount;
            UIBankItem.EnchantCount = Item.EnchantCount;
            UIBankItem.Exp = Item.Exp;
            UIBankItem.ItemEffectID = Item.ItemEffectID;
            UIBankItem.ItemTableData = Item.ItemTableData;
            _BankItems.Add(UIBankItem);
        }


    }
    void UpdateSortBankItem()
    {
        _BankItems.Sort((x, y) => x.ItemTableData.InvenOrder.CompareTo(y.ItemTableData.InvenOrder));
    }
    /// <summary>
    /// Deposits are collected before withdrawals into one list; an empty list just disables Apply,
    /// otherwise a waiting indicator is shown and the reply goes to UserBankUpdateAck.
    /// </summary>
    public void ApplyBankClick()
    {
        YMMMPacketUserBankUpdateReq UpdateReq = new YMMMPacketUserBankUpdateReq();
        UpdateReq.m_BankUpdateInfos = new List<YMPacketBankUpdateInfo>();
        CheckChangeBagItem(ref UpdateReq.m_BankUpdateInfos);
        CheckChangeBankItem(ref UpdateReq.m_BankUpdateInfos);
        if(UpdateReq.m_BankUpdateInfos.Count <= 0)
        {
            ApplayButton.isEnabled = false;
            return;
        }
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
        YMMMPacketUserBankUpdateAck UpdateAck = new YMMMPacketUserBankUpdateAck();
        MonoSingleton<YMMMServer>.Instance.Send(UpdateReq, UpdateAck, UserBankUpdateAck);
    }
    /// <summary>
    /// Builds deposit entries (InBank true) from bank copies that carry a bag ItemUniqueID, keeping
    /// only bag items that still exist with a positive count.
    /// </summary>
    void CheckChangeBagItem(ref List<YMPacketBankUpdateInfo> UpdateInfos)
    {
        Dictionary<long, YMUIBankItemInfo> ChangeItems = new Dictionary<long, YMUIBankItemInfo>();
        foreach (YMUIBankItemInfo ItemInfo in _BankItems)
        {
            if (ItemInfo.ItemUniqueID <= 0)
                continue;
            ChangeItems.Add(ItemInfo.ItemUniqueID, ItemInfo);
        }
        if (ChangeItems.Count <= 0)
            return;
        Dictionary<long, YMBagItemObject> BagItems = YMBagManager.GetInstance().GetBagItems();
        foreach (KeyValuePair<long, YMBagItemObject> Pair in BagItems)
        {
            YMBagItemObject ItemObject = Pair.Value;
            if (ItemObject.ItemCount <= 0)
                continue;
            if (ChangeItems.ContainsKey(ItemObject.ItemUniqueID) == false)
                continue;
            YMUIBankItemInfo ChangeItemInfo = ChangeItems[ItemObject.ItemUniqueID];
            if (ChangeItemInfo.ItemCount == 0)
                continue;
            YMPacketBankUpdateInfo UpdateInfo = new YMPacketBankUpdateInfo();
            UpdateInfo.InBank = true;
            UpdateInfo.BankUniqueID = ChangeItemInfo.BankUniqueID;
            UpdateInfo.ItemUniqueID = ChangeItemInfo.ItemUniqueID;
            UpdateInfo.ItemID = ChangeItemInfo.ItemID;
            // For a stack already in the bank only the increase is sent, so a server count of 10
            // and a copy of 14 send 4; a new bank entry sends its whole count.
            if(UpdateInfo.BankUniqueID > 0)
            {
                if (YMBankManger.GetInstance().BankItems.ContainsKey(UpdateInfo.BankUniqueID))
                    UpdateInfo.ItemCount = ChangeItemInfo.ItemCount - YMBankManger.GetInstance().BankItems[UpdateInfo.BankUniqueID].ItemCount;
            }
            else
                UpdateInfo.ItemCount = ChangeItemInfo.ItemCount;
            // A zero or negative difference means nothing was added, so no entry is sent.
            if (UpdateInfo.ItemCount <= 0)
                continue;
            UpdateInfos.Add(UpdateInfo);
        }
    }
    /// <summary>
    /// Mirror of the deposit check: bag copies carrying a BankUniqueID become withdrawal entries
    /// (InBank false) for bank items that still have a positive count.
    /// </summary>
    void CheckChangeBankItem(ref List<YMPacketBankUpdateInfo> UpdateInfos)
    {
        Dictionary<long, YMUIBankItemInfo> ChangeItems = new Dictionary<long, YMUIBankItemInfo>();
        foreach (YMUIBankItemInfo ItemInfo in _BagItems)
        {
            if (ItemInfo.BankUniqueID <= 0)
                continue;
            ChangeItems.Add(ItemInfo.BankUniqueID, ItemInfo);
        }
        if (ChangeItems.Count <= 0)
            return;

        Dictionary<long, YMBankItemInfo> BankItems = YMBankManger.GetInstance().BankItems;
        foreach (KeyValuePair<long, YMBankItemInfo> Pair in BankItems)
        {
            YMBankItemInfo ItemObject = Pair.Value;
            if (ItemObject.ItemCount <= 0)
                continue;
            if (ChangeItems.ContainsKey(ItemObject.BankUniqueID) == false)
                continue;
            YMUIBankItemInfo ChangeItemInfo = ChangeItems[ItemObject.BankUniqueID];
            if (ChangeItemInfo.ItemCount == 0)
                continue;
            YMPacketBankUpdateInfo UpdateInfo = new YMPacketBankUpdateInfo();
            UpdateInfo.InBank = false;
            UpdateInfo.BankUniqueID = ChangeItemInfo.BankUniqueID;
            UpdateInfo.ItemUniqueID = ChangeItemInfo.ItemUniqueID;
            UpdateInfo.ItemID = ChangeItemInfo.ItemID;
            // When merged into an existing bag stack, only the increase over the current bag count
            // is sent: 25 in the copy against 20 in the bag gives 5.
            if (ChangeItemInfo.ItemUniqueID > 0)
            {
                YMBagItemObject ChangeBagItemObject = YMBagManager.GetInstance().GetBagItem(ChangeItemInfo.ItemUniqueID);
                if(ChangeBagItemObject != null)
                    UpdateInfo.ItemCount = ChangeItemInfo.ItemCount - (int)ChangeBagItemObject.ItemCount;
            }
            else
                UpdateInfo.ItemCount = ChangeItemInfo.ItemCount;
            if (UpdateInfo.ItemCount <= 0)
                continue;
            UpdateInfos.Add(UpdateInfo);
        }
    }
    /// <summary>
    /// The waiting indicator is hidden in both cases; on timeout the UserBank schedule is handed to
    /// YMMMTimeOut instead of processing a reply.
    /// </summary>
    void UserBankUpdateAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        if (TimeOut)
        {
            YMMMTimeOut.AddScheduleList(new List<YMNetPacketSchedule> { YMNetPacketSchedule.UserBank });
            return;
        }
            
        YMMMPacketUserBankUpdateAck UserBankAck = PacketBase as YMMMPacketUserBankUpdateAck;
        YMNetworkBank.UserBankUpdateAck(UserBankAck);
    }
    public void BankExtendClick()
    {
        // Bank level 3 or higher shows a message instead of opening the extend popup.
        if (YMUserDataManager.GetInstance().UserInfo.BankLevel >= 3)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(5357, "이미 최대치 입니다.", YMLanguageType.Language), false);
            return;
        }
        YMUIBankExtendPopupInfo PopupInfo = new YMUIBankExtendPopupInfo();
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }
}
