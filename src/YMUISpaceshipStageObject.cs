/*
 * Runs one stage entry inside the spaceship map popup. It shows a map's name, description, level
 * requirement and current-map mark, and it handles the boss box, map info, map reset and map
 * change actions. Initialize stores the parent popup and map row that Start, Update and every
 * handler read, so it must run before them. Update picks the visible boss box widgets every frame.
 * Each server action shows the waiting overlay, sends a request and hides the overlay in its
 * callback; reset and change each enforce a cool-down kept as a time string in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;


public class YMUISpaceshipStageObject : MonoBehaviour 
{
	public UILabel TitleLabel;
	public UILabel DescLabel;
	public UILabel LevelLimitLabel;

	public UIButton UIResetMapButton;
	public UIButton UIChangeMapButton;
	public UISprite CheckSprite;

	public GameObject FreeBossBoxObjects;
	public GameObject BuyBossBoxObjects;
	public GameObject KillBossObjects;

	public YMUIBuyTypeObject        UIBossBoxBuyTypeObject;
	
	public List<UIDragCamera>   DragCameraObjectList;
	
	private YMUISpaceshipPopup      _UISpaceshipPopup = null;
	private YMMapTable.MapTableData _MapTableData = null;
	/// <summary>
	/// When true, ChangeMapClick skips the map-change cool-down.
	/// </summary>
	private bool _IsTutorial = false;

    /// <summary>
    /// The cool-down in seconds between map changes, read as DelayCheck in ChangeMapClick.
    /// </summary>
    private int ChangeMapCheckScounds = 10;
	/// <summary>
	/// Set in Initialize when the purchasable item's BuyMonsterLimit monster has no kills; Update
	/// then shows only the kill-boss objects.
	/// </summary>
	private bool _IsBuyLimit = false;

	public void Initialize( YMUISpaceshipPopup UISpaceshipPopup, YMMapTable.MapTableData MapTableData )
	{
		_UISpaceshipPopup = UISpaceshipPopup;
		_MapTableData     = MapTableData;
		_IsTutorial       = YMRoomManager.GetInstance().IsTutorial();
		
		YMItemTable ItemTable 
			= YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
			
		// Returning here also skips the drag camera wiring below.
		if( ItemTable == null ) return;	
		
		if( MapTableData.BuyBossBoxItemID > 0 )
		{
			UIBossBoxBuyTypeObject.SetBuyText( YMDataManager.GetInstance().GetString(4959, "보스 소탕 하기", YMLanguageType.Language) );
			YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[MapTableData.BuyBossBoxItemID];
			// StoreBuyType is narrowed to byte before it is cast to the packet enum; BuyBossBox
			// converts it the same way for its money check.
			UIBossBoxBuyTypeObject.SetBuyType( (YMPacket.YMStoreBuyType)(byte)ItemTableData.StoreBuyType, ItemTableData.StoreBuyValue );

            YMUserCounterBase MonsterCounter = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_MONSTER);
            int TargetMonsterID = ItemTableData.BuyMonsterLimit;
            // A count of 0 or less means the required monster was never killed, so buying stays
            // locked.
            int MonsterCount = MonsterCounter.GetCount(TargetMonsterID);
            if (MonsterCount <= 0)
            {
                _IsBuyLimit = true;
            }
		}		
		
		for(int i = 0; i < DragCameraObjectList.Count; ++i)
		{
			// Points each drag handle at the popup's item camera, so dragging over this entry
			// scrolls the popup's list.
			DragCameraObjectList[i].draggableCamera = _UISpaceshipPopup.ItemDraggableCamera;
		}
	}

	// Use this for initialization
	void Start () 
	{
		TitleLabel.text = YMDataManager.GetInstance().GetMapName(_MapTableData.MapID, YMLanguageType.Language);
		DescLabel.text = YMDataManager.GetInstance().GetMapName(_MapTableData.MapID, YMLanguageType.Desc);
		
		// 레벨 제한 멘트
		int CurrentLevel = YMUserDataManager.GetInstance().UserInfo.Level;
		// The warning only appears below LevelMinLimit; for example, level 9 against a limit of 10
		// shows "Lv.10".
		if( CurrentLevel < _MapTableData.LevelMinLimit )
		{
			LevelLimitLabel.gameObject.SetActive(true);
			LevelLimitLabel.text = string.Format( YMDataManager.GetInstance().GetString(4960, "입장 가능 레벨 Lv.{0}", YMLanguageType.Language), _MapTableData.LevelMinLimit );
		}
		else
		{
			LevelLimitLabel.gameObject.SetActive(false);
		}

		// 리셋 버튼 활성화/비활성화 처리
		int CurrentMapID = YMMapManager.GetInstance().CurrentMapIndex;
		// Reset is only offered for the map the player is on now, and DeleteMap checks this again
		// before it deletes anything.
		if( CurrentMapID == _MapTableData.MapID )
		{
			UIResetMapButton.isEnabled = true;
			CheckSprite.gameObject.SetActive(true);
		}
		else
		{
			UIResetMapButton.isEnabled = false;
			CheckSprite.gameObject.SetActive(false);
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// The buy limit takes priority over everything else and hides both box groups.
		if( _IsBuyLimit == true )
		{
			KillBossObjects.SetActive(true);
			FreeBossBoxObjects.SetActive(false);
			BuyBossBoxObjects.SetActive(false);
			return;
		}
		else
		{
			KillBossObjects.SetActive(false);
		}
        
		// Maps without a purchasable boss box show neither the free group nor the buy group.
		if( _MapTableData.BuyBossBoxItemID <= 0 )
		{
			FreeBossBoxObjects.SetActive(false);
			BuyBossBoxObjects.SetActive(false);
			return;
		}
		
		// The free group shows while the popup holds a free boss box with a count above 0;
		// otherwise the buy group shows.
		if( _UISpaceshipPopup.FreeBossBoxItem == null || _UISpaceshipPopup.FreeBossBoxItem.ItemCount <= 0 )
		{
			FreeBossBoxObjects.SetActive(false);
			BuyBossBoxObjects.SetActive(true);
		}
		else
		{
			FreeBossBoxObjects.SetActive(true);
			BuyBossBoxObjects.SetActive(false);
		}
	}
	
	public void UseFreeBossBox()
	{
		// No request is sent and no overlay is shown without a free boss box.
		if( _UISpaceshipPopup.FreeBossBoxItem == null ) return;

		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		
		YMPacket.YMMMPacketUserUseItemReq UserUseItemReq = new YMPacket.YMMMPacketUserUseItemReq();
		UserUseItemReq.m_UseItemUniqueIDs = new List<long>();
		UserUseItemReq.m_UseItemUniqueIDs.Add( _UISpaceshipPopup.FreeBossBoxItem.ItemUniqueID );		
		UserUseItemReq.m_Param			  = _MapTableData.UseFreeBossBoxParam;   // 무료 보스 소탕권 사용 파라메터 등록
		
		YMPacket.YMMMPacketUserUseItemAck UserUseItemAck = new YMPacket.YMMMPacketUserUseItemAck();
		// The ack object is filled in and passed to UserUseItemAck, together with the timeout
		// flag.
		MonoSingleton<YMMMServer>.Instance.Send(UserUseItemReq, UserUseItemAck, this.UserUseItemAck);
	}
	
	void UserUseItemAck (bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		// The overlay is hidden before the timeout check, so it clears on both paths.
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
				
		if( TimeOut == true ) 
		{
			// On timeout the result is unknown, so a refresh of the user item list is scheduled
			// instead.
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}
		
		YMPacket.YMMMPacketUserUseItemAck UserUseItemAck
			= PacketBase as YMPacket.YMMMPacketUserUseItemAck;
			
		// YMNetworkUserItem applies the result to local item data before the push check below.
		YMNetworkUserItem.UserUseItemAck( UserUseItemAck );
		
		// When alarms are allowed and the use succeeded, a client push is scheduled after the
		// recharge row's Time for the free item's ItemID.
		if( YMSettingManager.GetInstance().IsRlarmOff == false 
			&& UserUseItemAck.m_Result == YMPacket.YMMMPacketUserUseItemAck.YMMMPacketResultType.SUCCESS )
		{
			YMRechargeItemTable RechargeItem
				= YMDataManager.GetInstance().GetData(YMDataTable.YMDT_RECHARGE_ITEM) as YMRechargeItemTable;

			YMRechargeItemTable.YMRechargeItemData RechargeItemData
				= RechargeItem.TableData[_UISpaceshipPopup.FreeBossBoxItem.ItemID] as YMRechargeItemTable.YMRechargeItemData;
				
			YMIgawManager.LiveOpsSetNormalClientPushEvent( RechargeItemData.Time , YMDataManager.GetInstance().GetString(4969, "무료 보스 소탕권 획득!! 지금 로그인 Go Go", YMLanguageType.Language), 1, false );
		}
	}
	
	
	public void BuyBossBoxClick()
	{
		string Description = YMDataManager.GetInstance().GetString(4961, "정말로 보스를 소탕 하시겠습니까?\n\n[FF0000]행동력 {0} 소모[-]", YMLanguageType.Language);
        // Fills {0} with 200, the same energy amount that BuyBossBox requires.
        Description = string.Format(Description, 200);

		// Only Yes leads to BuyBossBox; No has no handler.
		YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), Description,
			BuyBossBox, null);
	}

	private void BuyBossBox(GameObject Object)
	{
		// 구매 가능 여부 체크
		YMItemTable ItemTable 
			= YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
			
		if( ItemTable == null ) return;
	
		YMItemTable.ItemTableData ItemTableData 
			= ItemTable.TableData[_MapTableData.BuyBossBoxItemID] as YMItemTable.ItemTableData;
		// Checks that the player can pay the item's StoreBuyValue in its store currency before the
		// energy check.
		if( YMUserDataManager.GetInstance().CheckMoney( (YMPacket.YMStoreBuyType)(byte)ItemTableData.StoreBuyType, ItemTableData.StoreBuyValue ) == false )
		{
		    YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다.", YMLanguageType.Language), false);
		    return;
		}

		// Finds the bag's recharge item; its count is used as the energy amount below.
		long Energy = YMBagManager.GetInstance().GetItemUniqueIDToItemType(YMPacket.YMItemType.YMIT_RECHARGE_ITEM, 1);
		YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetBagItem(Energy);
		if (BagItemObject == null)
		{
			// Without that item, the purchase stops silently with no message.
			return;
		}

		int CurrentEnergyGen = (int)BagItemObject.ItemCount;
		// At least 200 is needed; a count of 199, for example, shows the shortage message and
		// sends nothing.
		if (CurrentEnergyGen < 200)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9034, "행동력이 부족합니다", YMLanguageType.Language), false);
			return;
		}
		
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		
		YMPacket.YMMMPacketBuyBossBoxReq Req = new YMPacket.YMMMPacketBuyBossBoxReq();
		Req.m_ItemID = _MapTableData.BuyBossBoxItemID;
		// Each purchase buys exactly one boss box.
		Req.m_ItemCount = 1;
		
		YMPacket.YMMMPacketBuyBossBoxAck Ack = new YMPacket.YMMMPacketBuyBossBoxAck();
		MonoSingleton<YMMMServer>.Instance.Send( Req, Ack, BuyBossBoxAck );
	}
	
	private void BuyBossBoxAck (bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		// Hides the overlay first, so it also clears on timeout.
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);

		if( TimeOut == true ) 
		{
			YMMMTimeOut.AddScheduleUserItemList();
			return;
		}
		
		YMPacket.YMMMPacketBuyBossBoxAck Ack = PacketBase as YMPacket.YMMMPacketBuyBossBoxAck;
		// YMNetworkShop applies the result before the success message.
		YMNetworkShop.BuyBossBoxAck( Ack );
		
		if( Ack.m_Result == YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.SUCCESS )
		{
			YMItemTable ItemTable 
				= YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;

            // The message is only built when the item table has the returned ID.
            if (ItemTable.TableData.ContainsKey(Ack.m_ItemID) == true)
            {
                string ItemName = YMDataManager.GetInstance().GetItemName(Ack.m_ItemID, YMLanguageType.Language);
                string Message = string.Format(YMDataManager.GetInstance().GetString(9016, "'{0}'({1})을(를) 획득 하였습니다.", YMLanguageType.Language), ItemName, 1);
                YMUIPopupManager.GetInstance().MiniMessageBoxItem(Message, Ack.m_ItemID, 1);
            }
		}
		
		// On success, a boss-box store item also records a retention event under its item ID.
		if( Ack.m_Result == YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.SUCCESS )
		{
			YMItemTable ItemTable 
				= YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
				
			if( ItemTable.TableData[Ack.m_ItemID].StoreType == YMStoreType.STORE_BOSS_BOX )
			{
				YMIgawManager.Retention( YMIGADefine.BuyBossBox, Ack.m_ItemID.ToString() );
			}
		}
	}	
	
	public void MapInfoClick()
	{
		YMUIMapInfoPopupInfo UIMapInfoPopupInfo = new YMUIMapInfoPopupInfo();
		UIMapInfoPopupInfo.MapIndex = _MapTableData.MapID;
		// Opens the map info popup for this entry's map.
		YMUIPopupManager.GetInstance().Popup( UIMapInfoPopupInfo );
	}

	public void ResetMapClick()
	{
        // "none" means no reset has been stored yet, so there is no cool-down.
        string StertTime = PlayerPrefs.GetString(SettingNames.ResetDelayTime, "none");

        if (StertTime != "none")
        {
            // The reset cool-down is 180 seconds.
            int DelayCheck = 180;

            System.DateTime oldDate;
            // An unparseable stored time becomes MinValue, which makes the gap huge, so the reset
            // is allowed.
            if (!System.DateTime.TryParse(StertTime, out oldDate)) oldDate = System.DateTime.MinValue;
            System.DateTime newDate = System.DateTime.Now;

            System.TimeSpan difference = newDate - oldDate;

            if (difference.TotalSeconds < DelayCheck)
            {
                // Shows the seconds left; a reset 60 seconds ago, for example, gives 180 - 60 =
                // 120.
                int DelayisCheckTime = DelayCheck - (int)difference.TotalSeconds;
                YMUIPopupManager.GetInstance().MiniMessageBox(string.Format(YMDataManager.GetInstance().GetString(4962, "{0} 초 후 맵 리셋이 가능합니다.", YMLanguageType.Language), DelayisCheckTime), false);
                return;
            }
        }

		YMUIMapResetBoxInfo ResetBoxInfo = new YMUIMapResetBoxInfo();
		// DeleteMap runs only when the reset box is confirmed.
		ResetBoxInfo.OkMethod = DeleteMap;
		YMUIPopupManager.GetInstance().Popup(ResetBoxInfo);
	}
	
	void DeleteMap(GameObject objTemp)
	{
		int CurrentMapID = YMMapManager.GetInstance().CurrentMapIndex;
		// The current map is checked again, because the current map could change while the reset
		// box was open.
		if( CurrentMapID != _MapTableData.MapID ) return;
		
		string FilePath = YMSaveManager.GetInstance().GetSaveFilePath(YMUserDataManager.GetInstance().USN, CurrentMapID);
		YMSaveManager.GetInstance().DeleteMapData(FilePath);
		// After the scene change starts, the rest of the method still runs and records the time
		// and boss state.
		YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_LOADING);

        System.DateTime newDate = System.DateTime.Now;
        // Stores local time with DateTime.ToString; ResetMapClick reads it back with TryParse.
        PlayerPrefs.SetString(SettingNames.ResetDelayTime, newDate.ToString());

		YMMapTable MapTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_MAP) as YMMapTable;
		int NextMapID = MapTable.TableData[_MapTableData.MapID].NextMapID;
		// If the next map is a boss map, its cleared-boss key is deleted; the key depends on the
		// USN, the next map and whether this map is rare.
		if (MapTable.TableData.ContainsKey(NextMapID) && MapTable.TableData[NextMapID].IsBoss == true )
		{
			bool IsRareMap = false;
			if( MapTable.TableData[_MapTableData.MapID].MapType == YMMapType.YMMT_RARE )
			{
				IsRareMap = true;
			}
			string killboss = YMGlobalFunc.ClearBossString(YMUserDataManager.GetInstance().USN, NextMapID, IsRareMap);
			PlayerPrefs.DeleteKey(killboss);
		}
	}

	public void ChangeMapClick()
	{
		// Moving to the map the player is already on is refused before any other check.
		if( YMMapManager.GetInstance().CurrentMapIndex == _MapTableData.MapID )
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString(4967, "동일한 맵에 있습니다.", YMLanguageType.Language), false );
			return;
		}

		if (!_IsTutorial)
		{
		    string StertTime = PlayerPrefs.GetString(SettingNames.MapChageDelayTime, "none");

		    if (StertTime != "none")
		    {
		        // The map-change cool-down works like the reset one but uses ChangeMapCheckScounds
		        // (10 s); an unparseable time also lets the change through.
		        int DelayCheck = ChangeMapCheckScounds;

		        System.DateTime oldDate;
		        if (!System.DateTime.TryParse(StertTime, out oldDate)) oldDate = System.DateTime.MinValue;
		        System.DateTime newDate = System.DateTime.Now;

		        System.TimeSpan difference = newDate - oldDate;

		        if (difference.TotalSeconds < DelayCheck)
		        {
		            int DelayisCheckTime = DelayCheck - (int)difference.TotalSeconds;
		            YMUIPopupManager.GetInstance().MiniMessageBox(string.Format(YMDataManager.GetInstance().GetString(4963, "{0} 초 후 맵 이동 가능합니다.", YMLanguageType.Language), DelayisCheckTime), false);
		            return;
		        }
		    }
		}
		
		int CurrentLevel = YMUserDataManager.GetInstance().UserInfo.Level;
		if( CurrentLevel < _MapTableData.LevelMinLimit )
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString(4964, "레벨이 낮아서 입장할 수 없습니다.", YMLanguageType.Language), false );
			return;
		}
		
		// A KillMonsterID above 0 requires at least one recorded kill of that monster.
		if (_MapTableData.KillMonsterID > 0)
		{
			// 보스 몬스터를 잡아야 한다면
			YMUserCounterBase MonsterCounter = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_MONSTER);
			int TargetMonsterID = _MapTableData.KillMonsterID;			
			int MonsterCount = MonsterCounter.GetCount(TargetMonsterID);
			if (MonsterCount <= 0)
			{
				YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4965, "이전 스테이지 보스를 잡아야 이동할 수 있습니다.", YMLanguageType.Language), false);
				return;
			}
		}

        YMWaitingManager.GetInstance().VisibleWaitingObject(true);
        YMPacket.YMMMPacketExitRoom ExitRoom = new YMPacket.YMMMPacketExitRoom();
        YMPacket.YMMMPacketExitUserRoom ExitUserRoom = new YMPacket.YMMMPacketExitUserRoom();
        // Exiting the room comes first; the map change itself is scheduled in ExitUserRoom.
        MonoSingleton<YMMMServer>.Instance.Send(ExitRoom, ExitUserRoom, this.ExitUserRoom);
	}
	
	void ExitUserRoom(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
		if( TimeOut == true )
		{
            // On timeout with the connection lost, the server-waiting message is scheduled to show
            // and then be disabled.
            if (MonoSingleton<YMMMServer>.Instance.IsConnected() == false)
            {
                YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
                YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
            }
            else
            {
                // On timeout while still connected, the player gets a retry message and the
                // overlay is hidden; the cool-down is not recorded.
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(4966, "이동할 수 없습니다. 다시 시도 하세요. -1", YMLanguageType.Language), false);
                YMWaitingManager.GetInstance().VisibleWaitingObject(false);
            }
			return;
		}
		
		YMPacket.YMMMPacketExitUserRoom ExitUserRoom = PacketBase as YMPacket.YMMMPacketExitUserRoom;
		
		// The target map is stored before the scheduled map change reads it.
		YMRoomManager.GetInstance().NextMapIndex = _MapTableData.MapID;
		YMUserDataManager.GetInstance().IsRespawnEndPoint = false;
		YMMMTimeOut.AddScheduleChageMap();

        System.DateTime newDate = System.DateTime.Now;
        // Saving the time here starts the map-change cool-down only after a move that did not time
        // out.
        PlayerPrefs.SetString(SettingNames.MapChageDelayTime, newDate.ToString());
	}
}
