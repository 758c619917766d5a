/*
 * Lets the player choose how many of one bag item to sell and sends the sale to the server.
 * Initialize reads the item's sell price and stack size. The minus and plus buttons change the
 * count by one when pressed, and Update keeps moving it faster while a button is held. Update
 * rewrites the count and total labels only when the count has changed. SellClick sends the chosen
 * count, and the reply handler applies the result and closes the popup, including on timeout.
 */
using UnityEngine;
using YMPacket;

public class YMUISellPopup : YMUIPopup {
    private YMUISellPopupInfo _UISellPopupInfo = null;
    public UIPanel Panel;
    public UILabel ItemNameLabel;
    public UILabel CountValueLabel;
    public UILabel PriceValueLabel;
    public UILabel SellPriceTextLabel;
    public UILabel AllSelectButtonTextLabel;
    public UILabel CancelButtonTextLabel;
    public UILabel SellButtonTextLabel;
    public GameObject IconParentObject;
    private YMUIIconObject _SelectBagItem;
    private int _SelectItemCount = 0;
    private int _SellPrice = 0;
    /// <summary>
    /// -1 never equals a real count, so the first Update always writes the labels.
    /// </summary>
    private int _BeforeItemCount = -1;


    private bool _PlusButtonDown = false;
    private bool _MinusButtonDown = false;
    private float _CountSpeed = 0f;
    /// <summary>
    /// A float copy of the count, so small steps from each frame add up before rounding.
    /// </summary>
    private float _CurrentSelectCount = 0;

    private int _MaxCount = 0;

    public override void Initialize(YMUIPopupInfo UIPopupInfo) {
        base.Initialize(UIPopupInfo);
        _UISellPopupInfo = UIPopupInfo as YMUISellPopupInfo;
        SellPriceTextLabel.text = YMDataManager.GetInstance().GetString(1122, "총 판매금액", YMLanguageType.Language);
        AllSelectButtonTextLabel.text = YMDataManager.GetInstance().GetString(1111, "전부선택", YMLanguageType.Language);
        CancelButtonTextLabel.text = YMDataManager.GetInstance().GetString(1200, "닫기", YMLanguageType.Language);
        SellButtonTextLabel.text = YMDataManager.GetInstance().GetString(1106, "판매", YMLanguageType.Language);
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
        if (null == ItemTable) {
            return;
        }

        ItemNameLabel.text = YMDataManager.GetInstance().GetItemName(_UISellPopupInfo.SelectItemInfo.ItemID, YMLanguageType.Language);
        // Indexed with no presence check, so the item is expected to be in the item table.
        _SellPrice = ItemTable.TableData[_UISellPopupInfo.SelectItemInfo.ItemID].StoreSellPrice;
        _SelectItemCount = 1;

        GameObject Icon = NGUITools.AddChild(IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
        _SelectBagItem = Icon.GetComponent<YMUIIconObject>();
        _SelectBagItem.Setting(Panel.sortingOrder, gameObject.layer);

        _MaxCount = _UISellPopupInfo.SelectItemInfo.ItemCount;
    }

    void Update() {
        if (_BeforeItemCount != _SelectItemCount) {
            _BeforeItemCount = _SelectItemCount;
            CountValueLabel.text = _SelectItemCount.ToString();
            // Total with group separators. For example, 12 items at 1500 each show "18,000" in a
            // culture that uses commas.
            PriceValueLabel.text = (_SelectItemCount * _SellPrice).ToString("#,##0");
        }

        YMBagItemObject SelectBagItem = _UISellPopupInfo.SelectItemInfo;
        // The icon is refreshed from the bag item on every frame, not only when something changes.
        _SelectBagItem.SetItem(SelectBagItem);
        _SelectBagItem.SetParticleScale(IconParentObject.transform.localScale.x);

        if (_MinusButtonDown || _PlusButtonDown) {
            // Speed rises by 5 per second up to a cap of 20. After holding for 1 s the count has
            // moved about 2.5, after 4 s about 40, and then it moves 20 per second.
            _CountSpeed += 5f * Time.deltaTime;
            if (_CountSpeed > 20f) {
                _CountSpeed = 20f;
            }

            if (_MinusButtonDown) {
                _CurrentSelectCount -= _CountSpeed * Time.deltaTime;
                if (_CurrentSelectCount < 1f) {
                    _CurrentSelectCount = 1f;
                }
            }
            else {
                _CurrentSelectCount += _CountSpeed * Time.deltaTime;
                if (_CurrentSelectCount > _MaxCount) {
                    _CurrentSelectCount = _MaxCount;
                }
            }
            // Mathf.Round returns the even integer for a .5 value, so 2.5 becomes 2.
            _SelectItemCount = (int)Mathf.Round(_CurrentSelectCount);
        }
    }

    public void MinusCountButtonDown() {
        // The press itself steps the count by one, clamped at 1, and seeds the float count so held
        // movement starts from the new value. Pressing minus cancels a held plus.
        _SelectItemCount--;
        if (_SelectItemCount <= 1) {
            _SelectItemCount = 1;
        }
        _CountSpeed = 0f;
        _MinusButtonDown = true;
        _CurrentSelectCount = _SelectItemCount;

        if (_PlusButtonDown) {
            _PlusButtonDown = false;
        }
    }

    public void MinusCountButtonUp() {
        _MinusButtonDown = false;
    }

    public void PlusCountButtonDown() {
        _SelectItemCount++;
        // Clamped at _MaxCount, the stack size read in Initialize.
        if (_SelectItemCount >= _MaxCount) {
            _SelectItemCount = _MaxCount;
        }
        _CountSpeed = 0f;
        _PlusButtonDown = true;
        _CurrentSelectCount = _SelectItemCount;

        if (_MinusButtonDown) {
            _MinusButtonDown = false;
        }
    }

    public void PlusCountButtonUp() {
        _PlusButtonDown = false;
    }

    public void AllSelectCountClick() {
        // Jumps to the full stack. The float count is reseeded only on the next button press.
        _SelectItemCount = _UISellPopupInfo.SelectItemInfo.ItemCount;
    }

    public void SellClick() {
        YMBagItemObject SelectBagItem = _UISellPopupInfo.SelectItemInfo;
        if (null != SelectBagItem) {
            YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);

            YMPacket.YMMMPacketSellItemReq Req = new YMPacket.YMMMPacketSellItemReq();
            Req.m_ItemUniqueID = SelectBagItem.ItemUniqueID;
            // The count is narrowed to short for the packet, so it must fit that type's range.
            Req.m_ItemCount = (short)_SelectItemCount;

            YMPacket.YMMMPacketSellItemsAck ack = new YMPacket.YMMMPacketSellItemsAck();
            YMMMServer.Instance.Send(Req, ack, SellItemResult);
        }
    }

    public void SellItemResult(bool TimeOut, YMPacket.YMPacketBase PacketBase) {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        
        // On timeout the item list is scheduled for a refresh, and the popup closes without
        // applying any result.
        if (TimeOut) {
            YMMMTimeOut.AddScheduleUserItemList();
            ClosePopup();
            return;
        }
        YMPacket.YMMMPacketSellItemsAck ack = PacketBase as YMPacket.YMMMPacketSellItemsAck;
        YMNetworkShop.SellItemResult(ack);
        ClosePopup();
    }
}
