/*
 * Shows the player's bag as a tabbed grid. It reads every item from the bag manager, keeps the
 * ones that belong to the current tab and have a positive count, sorts them by inventory order,
 * and fills a pool of grid cells that is reused between refreshes. Initialize has to run first: it
 * sets the labels, fills the grid, and subscribes UpdateBagItems to the bag-change event, which
 * DestoryPopup removes. ItemClick sets SelectItemInfo, and Update polls that selection every
 * frame, redrawing the detail panel only when the item ID or count changes. The sell, compose/use
 * and extend buttons check the selection and other conditions, then open other popups or send a
 * use-item request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMPacket;
using Shared;
using YMDebugDLL;
using System.Text;

using Comparison_BagItemSort = System.Comparison<YMBagItemObject>;

public class YMUIBagPopup : YMUIPopup
{
    private YMUIBagPopupInfo _UIPopupInfo = null;

    public UIButton CloseButton; // 팝업 닫기 버튼
    
    public UILabel TitleLabel; // 가방 레이블
    public UILabel SelectItemNameLabel; // 선택된 아이템의 이름
    public UILabel SelectItemDescLabel; // 선택된 아이템의 설명
    public UILabel SelectSellPriceValueLabel; // 선택된 아이템의 판매금액
    public UILabel SellPriceTextLabel;// 판매단가 레이블

    /***************************************/
    public GameObject BagItemObjetPrefab; // 가방안에 들어갈 아이템 프리팹(인벤토리 위에 여러개로 보여짐)
    public UIGrid ParentObject; // 그리드(인벤토리를 8칸패널안에 보여줌).
    public UIDraggableCamera BagDraggableCamera; // 가방 드래그 되는 카메라

    /***************************************/
    public YMUITabObject[] TabObjects; // 상단에 있는(조각,광물,아이템,기타) 객체들을 배열로 가짐

    public YMUIButtonObject SellButtonObject; // 판매 버튼
    public YMUIButtonObject MultiButtonObject; // 사용(또는 합성) 버튼
    /***************************************/

    public UIViewport UIItemView; // 3D 아이콘 오브젝트가 없을 경우 사용할 것
    public GameObject UISelectIconParentObject; // 선택된 아이템 UI 아이콘 폼
    public UIButton UIUseButton;

    /// <summary>
    /// Starts at the enum value 0, so the TabClick(0) call in Initialize returns early. The first
    /// grid fill therefore comes from the UpdateBagItems call placed just before it.
    /// </summary>
    private YMUIBagTabType _CurrentBagType; // 현재 탭 선택

    /// <summary>
    /// Pool of grid cells that grows but never shrinks. Cells past the current tab's item count are
    /// kept but deactivated.
    /// </summary>
    private List<YMUIBagItemIDObject> _CreatedBagItemObject = new List<YMUIBagItemIDObject>();
    /// <summary>
    /// Rebuilt by UpdateCurrentTabBagItems. It holds only inventory items of the current tab with a
    /// count above zero, sorted by InvenOrder.
    /// </summary>
    private List<YMBagItemObject> _CurrentBagTabItem = new List<YMBagItemObject>();

    /// <summary>
    /// Icon instance created in Initialize under UISelectIconParentObject. It shows the selected
    /// item in the detail panel.
    /// </summary>
    private YMUIIconObject _SelectBagItem = null;

    /// <summary>
    /// Set by ItemClick and cleared by TabClick. UpdateBagItems swaps it for the fresh object with
    /// the same unique ID, or nulls it when that item has left the tab.
    /// </summary>
    public YMBagItemObject SelectItemInfo { get; private set; }
    /// <summary>
    /// Cache of the item ID and count last drawn by UpdateSelectItemInfo. An ID of -1 means the
    /// detail panel is currently empty.
    /// </summary>
    private int _LastSelectItemID = -1;
    private int _LastSelectItemCount = -1;

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = UIPopupInfo as YMUIBagPopupInfo;

        TitleLabel.text = YMDataManager.GetInstance().GetString((int)YMStr.P1100, "가방");
        SellPriceTextLabel.text = YMDataManager.GetInstance().GetString((int)YMStr.P1107, "판매단가");
        SellButtonObject.SetText(YMDataManager.GetInstance().GetString((int)YMStr.P1106, "판매"));
        MultiButtonObject.SetActive(false);

        InitializeTabName();
        ResetSelectItemInfo();

        // Fills the grid for the default tab. It must be called here because TabClick(0) below
        // does nothing while _CurrentBagType is still 0.
        UpdateBagItems();

        TabClick(0);

        // 가방 내용이 바뀌면 UpdateBagItems 함수를 호출해서 갱신해 줍니다.
        EventDelegate.Add(YMBagManager.GetInstance().BagChange, UpdateBagItems);


        // UIItemView is optional and is only sized when it is assigned.
        if (UIItemView != null)
        {
            UIItemView.fullSize = Camera.main.orthographicSize;
        }

        // Creates the detail icon from the global prefab and clears it. The first non-null
        // selection seen by Update then fills it.
        GameObject SelObj = NGUITools.AddChild(UISelectIconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
        _SelectBagItem = SelObj.GetComponent<YMUIIconObject>();
        _SelectBagItem.SetItem(null);
    }

    protected override void DestoryPopup()
    {
        // Unhooks the bag-change handler so the event no longer calls into this destroyed popup.
        EventDelegate.Remove(YMBagManager.GetInstance().BagChange, UpdateBagItems);
        base.DestoryPopup();
    }

    /// <summary>
    /// Casts each array index to YMUIBagTabType, so TabObjects must be ordered to match the enum
    /// values of PIECE, MINERAL, ITEM and ETC. An index matching none of these keeps the previous
    /// tab's name, or "NONE" if it is index 0.
    /// </summary>
    private void InitializeTabName()
    {
        string TabName = "NONE";
        for (int i = 0; i < TabObjects.Length; ++i)
        {
            YMUIBagTabType TabType = (YMUIBagTabType)i;
            switch (TabType)
            {
                case YMUIBagTabType.PIECE:
                    TabName = YMDataManager.GetInstance().GetString((int)YMStr.P1101, "조각");
                    break;
                case YMUIBagTabType.MINERAL:
                    TabName = YMDataManager.GetInstance().GetString((int)YMStr.P1102, "광물");
                    break;
                case YMUIBagTabType.ITEM:
                    TabName = YMDataManager.GetInstance().GetString((int)YMStr.P1103, "아이템");
                    break;
                case YMUIBagTabType.ETC:
                    TabName = YMDataManager.GetInstance().GetString((int)YMStr.P1104, "기타");
                    break;
            }
            TabObjects[i].TabNameLabel.text = TabName;
        }
    }

    private void ResetSelectItemInfo()
    {
        SelectItemNameLabel.text = string.Empty;
        SelectItemDescLabel.text = string.Empty;
        SelectSellPriceValueLabel.text = "0";
    }

    /// <summary>
    /// Runs every frame. It skips all work until the data manager instance exists.
    /// </summary>
    public void Update()
    {
        if (YMDataManager.GetInstance() == null)
        {
            return;
        }

        UpdateSelectItemInfo();
    }

    /// <summary>
    /// With no selection it clears the panel once, setting the cached ID to -1, and later frames do
    /// nothing. With a selection it returns early while the ID and count match the cache; otherwise
    /// it updates the cache and redraws the icon, name, weight and price.
    /// </summary>
    private void UpdateSelectItemInfo()
    {
        if (SelectItemInfo == null)
        {
            if (_LastSelectItemID != -1)
            {
                _LastSelectItemID = -1;
                ResetSelectItemInfo();
                _SelectBagItem.SetItem(null);
            }
            return;
        }

        if (_LastSelectItemID == SelectItemInfo.ItemID && _LastSelectItemCount == (int)SelectItemInfo.ItemCount)
        {
            return;
        }

        _LastSelectItemID = SelectItemInfo.ItemID;
        _LastSelectItemCount = (int)SelectItemInfo.ItemCount;
        _SelectBagItem.SetItem(SelectItemInfo);
        _SelectBagItem.SetParticleScale(1.3f);


        // The cache has already been updated at this point, so a missing item table is not retried
        // until the selected ID or count changes.
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (ItemTable == null)
        {
            return;
        }

        if (ItemTable.TableData.ContainsKey(SelectItemInfo.ItemID))
        {
            YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[SelectItemInfo.ItemID];
            SelectItemNameLabel.text = YMDataManager.GetInstance().GetItemName(SelectItemInfo.ItemID , YMLanguageType.Language);

            StringBuilder SBuilder = new StringBuilder();
            SBuilder.Append(YMDataManager.GetInstance().GetItemName(SelectItemInfo.ItemID, YMLanguageType.Desc));

            SBuilder.Append("\n");
            SBuilder.Append("\n");

            SBuilder.Append(YMDataManager.GetInstance().GetString((int)YMStr.P1110, "무게: "));
            SBuilder.Append(" ");
            // Total weight is the per-unit AddWeight times the stack count. For example, AddWeight
            // 3 with a count of 5 shows 15.
            SBuilder.Append(ItemTableData.AddWeight * (int)SelectItemInfo.ItemCount);

            SelectItemDescLabel.text = SBuilder.ToString();
            if (ItemTableData.IsStoreSell)
            {
                // The "#,##0" format adds group separators, so 12345 shows as "12,345" under a
                // culture that uses commas. Items that are not store-sellable show 0.
                SelectSellPriceValueLabel.text = ItemTableData.StoreSellPrice.ToString("#,##0");
            }
            else
            {
                SelectSellPriceValueLabel.text = "0";
            }
        }
        else
        {
            // An item ID missing from the table shows "None" rather than leaving the previous
            // item's text.
            SelectItemNameLabel.text = "None";
            SelectItemDescLabel.text = "None";
            SelectSellPriceValueLabel.text = "0";
        }
    }

    /// <summary>
    /// 아이템 목록을 변경(합성 후에 리바뉴얼 호출해주는 용도)
    /// </summary>
    private void UpdateBagItems()
    {
        // Hides every pooled cell first, so cells beyond the new item count stay hidden after the
        // rebuild.
        for (int i = 0; i < _CreatedBagItemObject.Count; ++i)
        {
            _CreatedBagItemObject[i].gameObject.SetActive(false);
        }

        // 인벤토리 아이템 구하기(업데이트)
        UpdateCurrentTabBagItems();

        int ObjectCount = _CurrentBagTabItem.Count;
        for (int i = 0; i < ObjectCount; ++i)
        {
            YMBagItemObject BagItemObject = _CurrentBagTabItem[i];
            // Index i reuses pooled cell i when one exists; otherwise a new cell is instantiated
            // under the grid and added to the pool.
            if (i >= _CreatedBagItemObject.Count)
            {
                // Create
                GameObject Obj = NGUITools.AddChild(ParentObject.gameObject, BagItemObjetPrefab);
                if (Obj != null)
                {
                    YMUIBagItemIDObject BagItemObject_ = Obj.GetComponent<YMUIBagItemIDObject>();
                    if (BagItemObject_ != null)
                    {
                        BagItemObject_.Initialize(this, BagItemObject);
                        _CreatedBagItemObject.Add(BagItemObject_);
                    }
                    else
                    {
                        YMDebug.Log(YMLogType.ERROR, "Create BagItem Error!! [YMUIBagPopup::UpdateBagItems]");
                    }
                }
            }
            else
            {
                // Setting
                _CreatedBagItemObject[i].gameObject.SetActive(true);
                _CreatedBagItemObject[i].Initialize(this, BagItemObject);
            }
        }
        // Re-lays out the grid after cells were shown, hidden or added.
        ParentObject.Reposition();

        // Keeps the selection across rebuilds by matching ItemUniqueID, which swaps in the new
        // object so Update sees the new count. If the item is no longer in this tab, for example
        // after it was sold or used up, the selection is cleared and Update empties the panel.
        if (SelectItemInfo != null)
        {
            bool Selected = false;
            for (int i = 0; i < _CurrentBagTabItem.Count; ++i)
            {
                YMBagItemObject BagItemObject = _CurrentBagTabItem[i];
                if (BagItemObject.ItemUniqueID == SelectItemInfo.ItemUniqueID)
                {
                    SelectItemInfo = BagItemObject;
                    Selected = true;
                    break;
                }
            }

            if (!Selected)
            {
                SelectItemInfo = null;
            }
        }
    }

    /// <summary>
    /// 탭메뉴 클릭
    /// </summary>
    /// <param name="TabType"></param>
    public void TabClick(int TabType)
    {
        // Clicking the tab that is already active does nothing.
        if ((int)_CurrentBagType == TabType)
        {
            return;
        }

        YMDebug.Log(YMLogType.DEBUG, "TabClick: " + TabType);

        // Clears the selection before the rebuild, so the selection search in UpdateBagItems is
        // skipped and the detail panel resets on the next Update.
        SelectItemInfo = null;
        MultiButtonObject.SetActive(false);
        _CurrentBagType = (YMUIBagTabType)TabType;
        UpdateBagItems();
        ParentObject.Reposition();
    }

    /// <summary>
    /// 외부에서 조각창으로 '직접' 선택하여 보여줄 때
    /// </summary>
    /// <param name="ItemID"></param>
    public void SelectTabItem(int ItemID)
    {
        // Non-positive IDs are ignored.
        if (ItemID <= 0)
        {
            return;
        }

        YMBagItemObject SelectBagItemObject = null;

        // Searches only the current tab and matches by ItemID, not unique ID. With several stacks
        // of one item, the first one in InvenOrder order is selected, and an item in another tab
        // is not found.
        int ObjectCount = _CurrentBagTabItem.Count;
        for (int i = 0; i < ObjectCount; ++i)
        {
            YMBagItemObject BagItemObject = _CurrentBagTabItem[i];
            if (BagItemObject.ItemID == ItemID)
            {
                SelectBagItemObject = BagItemObject;
                break;
            }
        }

        if (SelectBagItemObject != null)
        {
            ItemClick(SelectBagItemObject);
        }
    }

    /// <summary>
    /// 선택된 탭에 있는 아이템 리스트 표시
    /// </summary>
    private void UpdateCurrentTabBagItems()
    {
        _CurrentBagTabItem.Clear();

        Dictionary<long, YMBagItemObject> BagItemObjects = YMBagManager.GetInstance().GetBagItems();
        foreach (KeyValuePair<long, YMBagItemObject> Iter in BagItemObjects)
        {
            YMBagItemObject BagItemObject = Iter.Value;
            // Items whose table row is not marked as inventory items never appear in any tab.
            if (BagItemObject.ItemTableData.IsInvenItem == false)
            {
                continue;
            }
            // Character items map to NONE, so they only show when _CurrentBagType itself is NONE.
            YMUIBagTabType TabType = ConvertItemTypeToBagTabType(BagItemObject.ItemTableData.ItemType);
            if (_CurrentBagType == TabType)
            {
                if ((int)BagItemObject.ItemCount > 0)
                {
                    _CurrentBagTabItem.Add(BagItemObject);
                }
            }
        }

        // Sorts ascending by InvenOrder. List.Sort is not stable, so items with equal InvenOrder
        // may change places between rebuilds.
        _CurrentBagTabItem.Sort(delegate(YMBagItemObject x, YMBagItemObject y) {
            return x.ItemTableData.InvenOrder.CompareTo(y.ItemTableData.InvenOrder);
        });
    }

    /// <summary>
    /// Maps an item type to its bag tab: the three piece types go to PIECE, minerals to MINERAL,
    /// use items and random boxes to ITEM, and characters to NONE. Every other type, including
    /// unlisted ones, goes to ETC.
    /// </summary>
    private YMUIBagTabType ConvertItemTypeToBagTabType(YMItemType ItemType)
    {
        switch (ItemType)
        {
            case YMItemType.YMIT_RESOURCES_PIECE:
                return YMUIBagTabType.PIECE;

            case YMItemType.YMIT_CHARACTER_PIECE:
                return YMUIBagTabType.PIECE;

            case YMItemType.YMIT_MINERAL:
                return YMUIBagTabType.MINERAL;

            case YMItemType.YMIT_CHARACTER:
                return YMUIBagTabType.NONE;

            case YMItemType.YMIT_USE_ITEM:
                return YMUIBagTabType.ITEM;

            case YMItemType.YMIT_MATERIAL_ITEM:
                return YMUIBagTabType.ETC;

            case YMItemType.YMIT_EXCAVATOR_ITEM:
                return YMUIBagTabType.ETC;

            case YMItemType.YMIT_REPAIR_ITEM:
                return YMUIBagTabType.ETC;
            case YMItemType.YMIT_RANDOM_BOX:
                return YMUIBagTabType.ITEM;

            case YMItemType.YMIT_MINERAL_PIECE:
                return YMUIBagTabType.PIECE;
        }

        return YMUIBagTabType.ETC;
    }

    /// <summary>
    /// 인벤토리 아이템 정보 입력
    /// </summary>
    /// <param name="UserItemInfo"></param>
    public void ItemClick(YMBagItemObject UserItemInfo)
    {
        // A null item is ignored and leaves the current selection in place.
        if (UserItemInfo == null)
        {
            return;
        }

        SelectItemInfo = UserItemInfo;
        
        // The multi button is hidden first and shown again only for mineral pieces (compose label)
        // and random boxes (use label). These are the same two types MultiButtonClick acts on.
        MultiButtonObject.SetActive(false);

        // 선택된 아이템이 합성가능 아이템이면..
        switch (SelectItemInfo.ItemTableData.ItemType)
        {
            case YMItemType.YMIT_MINERAL_PIECE:
                MultiButtonObject.SetActive(true);
                MultiButtonObject.SetText(YMDataManager.GetInstance().GetString((int)YMStr.P1105, "합성"));
                break;

            case YMItemType.YMIT_RANDOM_BOX:
                MultiButtonObject.SetActive(true);
                MultiButtonObject.SetText(YMDataManager.GetInstance().GetString((int)YMStr.P1112, "사용"));
                break;
        }


    }

    /// <summary>
    /// 판매버튼
    /// </summary>
    public void SellButtonClick()
    {
        // Checks run in this order: a local player exists, its depth is 0 or less (selling is
        // blocked underground), an item is selected, the item is store-sellable, and it is not an
        // equipped mineral. Only after all of these pass does it open the sell popup with the
        // selected item.
        YMDebug.Log(YMLogType.DEBUG, "SellButtonClick");

        YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer() as YMLocalPlayerObject;
        if (LocalPlayer == null)
        {
            return;
        }

        int Depth = LocalPlayer.GetDepth();
        if (Depth > 0)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox((YMDataManager.GetInstance().GetString((int)YMStr.P1126, "지하에서는 판매할 수 없습니다.")), false);
            return;
        }

        if (SelectItemInfo == null)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox((YMDataManager.GetInstance().GetString((int)YMStr.P1127, "선택된 아이템이 없습니다.")), false);
            return;
        }

        if (SelectItemInfo.ItemTableData.IsStoreSell == false)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox((YMDataManager.GetInstance().GetString((int)YMStr.P1128, "판매할 수 없는 아이템입니다.")), false);
            return;
        }

        if (SelectItemInfo.ItemTableData.ItemType == YMItemType.YMIT_MINERAL && YMUserDataManager.GetInstance().IsEquipItem(SelectItemInfo.ItemUniqueID))
        {
            YMUIPopupManager.GetInstance().MiniMessageBox((YMDataManager.GetInstance().GetString((int)YMStr.P1129, "장착중인 아이템은 판매할 수 없습니다.")), false);
            return;
        }

        // 선택창으로 이동
        YMUISellPopupInfo UIPopupInfo = new YMUISellPopupInfo();
        UIPopupInfo.SelectItemInfo = SelectItemInfo;
        YMUIPopupManager.GetInstance().Popup(UIPopupInfo);
    }

    /// <summary>
    /// 다중 버튼(합성 또는 보물상자)
    /// </summary>
    public void MultiButtonClick()
    {
        // Mineral pieces open the compose popup for their ItemID. Random boxes show the waiting
        // overlay and send a use request carrying that one unique ID, with UserUseItemAck as the
        // reply handler. Other types do nothing.
        YMDebug.Log(YMLogType.DEBUG, "MultiButtonClick");
        if (SelectItemInfo == null)
        {
            return;
        }

        switch (SelectItemInfo.ItemTableData.ItemType)
        {
            case YMItemType.YMIT_MINERAL_PIECE:
                // 합성
                YMUIComposePopupInfo UIPopupInfo = new YMUIComposePopupInfo();
                UIPopupInfo.SelectItemID = SelectItemInfo.ItemID;
                YMUIPopupManager.GetInstance().Popup(UIPopupInfo);
                break;

            case YMItemType.YMIT_RANDOM_BOX:
                // 보물상자
                YMWaitingManager.GetInstance().VisibleWaitingObject(true);

                YMMMPacketUserUseItemReq Req = new YMMMPacketUserUseItemReq();
                Req.m_UseItemUniqueIDs = new List<long>();
                Req.m_UseItemUniqueIDs.Add(SelectItemInfo.ItemUniqueID);

                YMMMPacketUserUseItemAck Ack = new YMMMPacketUserUseItemAck();
                YMMMServer.Instance.Send(Req, Ack, UserUseItemAck);
                break;
        }

    }

    /// <summary>
    /// 가방 확장 버튼
    /// </summary>
    public void BagExtendClick()
    {
        // A bag level of 20 or higher shows the already-at-maximum message instead of opening the
        // extend popup.
        if (YMUserDataManager.GetInstance().UserInfo.BagLevel >= 20)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox((YMDataManager.GetInstance().GetString((int)YMStr.P1130, "이미 최대치 입니다.")), false);
			return;
        }

        YMUIBagExtendPopupInfo UIPopupInfo = new YMUIBagExtendPopupInfo();
        YMUIPopupManager.GetInstance().Popup(UIPopupInfo);
    }

    /// <summary>
    /// Hides the waiting overlay in both cases. On timeout it calls
    /// YMMMTimeOut.AddScheduleUserItemList; otherwise it passes the cast reply to
    /// YMNetworkUserItem.UserUseItemAck.
    /// </summary>
    private void UserUseItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);
        if (TimeOut)
        {
            YMMMTimeOut.AddScheduleUserItemList();
        }
        else
        {
            YMMMPacketUserUseItemAck _Ack = PacketBase as YMMMPacketUserUseItemAck;
            YMNetworkUserItem.UserUseItemAck(_Ack);
        }
    }
}
