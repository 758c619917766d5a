/*
 * Shows one character card in the character list popup. It has two modes, chosen by whether
 * _PacketCharacterInfo is null. For a null entry it finds the compose entry that produces this
 * item and shows whether enough pieces are held to summon it. For a non-null entry it finds the
 * entry that takes this item as first material and shows progress toward evolving it. Update marks
 * the card as selected each frame, button handlers send change-character and compose requests, and
 * a compose reply can switch the card to the new character and redraw it.
 */
using UnityEngine;
using Shared;
using YMPacket;
using YMDebugDLL;


public class YMUICharacterCardPopupObject : MonoBehaviour
{
    public UILabel EnchantButtonTextLabel;
    public UILabel EquipButtonTextLabel;

    public UISprite         EquipSprite;
    public UILabel          EquipTextLabel;

    public GameObject       CardParentObject;
    public UIButton         EnchantButton;
    public UIButton         EquipButton;
    
    /// <summary>
    /// UpdateButton shows at most one of these three gauges at a time.
    /// </summary>
    public YMUICharacterCardGauge ComposeObjects;
    public YMUICharacterCardGauge EnchantObjects;
    public YMUICharacterCardGauge NoneCardObjects;
    public GameObject       EnchantGaugeObject;

    
    YMUICharacterPopup       _UICharacterPopup;
    YMUICharacterCardObject  _UICharacterCardObject;
    YMItemTable.ItemTableData _ItemTableInfo;
    YMPacketCharacterInfo _PacketCharacterInfo;
    /// <summary>
    /// Set by the latest UpdateButton; ComposeCharacterClick sends its ComposeID and does nothing
    /// while it is null.
    /// </summary>
    YMComposeTable.YMComposeTableData _ComposeTableData;

    public void Initialize(YMUICharacterPopup UICharacterPopup, YMItemTable.ItemTableData ItemTableData, YMPacketCharacterInfo PacketCharacterInfo)
    {
        _UICharacterPopup = UICharacterPopup;
        _ItemTableInfo = ItemTableData;
        _PacketCharacterInfo = PacketCharacterInfo;
        
        EnchantButtonTextLabel.text = YMDataManager.GetInstance().GetString(1352, "강화", YMLanguageType.Language);
        EquipButtonTextLabel.text = YMDataManager.GetInstance().GetString(5501, "선택", YMLanguageType.Language);


        // The card visual is created once under CardParentObject and reused when the list popup
        // re-initializes a pooled object.
        if (_UICharacterCardObject == null)
        {
            GameObject CharacterCardObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
            _UICharacterCardObject = CharacterCardObject.GetComponent<YMUICharacterCardObject>();            
        }


        // Only hidden here; when character info is present, Update drives these each frame
        // instead.
        if (_PacketCharacterInfo == null)
        {
            EquipSprite.gameObject.SetActive(false);
            EquipTextLabel.gameObject.SetActive(false);
        }


        UpdateItem();
    }


    //아이템 정보를 갱신한다.
    void UpdateItem()
    {
        // Cards without character info, and those whose EXP matches no row, show level 1.
        int Level = 1;
        
        Shared.YMItemGrade Grade = _ItemTableInfo.Grade;

        if (_PacketCharacterInfo != null)
        {

            YMCharacterExpTable CharacterExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
            // Level comes from the EXP table row matched to the character's EXP value.
            YMCharacterExpTable.CharacterExpTableData CharacterExpTableData = CharacterExpTable.GetExpTableDataExp(_PacketCharacterInfo.EXP);

            if (CharacterExpTableData != null)
            {
                Level = CharacterExpTableData.Level;
            }


        }

        _UICharacterCardObject.SetCardItem(_ItemTableInfo.ItemID);
        _UICharacterCardObject.SetCardLevel(Level);
        
        
        UpdateButton();        
    }
    
    void UpdateButton()
    {
        if (_PacketCharacterInfo == null)   //제작
        {
            // This is the entry whose product ItemID is this card's item.
            _ComposeTableData = GetNewComposeData();

            if (_ComposeTableData != null)
            {
                // Only the first material slot counts: for example, 30 held of 50 needed shows the
                // missing-pieces gauge at 0.6, and 50 or more shows the summon gauge.
                YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetSameItem(_ComposeTableData.NeedItemID[0]);
                int ItemCount = 0;
                if (BagItemObject != null)
                    ItemCount = BagItemObject.ItemCount;

                if (ItemCount >= _ComposeTableData.NeedItemCount[0])
                {
                    ComposeObjects.SetGauge(YMDataManager.GetInstance().GetString(5514, "소환 가능", YMLanguageType.Language), ItemCount, _ComposeTableData.NeedItemCount[0]);
                    ComposeObjects.gameObject.SetActive(true);
                    EnchantObjects.gameObject.SetActive(false);
                    NoneCardObjects.gameObject.SetActive(false);
                }
                else
                {
                    NoneCardObjects.SetGauge(YMDataManager.GetInstance().GetString(5515, "소환필요조각", YMLanguageType.Language), ItemCount, _ComposeTableData.NeedItemCount[0]);
                    ComposeObjects.gameObject.SetActive(false);
                    EnchantObjects.gameObject.SetActive(false);
                    NoneCardObjects.gameObject.SetActive(true);
                }

            }
            else
            {
                ComposeObjects.gameObject.SetActive(false);
                EnchantObjects.gameObject.SetActive(false);
                NoneCardObjects.gameObject.SetActive(false);
            }
        }
        else    //강화
        {
            // This is the entry whose first material is this card's item; its second material slot
            // is the piece count tracked below.
            _ComposeTableData = GetUpgradeComposeData();

            if (_ComposeTableData != null)
            {
                EnchantGaugeObject.SetActive(true);
                NoneCardObjects.SetGaugeActive(true);

                // For example, with NeedItemCount[1] of 20, holding 25 shows the evolve gauge
                // full, and holding 10 shows the enchant gauge at 0.5.
                YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetSameItem(_ComposeTableData.NeedItemID[1]);
                int ItemCount = 0;
                if (BagItemObject != null)
                    ItemCount = BagItemObject.ItemCount;

                if (ItemCount >= _ComposeTableData.NeedItemCount[1])
                {
                    ComposeObjects.SetGauge(YMDataManager.GetInstance().GetString(5516, "진화 가능", YMLanguageType.Language), ItemCount, _ComposeTableData.NeedItemCount[1]);
                    ComposeObjects.gameObject.SetActive(true);
                    EnchantObjects.gameObject.SetActive(false);
                    NoneCardObjects.gameObject.SetActive(false);
                }
                else
                {
                    EnchantObjects.SetGauge(YMDataManager.GetInstance().GetString(5517, "진화필요조각", YMLanguageType.Language), ItemCount, _ComposeTableData.NeedItemCount[1]);
                    ComposeObjects.gameObject.SetActive(false);
                    EnchantObjects.gameObject.SetActive(true);
                    NoneCardObjects.gameObject.SetActive(false);
                }

            }
            else
            {
                // With no evolve entry, the enchant gauge object stays visible but
                // EnchantGaugeObject inside it is hidden.
                ComposeObjects.gameObject.SetActive(false);
                EnchantObjects.gameObject.SetActive(true);
                NoneCardObjects.gameObject.SetActive(false);

                EnchantGaugeObject.SetActive(false);
            }

        }
    }
        

    
    YMComposeTable.YMComposeTableData GetUpgradeComposeData()
    {
        YMComposeTable YMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
        if (YMComposeTable == null)
            return null;

        
        // Returns the first character-type match found while enumerating; any later match is never
        // reached.
        foreach (var ComposeData in YMComposeTable.TableData)
        {
            if (ComposeData.Value.ComposeType != YMComposeType.YMCOT_CHARACTER)
                continue;

            if (ComposeData.Value.NeedItemID[0] != _ItemTableInfo.ItemID)
                continue;

            return ComposeData.Value;
            
        }


        return null;
    }
    
    YMComposeTable.YMComposeTableData GetNewComposeData()
    {
        YMComposeTable YMComposeTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_COMPOSE) as YMComposeTable;
        if (YMComposeTable == null)
            return null;

        
        foreach (var ComposeData in YMComposeTable.TableData)
        {
            if (ComposeData.Value.ComposeType != YMComposeType.YMCOT_CHARACTER)
                continue;

            if (ComposeData.Value.ItemID != _ItemTableInfo.ItemID)
                continue;

            return ComposeData.Value;
            
        }


        return null;
    }




    /// <summary>
    /// Polling each frame makes the selected marker and the disabled select button follow
    /// UserInfo.SelectCharacterSN after a change-character reply.
    /// </summary>
    void Update()
    {
        if (_PacketCharacterInfo == null)
            return;

        long SelectCharacterSN = YMUserDataManager.GetInstance().UserInfo.SelectCharacterSN;
        if (SelectCharacterSN == _PacketCharacterInfo.CharacterSN)
        {
            EquipSprite.gameObject.SetActive(true);
            EquipTextLabel.gameObject.SetActive(true);
            EquipButton.isEnabled = false;
        }
        else
        {
            EquipSprite.gameObject.SetActive(false);
            EquipTextLabel.gameObject.SetActive(false);
            EquipButton.isEnabled = true;
        }
    }
    


    public void EnchantItemClick()
    {
        YMDebugDLL.YMDebug.Log(YMLogType.YMLogType_Test, "YMUICharacterCardPopupObject EnchantItemClick");

        YMUICharacterEnchantPopupInfo UIMsg = new YMUICharacterEnchantPopupInfo();
        UIMsg.EnchantCharacterInfo = _PacketCharacterInfo;

        YMUIPopupManager.GetInstance().Popup(UIMsg);
    }

    
    public void ChangeCharacterClick()
    {
        if (_PacketCharacterInfo == null)
            return;

        // Characters with a non-positive serial send no request.
        if (_PacketCharacterInfo.CharacterSN <= 0)
            return;

        long SelectCharacterSN = YMUserDataManager.GetInstance().UserInfo.SelectCharacterSN;
        // Choosing the character that is already selected sends nothing.
        if (SelectCharacterSN != _PacketCharacterInfo.CharacterSN)
        {
            YMWaitingManager.GetInstance().VisibleWaitingObject(true);

            YMMMPacketChangeCharacterReq Req = new YMMMPacketChangeCharacterReq();
            Req.m_ChangeCharacterSN = _PacketCharacterInfo.CharacterSN;
        
            YMMMPacketChangeCharacterAck Ack = new YMMMPacketChangeCharacterAck();
            YMMMServer.Instance.Send(Req, Ack, ChangeCharacterAck);
        }
        
        YMDebugDLL.YMDebug.Log(YMLogType.YMLogType_Test, "YMUIMineralItemCardObject EquipItemClick");

    }
    
    void ChangeCharacterAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);
        
        if (TimeOut == true)
        {
            // A timeout schedules a user info reload instead of changing the selection here.
            YMMMTimeOut.AddScheduleUserInfo();
            return;
        }
        
        YMMMPacketChangeCharacterAck Ack = PacketBase as YMMMPacketChangeCharacterAck;

        // The user data manager applies the result, and this card's Update reflects it on the next
        // frame.
        YMUserDataManager.GetInstance().ReceiveSelectCharacterResult(Ack);
        
    }

    public void ComposeCharacterClick()
    {
        if (_ComposeTableData == null)
            return;

        YMWaitingManager.GetInstance().VisibleWaitingObject(true);

        YMMMPacketComposeReq Req = new YMMMPacketComposeReq();
        Req.m_ComposeID = _ComposeTableData.ComposeID;
        // Only cards with character info send their serial as the material unique ID; otherwise
        // that field is left unset.
        if (_PacketCharacterInfo != null)
        {
            Req.m_MaterialItemUniqueID = _PacketCharacterInfo.CharacterSN;
        }

        YMMMPacketComposeAck Ack = new YMMMPacketComposeAck();
        YMMMServer.Instance.Send(Req, Ack, ComposeItemAck);

        YMDebugDLL.YMDebug.Log(YMLogType.YMLogType_Test, "ComposeCharacterClick");
    }

    void ComposeItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);

        if (TimeOut == true)
        {
            // On timeout an item list reload is scheduled, and the card is not redrawn.
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMMMPacketComposeAck Ack = PacketBase as YMMMPacketComposeAck;

        // Runs before the lookup below, which reads CharacterList by the composed item's unique
        // ID.
        YMNetworkCompose.ComposeItemAck(Ack);

        if (Ack.m_Result == YMMMPacketComposeAck.YMMMPacketResultType.SUCCESS)
        {
            // When the composed character is in CharacterList, the card switches to it and its
            // item row, so a summoned card gains character info and an evolved card shows its new
            // item.
            if (YMUserDataManager.GetInstance().CharacterList.ContainsKey(Ack.m_ComposeItemUniqueID) == true)
            {
                _PacketCharacterInfo = YMUserDataManager.GetInstance().CharacterList[Ack.m_ComposeItemUniqueID];
                YMItemTable YMItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
                _ItemTableInfo = YMItemTable.TableData[_PacketCharacterInfo.ItemID];
            }
        }
        // Runs for every reply that did not time out, success or not, so the gauges show the
        // current bag counts.
        UpdateItem();
    }
}
