/*
 * Shows a purchase popup for a single card and sends the buy request for it. The caller fills
 * YMUIBuyCardPopupInfo with BuyItemID and an optional ItemBuyResult callback. Initialize builds
 * the card once, shows it at level 1 with count 1, and reads the price type and value from the
 * item table. BuyItemClick checks money, shows the waiting indicator and sends a packet for one
 * unit. BuyItemAck then hides the indicator and reports through the callback, and it closes the
 * popup only when the reply arrived in time.
 */
using UnityEngine;
using YMDebugDLL;
using YMPacket;
using Shared;

public class YMUIBuyCardPopupInfo : YMUIPopupInfo
{
    public delegate void DelegateItemBuyMethod(YMBagItemObject Object);

    public int BuyItemID;
    /// <summary>
    /// Optional callback: it gets null on timeout, or the bag item found by the ack's unique ID on
    /// success.
    /// </summary>
    public DelegateItemBuyMethod ItemBuyResult;
        
    public YMUIBuyCardPopupInfo()
        : base(YMPopupType.YMPT_BUY_CARD, YMUIPopupLayer.DEFAULT)
    {
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupBuyCardPrefab;
    }
}

public class YMUIBuyCardPopup : YMUIPopup
{
    YMUIBuyCardPopupInfo _UIBuyCardPopupInfo;

    public UIPanel Panel;
    public GameObject CardParentObject;
    public UILabel CloseTextLabel;
    public YMUIBuyTypeObject UIBuyTypeObject;

    YMUIItemCardObject _UIItemCardObject;
        
    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);

        _UIBuyCardPopupInfo = UIPopupInfo as YMUIBuyCardPopupInfo;

        CloseTextLabel.text = YMDataManager.GetInstance().GetString(1851, "닫기", YMLanguageType.Language);

        //아이템 카드가 없을때만 추가한다.
        if (_UIItemCardObject == null)
        {
            GameObject CardObj = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CardObjectPrefab);
            _UIItemCardObject = CardObj.GetComponent<YMUIItemCardObject>();
            _UIItemCardObject.Setting(Panel.sortingOrder, this.gameObject.layer);
        }
                
        // Runs on every Initialize, including when the card already existed, so a reused card
        // shows the current BuyItemID.
        _UIItemCardObject.SetCardItem(_UIBuyCardPopupInfo.BuyItemID, 1, 0, true);
            _UIItemCardObject.SetCardLevel(1, false);
            _UIItemCardObject.SetItemCount(1, false);

        //구매 처리
        YMItemTable Table = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        // When the ID is missing, the card above is already set, but the buy text and price keep
        // whatever they showed before.
        if (!Table.TableData.ContainsKey(_UIBuyCardPopupInfo.BuyItemID))
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "아이템 ID가 없음!! ItemID: " + _UIBuyCardPopupInfo.BuyItemID);
            return;
        }

        YMItemTable.ItemTableData ItemTableData = Table.TableData[_UIBuyCardPopupInfo.BuyItemID];

        UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(1850, "구매", YMLanguageType.Language));
        UIBuyTypeObject.SetBuyType((YMStoreBuyType)ItemTableData.StoreBuyType, ItemTableData.StoreBuyValue);
    }

    public void BuyItemClick()
    {
        // CheckMoney gets only the item ID; on false no packet is sent and no waiting indicator
        // appears.
        if (!YMGlobalFunc.CheckMoney(_UIBuyCardPopupInfo.BuyItemID))
        {
            return;
        }


        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
        //아이템 구매 패킷 보내기..
        YMMMPacketBuyItem ItemPacket = new YMMMPacketBuyItem();
        ItemPacket.m_ItemID = _UIBuyCardPopupInfo.BuyItemID;
        ItemPacket.m_ItemCount = 1;

        YMMMPacketBuyItemAck AckItemPacket = new YMMMPacketBuyItemAck();
        // BuyItemAck is registered as the reply handler and also runs with TimeOut true if no ack
        // arrives.
        YMMMServer.Instance.Send(ItemPacket, AckItemPacket, BuyItemAck);

    }

    public void BuyItemAck(bool TimeOut, YMPacketBase PacketBase)
	{
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		if (TimeOut) 
		{
            // A timed-out buy passes null to the callback, and the popup stays open.
            if (_UIBuyCardPopupInfo.ItemBuyResult != null)
            {
                _UIBuyCardPopupInfo.ItemBuyResult(null);
            }

            YMMMTimeOut.AddScheduleUserItemList();
			
			return;
		}

        YMMMPacketBuyItemAck AckItemPacket = PacketBase as YMMMPacketBuyItemAck;
        // The purchase is processed before the bag lookup below, which reads the item by the ack's
        // m_UniqueID.
        YMNetworkShop.BuyItemResult(AckItemPacket);

        //팝업 클로즈
        if (_UIBuyCardPopupInfo.ItemBuyResult != null)
        {
            YMBagItemObject BagObject = YMBagManager.GetInstance().GetBagItem(AckItemPacket.m_UniqueID);
            _UIBuyCardPopupInfo.ItemBuyResult(BagObject);
        }

        
        // Closes the popup whether or not a callback was set.
        this.ClosePopup();
        
    }
}
