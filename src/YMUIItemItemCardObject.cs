/*
 * Drives one item card row in the item popup. It shows the item's price, card art, owned count and
 * buy-level limit, and each frame it reflects whether the owned instance is in its equip slot.
 * Buying sends a purchase and, when that slot is empty, follows up with an equip request. The
 * equip button toggles equip and unequip. The popup re-initializes cards when the bag changes, and
 * that is how a new purchase reaches _BagItemObject. Also defines the popup's info type.
 */
using UnityEngine;
using YMPacket;

public class YMUIItemItemCardObject : MonoBehaviour
{
    public YMUIBuyTypeObject BuyTpyeObject;
    public GameObject CardParentObject;
    public UILabel EquipButtonTextLabel;
    public UISprite EquipSprite;
    public UILabel EquipTextLabel;
    public UIButton BuyButton;
    public UIButton EquipButton;

    /// <summary>
    /// Replaced on every Initialize. _ItemTableData stays null until UpdateItem finds the row, and
    /// _BagItemObject is null when the item is not owned.
    /// </summary>
    private int _ItemID;
    private YMItemTable.ItemTableData _ItemTableData;
    private YMBagItemObject _BagItemObject;

    private YMUIItemPopup _UIItemPopup;
    /// <summary>
    /// Created once on first Initialize and reused when the popup re-initializes the card for
    /// another item.
    /// </summary>
    private YMUIItemCardObject _UIItemCardObject;

    /// <summary>
    /// YMUET_ITEM_MAX marks that no equip slot has been resolved yet. Update does nothing until
    /// UpdateItem reaches its last line and replaces it.
    /// </summary>
    private YMUserEquipType _UserEquipType = YMPacket.YMUserEquipType.YMUET_ITEM_MAX;
    public void Initialize(YMUIItemPopup UIItemPopup, int ItemID, YMBagItemObject BagItemObject)
    {
        _UIItemPopup = UIItemPopup;
        _ItemID = ItemID;
        _BagItemObject = BagItemObject;
        if (_UIItemCardObject == null)
        {
            GameObject ObjectCardObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
            _UIItemCardObject = ObjectCardObject.GetComponent<YMUIItemCardObject>();
        }

        UpdateItem();
    }

    /// <summary>
    /// Each frame, compares the unique ID equipped in this item's slot with the owned instance.
    /// That sets the equipped marker and the button text, and the button is enabled only when an
    /// instance is owned.
    /// </summary>
    private void Update()
    {
        if (_UserEquipType == YMPacket.YMUserEquipType.YMUET_ITEM_MAX)
        {
            return;
        }

        bool EquipFlag = false;
        if (_BagItemObject != null)
        {
            if (_UserEquipType != YMPacket.YMUserEquipType.YMUET_ITEM_MAX)
            {
                // The user's equipped items are indexed by the slot's byte value.
                long EquipItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[(byte)_UserEquipType];
                if (EquipItemUniqueID == _BagItemObject.ItemUniqueID)
                {
                    EquipFlag = true;
                }

                EquipButton.isEnabled = true;
            }
            else
            {
                EquipButton.isEnabled = false;
            }
        }
        else
        {
            EquipButton.isEnabled = false;
        }

        if (EquipFlag == true)
        {
            EquipSprite.gameObject.SetActive(true);
            EquipTextLabel.gameObject.SetActive(true);
            EquipButtonTextLabel.text = YMDataManager.GetInstance().GetString(1354, "해제", YMLanguageType.Language);
        }
        else
        {
            EquipSprite.gameObject.SetActive(false);
            EquipTextLabel.gameObject.SetActive(false);
            EquipButtonTextLabel.text = YMDataManager.GetInstance().GetString(1353, "착용", YMLanguageType.Language);
        }
    }

    private void UpdateItem()
    {
        // A bag entry with a count of zero still shows as not owned, though its count is passed
        // along.
        bool OwnItem = false;
        int ItemCount = 0;
        if (_BagItemObject != null)
        {
            ItemCount = (int)_BagItemObject.ItemCount;
            if (_BagItemObject.ItemCount > 0)
            {
                OwnItem = true;
            }
        }

        YMItemTable ItemTable = (YMItemTable)YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM);
        if (ItemTable.TableData.ContainsKey(_ItemID) == false)
        {
            // An unknown ID returns before anything is drawn, leaving the previous table data and
            // equip type in place.
            return;
        }

        _ItemTableData = ItemTable.TableData[_ItemID];
        BuyTpyeObject.SetBuyType((YMStoreBuyType)_ItemTableData.StoreBuyType, _ItemTableData.StoreBuyValue);
        _UIItemCardObject.SetCardItem(_ItemID, _ItemTableData.ItemLevel, 0, OwnItem);
        _UIItemCardObject.SetCardLevel(_ItemTableData.ItemLevel, false);
        _UIItemCardObject.SetItemCount(ItemCount, true);
        int UserLevel = YMUserDataManager.GetInstance().UserInfo.Level;
        // The limit text shows only while the user is below it. For example, with a limit of 10,
        // level 7 shows it and level 10 hides it.
        if (UserLevel < _ItemTableData.BuyLevelLimit)
        {
            _UIItemCardObject.SetLimitString(true, string.Format(YMDataManager.GetInstance().GetString(1251, "구매 레벨 제한: {0}", YMLanguageType.Language), _ItemTableData.BuyLevelLimit));
        }
        else
        {
            _UIItemCardObject.SetLimitString(false, string.Empty);
        }

        // Assigned last, so Update starts using the slot only after a successful table lookup.
        _UserEquipType = YMGlobalFunc.GetEquipTypeToUserEquipType(_ItemTableData.EquipType);
    }

    public void BuyItemClick()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ETC, "YMUIItemItemCardObject BuyItemClick");

        if (_ItemID <= 0)
        {
            return;
        }

        // Null here means UpdateItem never found the row, so there is nothing to price.
        if (_ItemTableData == null)
        {
            return;
        }

        // Checks money, then level, then whether the current map is a boss map. Each failure shows
        // a message and stops, and an unknown current map does not block the purchase.
        if (YMUserDataManager.GetInstance().CheckMoney((YMStoreBuyType)_ItemTableData.StoreBuyType,
            _ItemTableData.StoreBuyValue) == false)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
            return;
        }

        int UserLevel = YMUserDataManager.GetInstance().UserInfo.Level;
        if(UserLevel < _ItemTableData.BuyLevelLimit)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(95, "레벨이 낮아서 구매할 수 없습니다.", YMLanguageType.Language), false);
            return;
        }

        YMMapTable.MapTableData MapTableData = YMMapManager.GetInstance().CurrentMapTableData;
        if (MapTableData != null)
        {
            if (MapTableData.IsBoss == true)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1252, "여기서는 아이템을 구입할 수 없습니다.", YMLanguageType.Language), false);
                return;
            }
        }

        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
        YMPacket.YMMMPacketBuyItem _PacketBuyItem = new YMPacket.YMMMPacketBuyItem();
        _PacketBuyItem.m_ItemID = _ItemID;
        _PacketBuyItem.m_ItemCount = 1;

        YMMMPacketBuyItemAck _PacketBuyItemAck = new YMPacket.YMMMPacketBuyItemAck();
        MonoSingleton<YMMMServer>.Instance.Send(_PacketBuyItem, _PacketBuyItemAck, BuyItemResult);
    }

    /// <summary>
    /// The overlay is hidden first. A timeout only schedules an item-list refresh. On success, if
    /// the item's slot holds nothing (ID zero or below), an equip request is sent for this card's
    /// bag instance.
    /// </summary>
    public void BuyItemResult(bool TimeOut, YMPacketBase PacketBase)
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
            if (_UserEquipType != YMPacket.YMUserEquipType.YMUET_ITEM_MAX)
            {
                long EquipItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[(byte)_UserEquipType];
                if (EquipItemUniqueID <= 0)
                {
                    YMPacket.YMMMPacketUserEquipItemReq EquipItemReq = new YMMMPacketUserEquipItemReq();
                    EquipItemReq.m_EquipItemUniqueID = _BagItemObject.ItemUniqueID;
                    YMPacket.YMMMPacketUserEquipItemAck _EquipItemAck = new YMPacket.YMMMPacketUserEquipItemAck();
                    MonoSingleton<YMMMServer>.Instance.Send(EquipItemReq, _EquipItemAck, EquipItemAck);
                }
            }
        }

        // Set after any non-timeout reply, successful or not. The popup resets it in its own
        // Initialize.
        _UIItemPopup.IsBuyCompletion = true;
    }

    /// <summary>
    /// Toggles the slot: an instance that is already equipped gets an unequip request, any other
    /// gets an equip request that replaces the slot's item.
    /// </summary>
    public void EquipItemClick()
    {
        if (_BagItemObject == null)
        {
            return;
        }

        if (_BagItemObject.ItemUniqueID <= 0)
        {
            return;
        }

        long EquipItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[(byte)_UserEquipType];
        // The overlay is shown before the branch because both paths send a request whose ack hides
        // it.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
        if (EquipItemUniqueID != _BagItemObject.ItemUniqueID)
        {
            YMPacket.YMMMPacketUserEquipItemReq EquipItemReq = new YMPacket.YMMMPacketUserEquipItemReq();
            EquipItemReq.m_EquipItemUniqueID = _BagItemObject.ItemUniqueID;
            YMPacket.YMMMPacketUserEquipItemAck _EquipItemAck = new YMPacket.YMMMPacketUserEquipItemAck();
            MonoSingleton<YMMMServer>.Instance.Send(EquipItemReq, _EquipItemAck, EquipItemAck);
        }
        else
        {
            YMPacket.YMMMPacketUserUnEquipItemReq UnEquipItemReq = new YMPacket.YMMMPacketUserUnEquipItemReq();
            UnEquipItemReq.m_UnEquipItemUniqueID = _BagItemObject.ItemUniqueID;
            YMPacket.YMMMPacketUserUnEquipItemAck _UnEquipItemAck = new YMPacket.YMMMPacketUserUnEquipItemAck();
            MonoSingleton<YMMMServer>.Instance.Send(UnEquipItemReq, _UnEquipItemAck, UnEquipItemAck);
        }

        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.ETC, "YMUIMineralItemCardObject EquipItemClick");
    }

    /// <summary>
    /// A timeout schedules a user-info refresh rather than an item-list refresh, since equip state
    /// is read from UserInfo. After a reply the card redraws through UpdateItem.
    /// </summary>
    private void EquipItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserInfo();
            return;
        }

        YMPacket.YMMMPacketUserEquipItemAck EquipAck = PacketBase as YMPacket.YMMMPacketUserEquipItemAck;
        YMNetworkUserInfo.UserEquipItemAck(EquipAck);
        UpdateItem();
    }

    public void UnEquipItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserInfo();
            return;
        }

        YMPacket.YMMMPacketUserUnEquipItemAck UnEquipAck = PacketBase as YMPacket.YMMMPacketUserUnEquipItemAck;
        YMNetworkUserInfo.UserUnEquipItemAck(UnEquipAck);
        UpdateItem();
    }
}

/// <summary>
/// EquipType picks what the item popup lists: YMUET_EQUIP_NONE means usable items without an equip
/// type, and any other value means every item of that equip type. The popup opens on the MIDDLE
/// layer.
/// </summary>
public class YMUIItemPopupInfo : YMUIPopupInfo
{
    public YMPacket.YMEquipType EquipType;
    public YMUIItemPopupInfo()
        :base(Shared.YMPopupType.YMPT_ITEM, YMUIPopupLayer.MIDDLE)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupItemPrefab;
    }
}
