/*
 * Drives one slot of a monster popup, which shows a slot-expansion purchase button, an empty
 * placeholder or an owned monster with its earnings. Initialize picks the mode and fills the
 * labels, and the button handlers then buy a slot item, release monsters for a coin reward, or
 * register clicks that build up coins. Purchases and releases pass through a confirmation or
 * selection popup and send a server request while a waiting overlay is shown. On a successful
 * reply the owning popup is refreshed through UpdateMonsterSlot. The click throttle and the
 * remaining click allowance are read from the owning popup, so every slot in it shares them.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;


public class YMUIMonsterSlotObject : MonoBehaviour {


    /// <summary>
    /// Owning popup. It supplies the shared click timing and allowance and is refreshed after a
    /// successful buy or release.
    /// </summary>
    private YMUIMonsterPopup _UIMonsterPopup;

    public GameObject BuySlotObjects;       //구매 슬롯일 경우 보여지게함
    public GameObject MonsterObjects;       //구매 슬롯이 아닐 경우 보여지게 함

    public YMMonsterTable.MonsterTableData MonsterTableData { get; private set; }
    public int MonsterCount { get; private set; }

    public GameObject MonsterSizeObject;
    public UISprite MonsterSprite;        //사용중인 몬스터 표시
    public Animation MonsterAnimation;    //몬스터 Anim(클릭시 Anim에 반응 하도록 하기 위함)

    //몬스터 클릭 애니
    public List<YMUIMonsterCoinAniObject> CoinAniObjects;

    public UILabel MonsterNameLabel;
    public UILabel MonsterDescLabel;
    public UILabel MonsterMoneyLabel;

    public GameObject MonsertEffect;
    
    public YMUIBuyTypeObject UIBuyTypeObject;

    public GameObject UIClickEffectObjectPrefab;

    /// <summary>
    /// Price data for the slot purchase. It stays null when the item table or entry is missing, and
    /// BuyMonsterSlotClick then refuses the purchase.
    /// </summary>
    private YMItemTable.ItemTableData _BuyItemTableData;

    /// <summary>
    /// Kept as a field so SelectMonster can read the count chosen in the popup opened by
    /// SellMonsterClick.
    /// </summary>
    private YMUISelectPopupInfo _UISelectPopupInfo;

    /// <summary>
    /// Item table key looked up for the buy slot's price.
    /// </summary>
    private int _BuySlotItemID = 260;

    public int ClickCount { get; private set; }
    /// <summary>
    /// Equals ClickCount times the current per-click value, and is not a running sum of separately
    /// added amounts.
    /// </summary>
    public float ClickMoney { get; private set; }

    public void Initialize(YMUIMonsterPopup UIMonsterPopup, YMMonsterTable.MonsterTableData InMonsterTableData, int InMonsterCount, bool ShowBuySlot)
    {
        _UIMonsterPopup = UIMonsterPopup;
        MonsterTableData = InMonsterTableData;
        MonsterCount = InMonsterCount;

        // A buy slot returns early from this branch, so the monster effect and click counters keep
        // whatever state they had.
        if(ShowBuySlot)
        {
            BuySlotObjects.SetActive(true);
            MonsterObjects.SetActive(false);

            YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
            if (ItemTable == null)
            {
                // With no item table the buy text and price stay unset, and _BuyItemTableData
                // stays null.
                return;
            }

            if (ItemTable.TableData.ContainsKey(_BuySlotItemID))
            {
                _BuyItemTableData = ItemTable.TableData[_BuySlotItemID];
                UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(4508, "슬롯 확장", YMLanguageType.Language));
                UIBuyTypeObject.SetBuyType((YMPacket.YMStoreBuyType)_BuyItemTableData.StoreBuyType, _BuyItemTableData.StoreBuyValue);
            }            
            return;
        }

        BuySlotObjects.SetActive(false);

        // An empty slot clears the click counters so SellMonsterClick and the popup do not see
        // stale coins.
        if (MonsterTableData == null)
        {            
            ClickCount = 0;
            ClickMoney = 0.0f;

            MonsterObjects.SetActive(false);            
            MonsertEffect.SetActive(false);
            return;
        }

        MonsterObjects.SetActive(true);
        MonsertEffect.SetActive(true);

        MonsterSprite.spriteName = "Monster_" + MonsterTableData.MonsterID;
        MonsterSprite.MakePixelPerfect();

        // Scale comes from the table, and z is kept at 1.
        MonsterSizeObject.transform.localScale = new Vector3(MonsterTableData.UIScale, MonsterTableData.UIScale, 1.0f);        

        float HourMoney = MonsterTableData.CapturedGoldCount * 3600;

        MonsterNameLabel.text = YMDataManager.GetInstance().GetMonsterName(MonsterTableData.MonsterID);
		// Shows the per-monster value, the owned count and a fixed cap of 100.
		MonsterDescLabel.text = string.Format(YMDataManager.GetInstance().GetString(4509, "마리 당: [00F716]{0:F2}[-]원 생산\n포획 수: [00F716]{1}[-]/{2}마리", YMLanguageType.Language), HourMoney, InMonsterCount, 100);
        
		// Per-click value is ClickDefaultGold plus ClickAddGold for each monster beyond the first.
		// For example, with default 10, add 2 and 4 monsters it is 10 + 2 × 3 = 16. MonsterClick
		// uses the same formula.
		MonsterMoneyLabel.text = string.Format(YMDataManager.GetInstance().GetString(4510, "시간당 [00F716]{0:F2}[-]원 생산\n클릭당 [00F716]{1:F2}[-]원 생산", YMLanguageType.Language), HourMoney * InMonsterCount, MonsterTableData.ClickDefaultGold + MonsterTableData.ClickAddGold * ( InMonsterCount - 1 ));

        MonsterAnimation.Play("UIMonster");
    }

    public void ResetClickCount()
    {
        // Clearing ClickMoney allows SellMonsterClick to proceed again.
        ClickCount = 0;
        ClickMoney = 0.0f;
    }
    /// <summary>
    /// 슬롯 구매 버튼 클릭 함수
    /// </summary>
    public void BuyMonsterSlotClick()
    {
        // The checks run in order: price data present, slot size under 8, enough money, and only
        // then the confirmation dialog that calls BuyItem.
        if (_BuyItemTableData == null)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4511, "구매 할 수 없습니다.", YMLanguageType.Language), false);
            return;
        }

        int CurrentSlotSize = YMUserDataManager.GetInstance().UserInfo.MonsterSlotSize;
        if (CurrentSlotSize >= 8)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4512, "이미 최대치 입니다.", YMLanguageType.Language), false);
            return;
        }

        if (YMUserDataManager.GetInstance().CheckMoney((YMPacket.YMStoreBuyType)_BuyItemTableData.StoreBuyType, _BuyItemTableData.StoreBuyValue) == false)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
            return;
        }

        YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language),
            YMDataManager.GetInstance().GetString(9031, "정말로 구입하시겠습니까?", YMLanguageType.Language), BuyItem, null, false);       
    }

    void BuyItem(GameObject Object)
    {
        // The overlay stays visible until BuyItemResult hides it.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true);

        YMPacket.YMMMPacketBuyItem Req = new YMPacket.YMMMPacketBuyItem();
        Req.m_ItemID = _BuyItemTableData.ItemID;
        Req.m_ItemCount = 1;

        YMPacket.YMMMPacketBuyItemAck Ack = new YMPacket.YMMMPacketBuyItemAck();
        MonoSingleton<YMMMServer>.Instance.Send(Req, Ack, BuyItemResult);
    }

    public void BuyItemResult(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        // The overlay is hidden before the timeout check, so it clears on both outcomes.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);

        if (TimeOut == true)
        {
            // On timeout, the user info refresh is scheduled and the popup is left as it was.
            YMMMTimeOut.AddScheduleUserInfo();
            return;
        }

        YMPacket.YMMMPacketBuyItemAck Packet = PacketBase as YMPacket.YMMMPacketBuyItemAck;
        // Shop handling sees every non-timeout reply. The slot list is rebuilt only on success.
        YMNetworkShop.BuyItemResult(Packet);

        if (Packet.m_Result == YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS)
        {
            _UIMonsterPopup.UpdateMonsterSlot();
        }
    }

    public void SellMonsterClick()
    {
        // Monsters cannot be released while click coins are still uncollected.
        if(ClickMoney > 0.0f)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4521, "클릭으로 획득한 코인이 있습니다.\n내 보내기 전에 먼저 코인을 회수 하세요", YMLanguageType.Language), false);
            return;
        }

        _UISelectPopupInfo = new YMUISelectPopupInfo();
        _UISelectPopupInfo.Title = YMDataManager.GetInstance().GetMonsterName(MonsterTableData.MonsterID);
        _UISelectPopupInfo.Desc = string.Format(YMDataManager.GetInstance().GetString(4513, "마리당 {0} 코인 보상", YMLanguageType.Language), MonsterTableData.OutGoldCount.ToString("#,##0"));
        // The selection popup cannot select more than the owned count.
        _UISelectPopupInfo.LimitMaxCount = MonsterCount;

        _UISelectPopupInfo.OkMethod = SelectMonster;

        YMUIPopupManager.GetInstance().Popup(_UISelectPopupInfo);
    }

    void SelectMonster(GameObject Object)
    {   
        if(_UISelectPopupInfo == null)
        {
            return;
        }      
        
        // A zero or negative selection sends nothing and shows no overlay.
        if (_UISelectPopupInfo.SelectedCount <= 0)
        {
            return;
        }  

        YMWaitingManager.GetInstance().VisibleWaitingObject(true);

        YMPacket.YMMMPacketUserMonsterDeleteReq PacketReq = new YMPacket.YMMMPacketUserMonsterDeleteReq();
        PacketReq.m_MonsterID = MonsterTableData.MonsterID;
        // The selected count is narrowed to short for the packet.
        PacketReq.m_MonsterCount = (short)_UISelectPopupInfo.SelectedCount;
        YMPacket.YMMMPacketUserMonsterDeleteAck PacketAck = new YMPacket.YMMMPacketUserMonsterDeleteAck();
        MonoSingleton<YMMMServer>.Instance.Send(PacketReq, PacketAck, UserMonsterDeleteAck);        
    }

    public void UserMonsterDeleteAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);

        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserMonsterList();
            return;
        }

        YMPacket.YMMMPacketUserMonsterDeleteAck Packet = PacketBase as YMPacket.YMMMPacketUserMonsterDeleteAck;

        if(Packet.m_Result == YMPacket.YMMMPacketUserMonsterDeleteAck.YMMMPacketResultType.SUCCESS)
        {
            if (YMUserDataManager.GetInstance().MonsterList.ContainsKey(Packet.m_MonsterID))
            {
                YMPacket.YMPacketMonsterInfo MonsterInfo = YMUserDataManager.GetInstance().MonsterList[Packet.m_MonsterID];
                // If the released count meets or exceeds the owned count, the entry is removed.
                // Otherwise it is reduced; for example, owning 5 and releasing 2 leaves 3.
                if (Packet.m_MonsterCount >= MonsterInfo.MonsterCount)   //몬스터 다 보냄
                {
                    YMUserDataManager.GetInstance().MonsterList.Remove(Packet.m_MonsterID);
                }
                else
                {
                    MonsterInfo.MonsterCount -= Packet.m_MonsterCount;
                }

                //성공 했으므로 DB기준으로 변경                        
                YMUserDataManager.GetInstance().UserInfo.Cash = Packet.m_Cash;
                // Cash and money are replaced with the server values rather than adjusted locally.
                YMUserDataManager.GetInstance().UserInfo.Money = Packet.m_Money;

                YMBagManager.GetInstance().UpdateBagItem(Packet.m_ItemUniqueID, Packet.m_ItemCount, Packet.m_RechargeStartTime);
            }

            // Runs on every success, even when the monster was not in the local list.
            _UIMonsterPopup.UpdateMonsterSlot();
        }
        else
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetDeleteErrorMessage(Packet.m_Result));
        }
    }

	/// <summary>
	/// Maps the two known delete errors to localized text. Any other result yields the literal
	/// "None".
	/// </summary>
	static string GetDeleteErrorMessage(YMPacket.YMMMPacketUserMonsterDeleteAck.YMMMPacketResultType ResultType)
	{
        switch(ResultType)
		{
            case YMPacket.YMMMPacketUserMonsterDeleteAck.YMMMPacketResultType.ERROR_COUNT:
                return YMDataManager.GetInstance().GetString(4514, "몬스터 카운트 오류!", YMLanguageType.Language);                
            case YMPacket.YMMMPacketUserMonsterDeleteAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(4515, "몬스터 DB 오류!", YMLanguageType.Language);
        }

		return "None";
	}
    
    public void MonsterClick()
    {
        if(MonsterTableData == null)
        {
            return;
        }

        long CurrentTick = System.DateTime.Now.Ticks;
        // The throttle timestamp lives on the popup, so a click on any slot blocks clicks on all
        // slots for 200 ms. Ticks are divided by TicksPerMillisecond (10,000), so a gap of
        // 1,500,000 ticks is 150 ms and the click is ignored.
        if(_UIMonsterPopup.LastMonsterClickTime > 0)
        {
            double MilliSec = (CurrentTick - _UIMonsterPopup.LastMonsterClickTime) / (float)System.TimeSpan.TicksPerMillisecond;
            if(MilliSec < 200)
            {
                return;
            }
        }
        
        // The allowance is only checked here, not decremented.
        if(_UIMonsterPopup.MonsterClickCount <= 0)      //최대 클릭수를 다씀
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4519, "더 이상 가지고 있는 코인이 없습니다.\n 다음날 다시 시도 하세요", YMLanguageType.Language), false);
            return;
        }

        // The timestamp is stored only after both checks pass, so a rejected click does not
        // restart the throttle.
        _UIMonsterPopup.LastMonsterClickTime = CurrentTick;
        ++ClickCount;

        float Money = MonsterTableData.ClickDefaultGold + MonsterTableData.ClickAddGold * (MonsterCount - 1);
        ClickMoney = ClickCount * Money;

        // Plays the first idle coin animation. If all of them are busy, no coin is shown, but the
        // money still counts.
        for (int i = 0; i < CoinAniObjects.Count; ++i )
        {
            if(CoinAniObjects[i].IsUsing == false)
            {
                CoinAniObjects[i].PlayAnimation(Money);
                break;
            }
        }
		
		MonsterAnimation.Play("UIMonsterClick");

        GameObject ClickEffectObject = UnityEngine.Object.Instantiate(UIClickEffectObjectPrefab) as GameObject;

        ClickEffectObject.SetActive(true);

        Transform LocalTransform = ClickEffectObject.transform;
		Quaternion OriginalRotation = LocalTransform.localRotation;
		Vector3 OriginalPosition = LocalTransform.localPosition;
		Vector3 OriginalScale = LocalTransform.localScale;
        // Assigning parent keeps the world position, so the prefab's local position, rotation and
        // scale are restored afterwards. This places the effect relative to the slot.
        LocalTransform.parent = transform;
        LocalTransform.localPosition = OriginalPosition;
        LocalTransform.localRotation = OriginalRotation;
        LocalTransform.localScale = OriginalScale;

		YMLocalPlayerObject LocalObject = YMObjectManager.GetInstance().GetLocalPlayer();
		if(LocalObject != null) {
            // Sound plays at 0.3 volume and only when a local player exists.
            LocalObject.PlaySound(YMGlobalUI.GetInstance().SoundMonsterCoin, 0.3f);
		}
    }
    
    public void ClickEndAnimation()
    {
        // Returns to the idle clip that Initialize starts.
        MonsterAnimation.Play("UIMonster");
    }
}
