/*
 * Offers the next bank-capacity upgrade. Initialize looks for the item-table entry of store type
 * STORE_BANK_EXPAND whose ItemLevel is one above the player's BankLevel, reads the capacity
 * increase from the change-item table, and shows the description, price and currency.
 * BankExtendClick checks the player's money against that price and sends a buy request for one
 * unit. BagExtendResult hides the waiting overlay and, on a real reply, passes it to YMNetworkShop
 * and closes the popup.
 */
using UnityEngine;
using YMPacket;
using Shared;


public class YMUIBankExtendPopup : YMUIPopup
{
    private YMUIBankExtendPopupInfo _UIPopupInfo = null;

    public YMItemTable.ItemTableData BuyItemTableData;
    /***************************************/
    public UILabel BankExtendDescLabel;
    public UILabel CancelButtonTextLabel;

    public YMUIBuyTypeObject UIBuyTypeObject;

    private YMItemTable.ItemTableData _BagItemTableData;

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);
        _UIPopupInfo = UIPopupInfo as YMUIBankExtendPopupInfo;

        UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString((int)YMStr.P1120, "증가"));
        CancelButtonTextLabel.text = YMDataManager.GetInstance().GetString((int)YMStr.P1200, "닫기");

        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        if (ItemTable == null)
        {
            return;
        }

        int BankLevel = YMUserDataManager.GetInstance().UserInfo.BankLevel;
        // Takes the first entry found in dictionary enumeration order that has the bank-expand
        // store type and a level of BankLevel + 1.
        foreach (var iter in ItemTable.TableData)
        {
            if (iter.Value.StoreType != YMStoreType.STORE_BANK_EXPAND)
            {
                continue;
            }

            if (iter.Value.ItemLevel == BankLevel + 1)
            {
                BuyItemTableData = iter.Value;
                break;
            }
        }

        // 다음 단계가 없음.
        if (BuyItemTableData == null)
        {
            return;
        }

        YMChangeBuyItemTable ChangeItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHANGE_ITEM) as YMChangeBuyItemTable;
        // Without a change-table entry, _BagItemTableData stays null, so BankExtendClick will only
        // close the popup.
        if (!ChangeItemTable.TableData.ContainsKey(BuyItemTableData.ItemID))
        {
            return;
        }

        // This is the same item row as BuyItemTableData, looked up again by its ID.
        _BagItemTableData = ItemTable.TableData[BuyItemTableData.ItemID];
        int ChangeValue = ChangeItemTable.TableData[BuyItemTableData.ItemID].ChangeValue;

        string DescString = YMDataManager.GetInstance().GetString((int)YMStr.P5356, "창고 용량이 {0:D} 증가 됩니다. \n 증가 시키겠습니까? \n 소모 금액 {1:s}");
        // Fills in the capacity increase and the formatted price. For example, a ChangeValue of 10
        // and a price of 5000 give "10" and "5,000".
        string Desc = string.Format(DescString, ChangeValue, _BagItemTableData.StoreBuyValue.ToString("#,##0"));
        BankExtendDescLabel.text = Desc;

        UIBuyTypeObject.SetBuyType((YMStoreBuyType)(byte)_BagItemTableData.StoreBuyType, _BagItemTableData.StoreBuyValue);
    }

    public void BankExtendClick()
    {
        // When no next level or change entry was found, the click closes the popup without sending
        // anything.
        if (BuyItemTableData == null || _BagItemTableData == null)
        {
            ClosePopup();
            return;
        }
        if (!YMUserDataManager.GetInstance().CheckMoney((YMStoreBuyType)(byte)_BagItemTableData.StoreBuyType, _BagItemTableData.StoreBuyValue))
        {
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString((int)YMStr.P9019, "금액이 부족합니다."));
            return;
        }

        // The overlay shown here is hidden again in BagExtendResult, on timeout as well as on
        // reply.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true);

        YMMMPacketBuyItem Req = new YMMMPacketBuyItem();
        Req.m_ItemID = BuyItemTableData.ItemID;
        Req.m_ItemCount = 1;

        YMMMPacketBuyItemAck Ack = new YMMMPacketBuyItemAck();
        YMMMServer.Instance.Send(Req, Ack, BagExtendResult);
    }

    public void BagExtendResult(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);
        if (TimeOut)
        {
            // On timeout it schedules a user-info refresh and leaves the popup open.
            YMMMTimeOut.AddScheduleUserInfo();
        }
        else
        {
            YMMMPacketBuyItemAck _Ack = PacketBase as YMMMPacketBuyItemAck;
            YMNetworkShop.BuyItemResult(_Ack);
            ClosePopup();
        }
    }
}
