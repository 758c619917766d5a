/*
 * Builds a popup with one excavator tile per entry in CreateExcavatorInfo. Each tile is matched by
 * mineral type against the owned recharge items of the excavator subtype, and selecting a tile
 * fills the detail panel. The action button buys the tile's default item when nothing is owned, or
 * enchants the owned item. Both go to the server behind a waiting overlay, and their ack handlers
 * rebind the selected tile and redraw the panel. For an owned excavator, Update rewrites the live
 * mining figures every frame.
 */
using UnityEngine;
using YMPacket;
using YMDebugDLL;
using System.Collections.Generic;
using System.Text;

public class YMUIExcavatorPopup : YMUIPopup
{
    /// <summary>
    /// Set by an "as" cast in Initialize, so it is null if the popup was opened with a different
    /// info type.
    /// </summary>
    private YMUIExcavatorPopupPopupInfo _UIPopupInfo;
    public UILabel TitleLabel;
    public YMUIBuyTypeObject UIBuyTypeObject;
    public UILabel SelectTitleLabel;
    public UILabel SelectLevelLabel;
    public UILabel SelectCurrentDesc;
    public UILabel SelectNextDesc;
    public UILabel TimeDesc;
    public UILabel BuyItemLimitLabel;
    /// <summary>
    /// Filled in the inspector. Its order decides tile order and the index each tile receives, and
    /// its first entry is selected when the popup opens.
    /// </summary>
    public List<YMUICreateExcavatorInfo> CreateExcavatorInfo;
    public GameObject UIExcavatorPrefab;
    public UIGrid ExcavatorParentObject;
    public Color StatColor;

    private Dictionary<YMMineralType, YMUIExcavatorObject> _ExcavatorTypeObjects = new Dictionary<YMMineralType, YMUIExcavatorObject>();
    /// <summary>
    /// Changed only through SelectExcavatorObject. It stays null when no tiles were created, and
    /// both UpdateSelectExcavatorObject and Update then return early.
    /// </summary>
    public YMUIExcavatorObject SelectedUIExcavatorObject { get; private set; }

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = (UIPopupInfo as YMUIExcavatorPopupPopupInfo);
        TitleLabel.text = YMDataManager.GetInstance().GetString(4450, "굴착기", YMLanguageType.Language);
        // Takes every recharge item in the bag, then keeps only the excavator subtype, so the tile
        // matching below never sees other recharge items.
        List<YMBagItemObject> BagItemObjects =
            YMBagManager.GetInstance().GetBagItemTypeObjects(YMItemType.YMIT_RECHARGE_ITEM);
        List<YMBagItemObject> ItemRechargeObjects = new List<YMBagItemObject>();
        for (int i = 0; i < BagItemObjects.Count; i++)
        {
            if (BagItemObjects[i].ItemTableData.SubItemType == (byte)YMSubItemTypeRechargeItem.YMSTRI_EXCAVATOR)
            {
                ItemRechargeObjects.Add(BagItemObjects[i]);
            }
        }

        YMUIExcavatorObject FirstExcavatorObject = null;
        // Creates one tile per info entry. If several owned items share a mineral type, the first
        // match wins. With no match, BagItemObject stays null, which the rest of this class treats
        // as not installed and purchasable.
        for (int i = 0; i < CreateExcavatorInfo.Count; i++)
        {
            GameObject ExcavatorObject = NGUITools.AddChild(ExcavatorParentObject.gameObject, UIExcavatorPrefab);
            YMBagItemObject BagItemObject = null;
            for (int j = 0; j < ItemRechargeObjects.Count; j++)
            {
                if (CreateExcavatorInfo[i].MineralType == ItemRechargeObjects[j].ItemTableData.MineralType)
                {
                    BagItemObject = ItemRechargeObjects[j];
                    break;
                }
            }

            YMUIExcavatorObject _UIExcavatorObject = ExcavatorObject.GetComponent<YMUIExcavatorObject>();
            _UIExcavatorObject.Initialize(this, BagItemObject, CreateExcavatorInfo[i].DefaultItemID, CreateExcavatorInfo[i].MineralType, i);

            if (FirstExcavatorObject == null)
            {
                FirstExcavatorObject = _UIExcavatorObject;
            }
        }

        // If CreateExcavatorInfo is empty, this selects null and the panel update does nothing.
        SelectExcavatorObject(FirstExcavatorObject);
    }

    public void SelectExcavatorObject(YMUIExcavatorObject UIExcavatorObject)
    {
        SelectedUIExcavatorObject = UIExcavatorObject;
        UpdateSelectExcavatorObject();
    }

    /// <summary>
    /// Chooses the action from ownership: with no owned item it buys DefaultItemID, otherwise it
    /// sends an enchant for the owned instance.
    /// </summary>
    public void BuyAndEnchantButtonClick()
    {
        YMDebug.Log(YMLogType.ETC, "BuyAndEnchantButtonClick");
        if (SelectedUIExcavatorObject.BagItemObject == null)
        {
            YMItemTable ItemTable = (YMItemTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM);
            // A default item that is missing from the item table makes the click do nothing, with
            // no message.
            if (ItemTable.TableData.ContainsKey(SelectedUIExcavatorObject.DefaultItemID) == false)
            {
                return;
            }

            YMItemTable.ItemTableData _ItemTableData = ItemTable.TableData[SelectedUIExcavatorObject.DefaultItemID];
            // Money and then level are checked locally before any packet is sent, and each failure
            // shows a short message and stops.
            if (YMUserDataManager.GetInstance().CheckMoney((YMStoreBuyType)_ItemTableData.StoreBuyType,
                _ItemTableData.StoreBuyValue) == false)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
                return;
            }

            if (YMUserDataManager.GetInstance().UserInfo.Level < _ItemTableData.BuyLevelLimit)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(95, "레벨이 낮아서 구매할 수 없습니다.", YMLanguageType.Language), false);
                return;
            }

            // The overlay is hidden again at the top of the matching ack handler.
            YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
            YMPacket.YMMMPacketBuyItem PacketBuyItem = new YMMMPacketBuyItem();
            PacketBuyItem.m_ItemID = SelectedUIExcavatorObject.DefaultItemID;
            // Buys exactly one unit.
            PacketBuyItem.m_ItemCount = 1;

            YMMMPacketBuyItemAck PacketBuyItemAck = new YMMMPacketBuyItemAck();
            MonoSingleton<YMMMServer>.Instance.Send(PacketBuyItem, PacketBuyItemAck, BuyItemAck);
        }
        else
        {
            YMEnchantTable EnchantTable = (YMEnchantTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ENCHANT);
            // The enchant row is keyed by the current item ID. An item without a row, which Update
            // labels MAX, cannot be upgraded, so the click does nothing.
            if (EnchantTable.TableData.ContainsKey(SelectedUIExcavatorObject.BagItemObject.ItemID) == false)
            {
                return;
            }

            if (YMUserDataManager.GetInstance().CheckMoney(EnchantTable.TableData[SelectedUIExcavatorObject.BagItemObject.ItemID].BuyType,
                EnchantTable.TableData[SelectedUIExcavatorObject.BagItemObject.ItemID].BuyValue) == false)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
                return;
            }

            // The level gate uses the owned item's BuyLevelLimit from the item table, not a field
            // of the enchant row.
            if (YMUserDataManager.GetInstance().UserInfo.Level < SelectedUIExcavatorObject.BagItemObject.ItemTableData.BuyLevelLimit)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(
                    YMDataManager.GetInstance().GetString(4461, "유저 레벨 낮아 강화 할 수 없습니다.", YMLanguageType.Language), false);
                return;
            }

            YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
            YMPacket.YMMMPacketEnchantItemReq _PacketEnchantItem = new YMMMPacketEnchantItemReq();
            // The enchant targets the specific owned instance by its unique ID rather than by item
            // ID.
            _PacketEnchantItem.m_ItemUniqueID = SelectedUIExcavatorObject.BagItemObject.ItemUniqueID;

            YMMMPacketEnchantItemAck _PacketEnchantItemAck = new YMMMPacketEnchantItemAck();
            MonoSingleton<YMMMServer>.Instance.Send(_PacketEnchantItem, _PacketEnchantItemAck, EnchantItemAck);
        }
    }

    /// <summary>
    /// On timeout it only schedules an item-list refresh and leaves the panel as is. Otherwise the
    /// shared shop handler processes the reply first, then on success the new bag entry is looked
    /// up by unique ID and bound to the selected tile.
    /// </summary>
    public void BuyItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMPacket.YMMMPacketBuyItemAck BuyItemAck = PacketBase as YMPacket.YMMMPacketBuyItemAck;
        YMNetworkShop.BuyItemResult(BuyItemAck);
        if (BuyItemAck.m_Result == YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS)
        {
            YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetBagItem(BuyItemAck.m_UniqueID);
            if (BagItemObject != null)
            {
                SelectedUIExcavatorObject.UpdateExcavator(BagItemObject);
            }
        }

        // Runs for failed results too, so the button label and price always match the tile's
        // current ownership.
        UpdateSelectExcavatorObject();
    }

    void EnchantItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMPacket.YMMMPacketEnchantItemAck _PacketEnchantItemAck = PacketBase as YMPacket.YMMMPacketEnchantItemAck;
        // A successful enchant reports the resulting item under m_ChangeItemUniqueID, and the tile
        // is rebound to that entry so its level and stats change.
        YMNetworkEnchant.EnchantItemAck(_PacketEnchantItemAck);
        if (_PacketEnchantItemAck.m_Result == YMMMPacketEnchantItemAck.YMMMPacketResultType.SUCCESS)
        {
            YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetBagItem(_PacketEnchantItemAck.m_ChangeItemUniqueID);
            if (BagItemObject != null)
            {
                SelectedUIExcavatorObject.UpdateExcavator(BagItemObject);
            }
        }

        UpdateSelectExcavatorObject();
    }

    /// <summary>
    /// Sends a use request for the tile's owned item as a one-element list. The reply goes to
    /// UserUseItemAck, which does not redraw this panel itself.
    /// </summary>
    public void GetItemClick(YMUIExcavatorObject UIExcavatorObject)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
        YMMMPacketUserUseItemReq UseItemReq = new YMMMPacketUserUseItemReq();
        UseItemReq.m_UseItemUniqueIDs = new List<long>();
        UseItemReq.m_UseItemUniqueIDs.Add(UIExcavatorObject.BagItemObject.ItemUniqueID);

        YMMMPacketUserUseItemAck UseItemAck = new YMMMPacketUserUseItemAck();
        MonoSingleton<YMMMServer>.Instance.Send(UseItemReq, UseItemAck, UserUseItemAck);
    }

    private void UserUseItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMPacket.YMMMPacketUserUseItemAck UseItemAck = PacketBase as YMPacket.YMMMPacketUserUseItemAck;
        YMNetworkUserItem.UserUseItemAck(UseItemAck);
    }

    /// <summary>
    /// Redraws in two parts: the action button (level-up with enchant cost, or buy with store price
    /// and level limit), then the selection labels. For an owned tile only the title and level are
    /// set here, because Update overwrites the current, next and time labels every frame.
    /// </summary>
    private void UpdateSelectExcavatorObject()
    {
        if (SelectedUIExcavatorObject == null)
        {
            return;
        }

        UIBuyTypeObject.gameObject.SetActive(true);
        YMEnchantTable EnchantTable = (YMEnchantTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ENCHANT);
        // Cleared on every redraw so a limit from a previously selected tile does not linger. It
        // is set again only in the purchase branch, and only when the limit is above zero.
        BuyItemLimitLabel.text = string.Empty;
        if (SelectedUIExcavatorObject.BagItemObject != null)
        {
            UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(4451, "레벨 업", YMLanguageType.Language));
            if (EnchantTable.TableData.ContainsKey(SelectedUIExcavatorObject.BagItemObject.ItemID) == true)
            {
                YMEnchantTable.EnchantTableData _EnchantTableData = EnchantTable.TableData[SelectedUIExcavatorObject.BagItemObject.ItemID];
                UIBuyTypeObject.SetBuyType(_EnchantTableData.BuyType, _EnchantTableData.BuyValue);
            }
            else
            {
                // No enchant row means no upgrade is offered, so the button is hidden.
                UIBuyTypeObject.gameObject.SetActive(false);
            }
        }
        else
        {
            UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(4452, "구매", YMLanguageType.Language));
            YMItemTable ItemTable = (YMItemTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM);
            if (ItemTable.TableData.ContainsKey(SelectedUIExcavatorObject.DefaultItemID) == true)
            {
                YMItemTable.ItemTableData _ItemTableData = ItemTable.TableData[SelectedUIExcavatorObject.DefaultItemID];
                UIBuyTypeObject.SetBuyType((YMStoreBuyType)_ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue);

                if (_ItemTableData.BuyLevelLimit > 0)
                {
                    BuyItemLimitLabel.text = string.Format(YMDataManager.GetInstance().GetString(4453, "유저 구매 제한 레벨: {0}", YMLanguageType.Language), _ItemTableData.BuyLevelLimit);
                }
            }
        }

        #region Select Excavator

        if (SelectedUIExcavatorObject.BagItemObject == null)
        {
            string MineralTypeString = YMGlobalFunc.GetMineralTypeString(SelectedUIExcavatorObject.MineralType);
            SelectTitleLabel.text = string.Format(YMDataManager.GetInstance().GetString(4454, "{0} 원석", YMLanguageType.Language), MineralTypeString);
            SelectLevelLabel.text = string.Empty;
            SelectCurrentDesc.text = YMDataManager.GetInstance().GetString(4455, "설치 되어 있지 않음.", YMLanguageType.Language);
            // For an unowned tile the "next" text shows the default item's own figures, that is,
            // what buying it would give.
            SelectNextDesc.text = GetNextLevel(SelectedUIExcavatorObject.DefaultItemID);
            // A dash is shown because nothing is mining yet.
            TimeDesc.text = "-";
        }
        else
        {
            SelectTitleLabel.text = YMDataManager.GetInstance().GetItemName(SelectedUIExcavatorObject.BagItemObject.ItemID, YMLanguageType.Language);
            SelectLevelLabel.text = "Level: " + SelectedUIExcavatorObject.BagItemObject.ItemTableData.ItemLevel;
        }
        #endregion
    }

    /// <summary>
    /// Looks up the recharge row and builds two lines: the hourly yield and the stored count
    /// against the cap, each value wrapped in NGUI color tags built from StatColor. For example,
    /// Time 1200 with 5 stored and Max 20 gives 3600/1200 = "3.00" and "5 / 20". A missing row
    /// yields "-".
    /// </summary>
    string GetCurrentLevel(int ItemID, int CurrentItemCount)
    {
        YMRechargeItemTable RechargeItemTable = (YMRechargeItemTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_RECHARGE_ITEM);
        if (RechargeItemTable.TableData.ContainsKey(ItemID))
        {
            YMRechargeItemTable.YMRechargeItemData RechargeItemData = RechargeItemTable.TableData[ItemID];
            StringBuilder _StringBuilder = new StringBuilder();
            _StringBuilder.Append(YMDataManager.GetInstance().GetString(4456, "시간당 채굴량:", YMLanguageType.Language));
            string ColorString = YMGlobalFunc.ColorToHex(StatColor);
            _StringBuilder.Append(" [");
            _StringBuilder.Append(ColorString);
            _StringBuilder.Append("]");
            // Float division, so rates below one per hour still show, e.g. Time 7200 gives "0.50".
            float PerHour = 3600f / RechargeItemData.Time;
            _StringBuilder.Append(PerHour.ToString("F2"));
            _StringBuilder.Append("[-]");
            _StringBuilder.Append("\n\n");
            _StringBuilder.Append(YMDataManager.GetInstance().GetString(4457, "조각 저장량:", YMLanguageType.Language));
            _StringBuilder.Append(" [");
            _StringBuilder.Append(ColorString);
            _StringBuilder.Append("]");
            _StringBuilder.Append(CurrentItemCount);
            _StringBuilder.Append(" / ");
            _StringBuilder.Append(RechargeItemData.Max);
            _StringBuilder.Append("[-]");
            return _StringBuilder.ToString();
        }
        else
        {
            return "-";
        }
    }

    /// <summary>
    /// Same figures as GetCurrentLevel without color tags or a current count. It is called with the
    /// default item ID for an unowned tile, or with the enchant target ID from Update.
    /// </summary>
    string GetNextLevel(int ItemID)
    {
        YMRechargeItemTable RechargeItemTable = (YMRechargeItemTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_RECHARGE_ITEM);
        if (RechargeItemTable.TableData.ContainsKey(ItemID))
        {
            YMRechargeItemTable.YMRechargeItemData RechargeItemData = RechargeItemTable.TableData[ItemID];
            StringBuilder _StringBuilder = new StringBuilder();
            _StringBuilder.Append(YMDataManager.GetInstance().GetString(4458, "다음 레벨 시간당 채굴량:", YMLanguageType.Language));
            _StringBuilder.Append(" ");

            float PerHour = 3600f / RechargeItemData.Time;
            _StringBuilder.Append(PerHour.ToString("F2"));
            _StringBuilder.Append("\n\n");
            _StringBuilder.Append(YMDataManager.GetInstance().GetString(4459, "다음 레벨 조각 저장량:", YMLanguageType.Language));
            _StringBuilder.Append(" ");
            _StringBuilder.Append(RechargeItemData.Max);
            return _StringBuilder.ToString();
        }
        else
        {
            return "-";
        }
    }

    /// <summary>
    /// Runs every frame, but only for an owned selection, so the static text written by
    /// UpdateSelectExcavatorObject for unowned tiles is left alone.
    /// </summary>
    private void Update()
    {
        if (SelectedUIExcavatorObject == null)
        {
            return;
        }

        if (SelectedUIExcavatorObject.BagItemObject == null)
        {
            return;
        }

        int CurrentItemCount = SelectedUIExcavatorObject.CurrentItemCount;
        SelectCurrentDesc.text = GetCurrentLevel(SelectedUIExcavatorObject.BagItemObject.ItemID, CurrentItemCount);

        // The -1 is never used: it is overwritten before GetNextLevel is called, and the else
        // branch skips the call.
        int NextItemID = -1;
        YMEnchantTable EnchantTable = (YMEnchantTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ENCHANT);
        if (EnchantTable.TableData.ContainsKey(SelectedUIExcavatorObject.BagItemObject.ItemID))
        {
            // ChangeItemID is the item the enchant produces, so the next-level text describes that
            // item. An item without an enchant row shows MAX instead.
            NextItemID = EnchantTable.TableData[SelectedUIExcavatorObject.BagItemObject.ItemID].ChangeItemID;
            SelectNextDesc.text = GetNextLevel(NextItemID);
        }
        else
        {
            SelectNextDesc.text = "MAX";
        }

        StringBuilder _StringBuilder = new StringBuilder();
        _StringBuilder.Append(YMDataManager.GetInstance().GetString(4460, "1개 채굴까지 남은 시간:", YMLanguageType.Language));
        _StringBuilder.Append(" ");
        // TimeSeconds is appended as-is, without formatting.
        _StringBuilder.Append(SelectedUIExcavatorObject.TimeSeconds);
        TimeDesc.text = _StringBuilder.ToString();
    }
}
