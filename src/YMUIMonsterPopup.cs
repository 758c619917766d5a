/*
 * A popup for the monster coin storage. It fills eight slots with owned monsters sorted by
 * UIOrder, and each frame estimates the coins produced since the storage item's recharge start,
 * plus coins earned by clicking slots. Initialize finds the storage item, creates the slots and
 * subscribes UpdateMonsterSlot to MonsterChange; DestoryPopup unsubscribes. Update writes
 * _TimePerSec, _NewCoin and _ClickCoin. GetCoinClick sends these to the server, and ClosePopup
 * uses _ClickCoin to ask before closing.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;

public class YMSortMonsterInfo
{
	public int Index;
	public YMPacket.YMPacketMonsterInfo MonsterInfo;
}

/// <summary>
/// Popup for the monster coin storage. It needs a YMIT_MONSTER_GOLD_WAREHOUSE bag item; without one
/// no slots are built and Update does nothing.
/// </summary>
public class YMUIMonsterPopup : YMUIPopup {

    private YMUIMonsterPopupInfo _UIPopupInfo = null;

    /// <summary>
    /// The eight slot objects created in Initialize. A slot's list index is its display position.
    /// </summary>
    private List<YMUIMonsterSlotObject>  _MonsterObjects = new List<YMUIMonsterSlotObject>();

    public UILabel TitleLabel;
    public YMUIBuyTypeObject UIBuyTypeObject;
    public UILabel SelectTitleLabel;
    public UILabel SelectLevelLabel;
	public UILabel SelectCurrentDesc;
    public UILabel SelectNextDesc;
    
    public UILabel TimeDesc;

	public UIGrid MonsterParentObject;
    public GameObject UIMonsterSlotPrefab;

    public Color StatColor;
    public UILabel CurrentCoinLabel;
    public UILabel MonsterClickLabel;

    /// <summary>
    /// The first storage item found in the bag. A successful level-up replaces it with the new
    /// item.
    /// </summary>
    public YMBagItemObject MonsterGoldBagItemObject { get; private set; }

    /// <summary>
    /// Estimated stored coins, kept between 0 and the item's MaxItemOverlap.
    /// </summary>
    private double _TotalCoin = 0;
    /// <summary>
    /// Seconds elapsed since the recharge start, as measured on the last Update. It is sent with a
    /// collect request.
    /// </summary>
    private float _TimePerSec = 0.0f;
    private float _NewCoin = 0;        //오프라인 보상에 적용되는 금액
    private float _ClickCoin = 0;       //클릭(수익)에 의해 발생되는 금액
    private float _TotalCoinPerHour = 0.0f;     //시간당 코인 수익
    public long LastMonsterClickTime = 0;
    /// <summary>
    /// Recomputed every frame as 2000 minus the server's click count and the clicks not yet sent.
    /// </summary>
    public int MonsterClickCount = 0;

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
    {
        base.Initialize(UIPopupInfo);

        _UIPopupInfo = UIPopupInfo as YMUIMonsterPopupInfo;

        TitleLabel.text = YMDataManager.GetInstance().GetString(4500, "몬스터 노동 센터", YMLanguageType.Language);
        SelectTitleLabel.text = YMDataManager.GetInstance().GetString(4501, "코인 저장소", YMLanguageType.Language);

		List<YMBagItemObject> BagItemObjects = YMBagManager.GetInstance().GetBagItemTypeObjects(YMPacket.YMItemType.YMIT_MONSTER_GOLD_WAREHOUSE);
		if(BagItemObjects.Count <= 0)
		{
			return;
		}

        MonsterGoldBagItemObject = BagItemObjects[0];

		// Exactly eight slots are created whatever the slot size. UpdateMonsterSlot decides which
		// of them are shown.
		for(int i=0; i<8; ++i)
		{
			GameObject AddObject = NGUITools.AddChild(MonsterParentObject.gameObject, UIMonsterSlotPrefab);
            YMUIMonsterSlotObject MonsterSlot = AddObject.GetComponent<YMUIMonsterSlotObject>();

			_MonsterObjects.Add(MonsterSlot);
		}

        UpdateMonsterSlot();

        // Subscribed after the first fill, so later changes to the monster list rebuild the slots.
        EventDelegate.Add(YMUserDataManager.GetInstance().MonsterChange, UpdateMonsterSlot);
    }

    protected override void DestoryPopup()
    {
        EventDelegate.Remove(YMUserDataManager.GetInstance().MonsterChange, UpdateMonsterSlot);

        base.DestoryPopup();
    }

    /// <summary>
    /// While Update has counted unsent click coins, the popup asks for confirmation instead of
    /// closing. A yes answer runs ExitPopup; no callback is given for the other answer.
    /// </summary>
    public override void ClosePopup()
    {
        if (_ClickCoin > 0)
        {
            YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language),
                YMDataManager.GetInstance().GetString(4520, "클릭으로 획득한 코인이 있습니다.\n코인 회수를 하지 않은 상태에서 현재 창을 나가면 획득한 코인은 소멸됩니다.\n나가시겠습니까?", YMLanguageType.Language),
                ExitPopup, null, false);
        }
        else
        {
            base.ClosePopup();
        }
    }

    void ExitPopup(GameObject Object)
    {        
        DestoryPopup();
    }

    void Update()
    {
        if (MonsterGoldBagItemObject == null)
        {
            return;
        }

        // The recharge start is shifted by the server offset, so the elapsed time is measured
        // against the local clock.
        System.DateTime OutTime = YMGlobalFunc.YMInt64ToDateTime(MonsterGoldBagItemObject.RechargeStartTime);
        OutTime += YMUserDataManager.GetInstance().GetServerOffectTime();
        System.TimeSpan timeSpan = System.DateTime.Now - OutTime;

        // Starts from the stored count. Production is added only while that count is below the
        // cap.
        _TotalCoin = (int)MonsterGoldBagItemObject.ItemCount;
        if ((int)MonsterGoldBagItemObject.ItemCount < MonsterGoldBagItemObject.ItemTableData.MaxItemOverlap)
        {
            //몬스터           
		    YMMonsterTable MonsterTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MONSTER) as YMMonsterTable;
		    foreach(KeyValuePair<int, YMPacket.YMPacketMonsterInfo> MonsterInfo in YMUserDataManager.GetInstance().MonsterList)
		    {
			    if(MonsterTable.TableData.ContainsKey(MonsterInfo.Value.MonsterID) == false)    //테이블에 없는 몬스터 일 경우
			    {
				    continue;
			    }

                // CapturedGoldCount is per second. Example: 0.5 per second for 600 s with 3
                // monsters adds 900 coins.
                double Coin = MonsterTable.TableData[MonsterInfo.Value.MonsterID].CapturedGoldCount * timeSpan.TotalSeconds;
                _TotalCoin += Coin * MonsterInfo.Value.MonsterCount;                
            }
        }

        //Limit 
        if (_TotalCoin > MonsterGoldBagItemObject.ItemTableData.MaxItemOverlap)
        {
            _TotalCoin = MonsterGoldBagItemObject.ItemTableData.MaxItemOverlap;
        }
        //거꾸로 가면 안됨
        if (_TotalCoin < 0)
        {
            _TotalCoin = 0;
        }

        // 서버로 보내기 위한 시간 변수 설정
        _TimePerSec = (float)timeSpan.TotalSeconds;
        // Only the estimated production, excluding what is already stored. Example: 1000 stored
        // and a total of 1900 give 900.
        _NewCoin = (float)(_TotalCoin - (int)MonsterGoldBagItemObject.ItemCount);

        //클릭 체크
        _ClickCoin = 0;
        int NowClickCount = 0;
        for (int i = 0; i < _MonsterObjects.Count; ++i)
        {
            if (_MonsterObjects[i].MonsterTableData != null)
            {             
                _ClickCoin += _MonsterObjects[i].ClickMoney;
                NowClickCount += _MonsterObjects[i].ClickCount;
            }
        }

        //거꾸로 가면 안됨
        if (_ClickCoin < 0)
        {
            _ClickCoin = 0;
        }

        if (_NewCoin < 0)
        {
            _NewCoin = 0;
        }

        // Shows the total including click coins, followed by the click coins in green through an
        // NGUI color tag.
        CurrentCoinLabel.text = string.Format("{0:N}[00F716](+{1:N})[-]", _TotalCoin + _ClickCoin, _ClickCoin);
        // Example: a server count of 1500 plus 30 unsent clicks gives 470.
        MonsterClickCount = 2000 - (YMUserDataManager.GetInstance().UserInfo.MonsterClickCount + NowClickCount);
        MonsterClickLabel.text = string.Format(YMDataManager.GetInstance().GetString(4518, "몬스터 클릭 가능 수: {0}", YMLanguageType.Language), MonsterClickCount);
    }

    // 몬스터 리스트 갱신
    public void UpdateMonsterSlot()
    {
        int CurrentSlotSize = YMUserDataManager.GetInstance().UserInfo.MonsterSlotSize;
        
        int ShowCount = 0;

        //몬스너 정보는 몬스터 테이블 데이터에서 얻어온다.(UIOrder를 뽑기 위해 정렬 해야 하기 때문)
        YMMonsterTable MonsterTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MONSTER) as YMMonsterTable;
        List<YMSortMonsterInfo> SortList = new List<YMSortMonsterInfo>();
        foreach (KeyValuePair<int, YMPacket.YMPacketMonsterInfo> MonsterInfo in YMUserDataManager.GetInstance().MonsterList)
        {
            if (MonsterTable.TableData.ContainsKey(MonsterInfo.Value.MonsterID) == false)    //테이블에 없는 몬스터 일 경우
            {
                continue;
            }

            YMSortMonsterInfo SortInfo = new YMSortMonsterInfo();
            SortInfo.Index = MonsterTable.TableData[MonsterInfo.Value.MonsterID].UIOrder;
            SortInfo.MonsterInfo = MonsterInfo.Value;
            SortList.Add(SortInfo);
        }

        SortList.Sort((x, y) => x.Index.CompareTo(y.Index));

        _TotalCoinPerHour = 0.0f;

        foreach (YMSortMonsterInfo SortInfo in SortList)
        {
            YMMonsterTable.MonsterTableData TableData = MonsterTable.TableData[SortInfo.MonsterInfo.MonsterID];
            _MonsterObjects[ShowCount].Initialize(this, TableData, SortInfo.MonsterInfo.MonsterCount, false);

            // Hourly production is the per-second amount × 3600 × the monster count.
            _TotalCoinPerHour += (TableData.CapturedGoldCount * 3600) * SortInfo.MonsterInfo.MonsterCount;

            ++ShowCount;
        }

        //현재 슬롯 수 보다 값으면 비움
        for (int i = ShowCount; i < 8; ++i)
        {
            if (i < CurrentSlotSize)
            {
                _MonsterObjects[i].gameObject.SetActive(true);
                _MonsterObjects[i].Initialize(this, null, 0, false);
            }
            else if (i == CurrentSlotSize)
            {
                _MonsterObjects[i].gameObject.SetActive(true);
                _MonsterObjects[i].Initialize(this, null, 0, true);
            }
            else
            {
                _MonsterObjects[i].gameObject.SetActive(false);
                _MonsterObjects[i].Initialize(this, null, 0, false);
            }
        }

        //몬스터 보낼 시 시간당 획득 코인이 변할 수도 있으니 계속 갱신시켜줌
        UpdateSelectItem();
    }

    /// <summary>
    /// Appends every non-tutorial monster in the table to the given list, then sorts the whole list
    /// by UIOrder. The list is not cleared first.
    /// </summary>
    private void GetMonsterTableData(ref List<YMMonsterTable.MonsterTableData> MonsterList)
    {
        YMMonsterTable MonsterTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MONSTER) as YMMonsterTable;
         
        foreach (KeyValuePair<int, YMMonsterTable.MonsterTableData> MonsterData in MonsterTable.TableData)
        {
            if (MonsterData.Value.IsTutorial == true)
            {
                continue;
            }

            MonsterList.Add(MonsterData.Value);
        }

        MonsterList.Sort((x, y) => x.UIOrder.CompareTo(y.UIOrder));
    }

    // 선택된 아이템 갱신
    void UpdateSelectItem()
    {
        if (MonsterGoldBagItemObject == null)
        {
            return;
        }

        SelectLevelLabel.text = string.Format("Level: {0}", MonsterGoldBagItemObject.ItemTableData.ItemLevel);
        SelectCurrentDesc.text = string.Format(YMDataManager.GetInstance().GetString(4502, "최대 코인 저장량: [00F716]{0}[-]", YMLanguageType.Language),
                                        MonsterGoldBagItemObject.ItemTableData.MaxItemOverlap.ToString("#,##0"));

        YMEnchantTable TableData = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ENCHANT) as YMEnchantTable;
        if(TableData.TableData.ContainsKey(MonsterGoldBagItemObject.ItemID))
        {
            YMEnchantTable.EnchantTableData EnchantTableData = TableData.TableData[MonsterGoldBagItemObject.ItemID];

            UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(4503, "레벨 업", YMLanguageType.Language));
            UIBuyTypeObject.SetBuyType(EnchantTableData.BuyType, EnchantTableData.BuyValue);
            SelectNextDesc.text = GetNextLevel(EnchantTableData.ChangeItemID);
        }
        else
        {
            UIBuyTypeObject.gameObject.SetActive(false);
            SelectNextDesc.gameObject.SetActive(false);
        }

        TimeDesc.text = string.Format(YMDataManager.GetInstance().GetString(4504, "시간당 코인 생산량: [00F716]{0:F2}[-]", YMLanguageType.Language), _TotalCoinPerHour);
    }

    /// <summary>
    /// Returns "-" when the item table has no entry for the id.
    /// </summary>
    string GetNextLevel(int ItemID)
    {
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;

        if (ItemTable.TableData.ContainsKey(ItemID))
        {
            YMItemTable.ItemTableData Data = ItemTable.TableData[ItemID];
            return string.Format(YMDataManager.GetInstance().GetString(4505, "다음 레벨 최대 코인 저장량: {0}", YMLanguageType.Language), Data.MaxItemOverlap.ToString("#,##0"));
        }
        else
        {
            return "-";
        }
    }

    /// <summary>
    /// Collection needs at least 100 coins, counting stored and click coins together. The request
    /// carries the elapsed seconds, the estimated new coins and one entry per slot that has clicks.
    /// The click list stays null when there are none.
    /// </summary>
    public void GetCoinClick()
    {
        if(MonsterGoldBagItemObject == null)
        {
            return;
        }

        if(_TotalCoin + _ClickCoin <= 0)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4506, "코인이 없습니다.", YMLanguageType.Language), false);
            return;            
        }

        if (_TotalCoin + _ClickCoin < 100)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4507, "100원 이상 회수 가능합니다.", YMLanguageType.Language), false);
            return;
        }

        YMWaitingManager.GetInstance().VisibleWaitingObject(true);

        YMPacket.YMMMPacketUseMonsterGoldItemReq PacketReq = new YMPacket.YMMMPacketUseMonsterGoldItemReq();
        
        PacketReq.m_UseItemUniqueIDs = MonsterGoldBagItemObject.ItemUniqueID;
        PacketReq.m_TimePerSec = _TimePerSec;
        PacketReq.m_NewCoin = _NewCoin;

		for(int i=0; i<_MonsterObjects.Count; ++i)
		{
            if(_MonsterObjects[i].MonsterTableData != null && _MonsterObjects[i].ClickCount > 0)
            {
                if (PacketReq.m_ClickInfos == null)
                {
                    PacketReq.m_ClickInfos = new List<YMPacket.YMPacketClickMonsterInfo>();
                }

                YMPacket.YMPacketClickMonsterInfo ClickInfo = new YMPacket.YMPacketClickMonsterInfo();
                ClickInfo.m_MonsterID = _MonsterObjects[i].MonsterTableData.MonsterID;
                ClickInfo.m_ClickCount = _MonsterObjects[i].ClickCount;

                PacketReq.m_ClickInfos.Add(ClickInfo);
            }
		}


        YMPacket.YMMMPacketUseMonsterGoldItemAck PacketAck = new YMPacket.YMMMPacketUseMonsterGoldItemAck();
        MonoSingleton<YMMMServer>.Instance.Send(PacketReq, PacketAck, UseMonsterGoldItemAck);
    }

    /// <summary>
    /// On timeout, a refresh is scheduled and the click counts are kept. Otherwise the money
    /// difference is computed before the network handler runs. The click counts are then reset
    /// whether the request succeeded or not.
    /// </summary>
    void UseMonsterGoldItemAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);

        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMPacket.YMMMPacketUseMonsterGoldItemAck Packet = PacketBase as YMPacket.YMMMPacketUseMonsterGoldItemAck;

        if(Packet.m_Result == YMPacket.YMMMPacketUseMonsterGoldItemAck.YMMMPacketResultType.SUCCESS)
        {
            int Money = Packet.m_Money - (int)YMUserDataManager.GetInstance().UserInfo.Money;
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "Add Money: " + Money);
        }

        YMNetworkUserItem.UseMonsterGoldItemAck(Packet);

        //클릭 카운트 초기화
        for (int i = 0; i < _MonsterObjects.Count; ++i)
        {
            _MonsterObjects[i].ResetClickCount();
        }
    }

    /// <summary>
    /// Requests a level-up of the storage item after checking money against the price the buy
    /// object displays.
    /// </summary>
    public void EnchantButtonClick()
    {
        if(MonsterGoldBagItemObject == null)
        {
            return;
        }

        if(YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()) == false)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
            return;
        }

        YMWaitingManager.GetInstance().VisibleWaitingObject(true);

        YMPacket.YMMMPacketEnchantItemReq PacketReq = new YMPacket.YMMMPacketEnchantItemReq();
        PacketReq.m_ItemUniqueID = MonsterGoldBagItemObject.ItemUniqueID;
        YMPacket.YMMMPacketEnchantItemAck PacketAck = new YMPacket.YMMMPacketEnchantItemAck();
        MonoSingleton<YMMMServer>.Instance.Send(PacketReq, PacketAck, EnchantItemAck);
    }

    void EnchantItemAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);

        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMPacket.YMMMPacketEnchantItemAck Packet = PacketBase as YMPacket.YMMMPacketEnchantItemAck;

        YMNetworkEnchant.EnchantItemAck(Packet);

        if(Packet.m_Result == YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType.SUCCESS)
        {
            // A successful level-up switches to the item named by m_ChangeItemUniqueID.
            // UpdateSelectItem runs after any reply that is not a timeout.
            MonsterGoldBagItemObject = YMBagManager.GetInstance().GetBagItem(Packet.m_ChangeItemUniqueID);
        }
        
        UpdateSelectItem();
    }
}
