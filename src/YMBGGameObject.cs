/*
 * Turns taps on background buildings into UI actions and runs portal travel between maps.
 * YMBGGameObject.Picking filters on the player's depth and dispatches on the object type; the
 * bank, monster, ranking, resource-selling and spaceship handlers may first push a network map
 * save and then open their popup from the save callback. YMPortalStageObject shows a message when
 * the player enters its trigger. A click on that message goes through level and bomb checks, a map
 * save, an exit-room request and finally a scheduled map change. Both classes keep the chosen
 * destination in _NextMapID between sending the exit request and handling its reply.
 */
using UnityEngine;
using YMPacket;

public class YMBGGameObject : YMGameObject
{
	/// <summary>
	/// When true, Picking returns at once and the object ignores taps.
	/// </summary>
	public bool IsSkipPicking = false;
	
	/// <summary>
	/// Destination chosen by TutorialSkip and read back in ExitUserRoom once the server replies.
	/// </summary>
	private int _NextMapID = 0;
	
	/// <summary>
	/// Cleared by Start when the community object is hidden; nothing in this class reads it.
	/// </summary>
	public bool IsActiveBGGameObject = true;
	/// <summary>
	/// Only the community object type is affected, and it is deactivated whenever the language
	/// value cast to int is not 0.
	/// </summary>
	public void Start()
	{
		// 다국어 체크
		if (GetObjectType() == Shared.YMObjectType.YMOT_BG_COMMUNITY)
		{
			// 다국어 일때는 사라져라
			if ((int)YMManagerOfManager.GetInstance().Language != 0)
			{
				gameObject.SetActive(false);
				IsActiveBGGameObject = false;
			}
		}
	}
	
	/// <summary>
	/// Returns without action when picking is skipped, there is no local player, or the player is
	/// below the surface (depth above 0). Otherwise it calls one handler per object type; types not
	/// listed do nothing.
	/// </summary>
	public override void Picking(UnityEngine.Object Object)
	{	
		if (IsSkipPicking)
		{
			return;
		}

		YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
		
		if (null == Player)
		{
			return;
		}
		
		int Depth = Player.GetDepth();
		
		if (Depth > 0)
		{
			// 지하에서 는 클릭이 필요없죠
			return;
		}
		
		switch(GetObjectType())
		{
		case Shared.YMObjectType.YMOT_BG_BANK:			// 은행
			BankClick();
			break;
		case Shared.YMObjectType.YMOT_BG_RANKING:		// 랭킹
			RankClick();
			break;
		case Shared.YMObjectType.YMOT_BG_SPACESHIP:  	 // 우주선
			SpaceShip();
			break;
		case Shared.YMObjectType.YMOT_BG_CASHSHOP:		// 캐쉬샵
			Cashshop();
			break;
		case Shared.YMObjectType.YMOT_BG_STATUE:            // 몬스터
			MonsterClick();
			break;
		case Shared.YMObjectType.YMOT_BG_EXCAVATOR:        // 굴삭기
			ExcavatorClick();
			break;
		case Shared.YMObjectType.YMOT_BG_BUFF:             // 버프
			BuffClick();
			break;
		case Shared.YMObjectType.YMOT_BG_SELL_RESOURCE:     // 광물판매
			SellResourceClick();
			break;
		case Shared.YMObjectType.YMOT_BG_COMMUNITY:         // 다국어일때 사라짐
			CommunityClick();
			break;
		case Shared.YMObjectType.YMOT_BG_TUTORIAL_SKIP:         // 튜토리얼 스킵
			TutorialSkipClick();
			break;
		case Shared.YMObjectType.YMOT_BG_GUILD:
			GuildClick();
			break;
		case Shared.YMObjectType.YMOT_BG_ENCHANT:
			// 인첸트 오픈
			EnchantClick();
			break;
		}
	}
	
	// 은행
	private void BankClick()
	{
		// Unsaved items force a map save first, and BankSaveAckEvent opens the bank popup only
		// after the save reports success. The pause overlay is shown once the save branch is
		// taken.
		if (YMSaveItemManager.GetInstance().IsNeedSave())
		{
			// 저장을 해야됨
			if (null != YMSaveManager.GetInstance())
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_SYSTEM, "Save Start");

				//인벤토리, 아이템창고, 맵 세이브
				YMSaveManager.GetInstance().SaveNetworkMap(BankSaveAckEvent);
			}
			else
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "YMSaveManager.GetInstance() NULL ");
			}
			// 로딩 화면 
			YMPauseManager.GetInstance().VisiblePauseObject(true);
		}
		else
		{
			// Nothing to save, so the popup opens directly.
			YMUIBankPopupInfo UIBankPopupInfo = new YMUIBankPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UIBankPopupInfo);
		}
	}

	// Save Ack Event
	private void BankSaveAckEvent(bool IsSuccess)
	{
		// 저장되면 이벤트가 올라옴
		if (IsSuccess)
		{
			// A failed save leaves the popup closed.
			YMUIBankPopupInfo UIBankPopupInfo = new YMUIBankPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UIBankPopupInfo);

		}
	}

	// 굴삭기
	private void ExcavatorClick()
	{
		YMUIExcavatorPopupPopupInfo UIExcavatorPopupPopupInfo = new YMUIExcavatorPopupPopupInfo();
		YMUIPopupManager.GetInstance().Popup(UIExcavatorPopupPopupInfo);
	}
	
	// 버프
	private void BuffClick()
	{
		YMUIBuffPopupInfo UIBuffPopupInfo = new YMUIBuffPopupInfo();
		YMUIPopupManager.GetInstance().Popup(UIBuffPopupInfo);
	}
	
	// 몬스터
	private void MonsterClick()
	{
		// 몬스터 저장부터 해야하는지 체크해서 해줌
		if (YMSaveItemManager.GetInstance().IsNeedSave())
		{
			// 저장을 해야됨
			if (null != YMSaveManager.GetInstance())
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_SYSTEM, "Save Start");
				
				//인벤토리, 아이템창고, 맵 세이브
				YMSaveManager.GetInstance().SaveNetworkMap(MonsterSaveAckEvent);
			}
			else
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "YMSaveManager.GetInstance() NULL ");
			}
			// 로딩 화면 
			YMPauseManager.GetInstance().VisiblePauseObject(true);
		}
		else
		{
			// With no pending save, the monster list is fetched straight away; otherwise
			// MonsterSaveAckEvent does the same after a successful save.
			OpenUIMonsterPopup();
		}	
	}
	
	// Save Ack Event
	private void MonsterSaveAckEvent(bool IsSuccess)
	{
		// 저장되면 이벤트가 올라옴
		if (IsSuccess)
		{
			OpenUIMonsterPopup();	
		}
	}
	
	/// <summary>
	/// The local monster list is refreshed from the server before the popup opens, and the waiting
	/// overlay stays up until UserMonsterListAck runs.
	/// </summary>
	private void OpenUIMonsterPopup()
	{
		// 유저 몬스터 부터 맞춰줘야됨
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		
		YMMMPacketUserMonsterListReq Req = new YMMMPacketUserMonsterListReq();
		YMMMPacketUserMonsterListAck Ack = new YMMMPacketUserMonsterListAck();
		
		MonoSingleton<YMMMServer>.Instance.Send(Req, Ack, UserMonsterListAck);
	}
	
	/// <summary>
	/// Hides the waiting overlay first, so both error paths and the success path clear it. A
	/// timeout or a result other than SUCCESS shows a short error box; otherwise the list is loaded
	/// into user data before the monster popup opens.
	/// </summary>
	void UserMonsterListAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		
		if (TimeOut)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox("에러!!");
			return;
		}
		
		YMMMPacketUserMonsterListAck Ack = PacketBase as YMMMPacketUserMonsterListAck;
		
		if (Ack.m_Result != YMMMPacketUserMonsterListAck.YMMMPacketResultType.SUCCESS)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox("에러!!");
			return;
		}
		
		YMUserDataManager.GetInstance().InitializeMonsterList(Ack);
		
		// Open
		YMUIMonsterPopupInfo UIMonsterPopupInfo = new YMUIMonsterPopupInfo();
		YMUIPopupManager.GetInstance().Popup(UIMonsterPopupInfo);
	}

	// 우주선
	private void SpaceShip()
	{
		// Unlike the other handlers, the spaceship always saves the map, with no IsNeedSave check.
		// The pause overlay is shown only when the save is requested.
		if (null != YMSaveManager.GetInstance())
		{
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_START, "Save Start");
			YMSaveManager.GetInstance().SaveNetworkMap(SpaceShipSaveAckEvent);
			// 로딩 화면 
			YMPauseManager.GetInstance().VisiblePauseObject(true);
			
		}
		else
		{
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "YMSaveManager.GetInstance() NULL ");
		}
	}
	
	/// <summary>
	/// Opens the spaceship popup once the forced save succeeds; a failure opens nothing.
	/// </summary>
	private void SpaceShipSaveAckEvent(bool IsSuccess)
	{
		if (IsSuccess)
		{
			YMUISpaceshipPopupInfo UISpaceshipPopupInfo = new YMUISpaceshipPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UISpaceshipPopupInfo);
		}
	}
	
	// 캐쉬샵
	private void Cashshop()
	{
		YMUICashShopPopupInfo UICashShopPopupInfo = new YMUICashShopPopupInfo();
		YMUIPopupManager.GetInstance().Popup(UICashShopPopupInfo);
	}

	// 랭킹
	private void RankClick()
	{
		// The pause overlay is shown before the check, so it appears on both paths, including the
		// direct popup path.
		YMPauseManager.GetInstance().VisiblePauseObject(true);
		// Ranking also saves when the user counters have unsaved changes, not only items. Either
		// one triggers the save, and RankSaveAckEvent then opens the rank popup.
		if (YMSaveItemManager.GetInstance().IsNeedSave() ||
			YMUserCounterManager.GetInstance().IsNeedSave())
		{
			// 저장을 해야됨
			if (null != YMSaveManager.GetInstance())
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_SYSTEM, "Save Start");
				
				//인벤토리, 아이템창고, 맵 세이브
				YMSaveManager.GetInstance().SaveNetworkMap(RankSaveAckEvent);
			}
			else
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "YMSaveManager.GetInstance() NULL ");
			}
		}
		else
		{
			YMUIRankPopupInfo UIRankPopupInfo = new YMUIRankPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UIRankPopupInfo);
		}
	}
	
	// 랭킹 저장 후 랭킹페이지로 넘어가도록 이벤트
	private void RankSaveAckEvent(bool IsSuccess)
	{
		// 저장되면 이벤트가 올라옴
		if (IsSuccess)
		{
			YMUIRankPopupInfo UIRankPopupInfo = new YMUIRankPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UIRankPopupInfo);
		}
	}

	// 광물판매
	private void SellResourceClick()
	{
		// Same save-then-open flow as BankClick, ending in SellResourceSaveAckEvent.
		if (YMSaveItemManager.GetInstance().IsNeedSave())
		{
			// 저장을 해야됨
			if (null != YMSaveManager.GetInstance())
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_SYSTEM, "Save Start");
					
				//인벤토리, 아이템창고, 맵 세이브
				YMSaveManager.GetInstance().SaveNetworkMap(SellResourceSaveAckEvent);
			}
			else
			{
				YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLOG_ERROR, "YMSaveManager.GetInstance() NULL ");
			}

			// 로딩 화면 
			YMPauseManager.GetInstance().VisiblePauseObject(true);
		}
		else
		{
			YMUISellResourcePopupInfo UISellResourcePopupInfo = new YMUISellResourcePopupInfo();
			YMUIPopupManager.GetInstance().Popup(UISellResourcePopupInfo);
		}
	}
	
	// 광물판매 저장 후 창 뛰워주도록
	// Save Ack Event
	private void SellResourceSaveAckEvent(bool IsSuccess)
	{
		// 저장되면 이벤트가 올라옴
		if (IsSuccess)
		{
			YMUISellResourcePopupInfo UISellResourcePopupInfo = new YMUISellResourcePopupInfo();
			YMUIPopupManager.GetInstance().Popup(UISellResourcePopupInfo);
		}
	}

	// 다국어에서 사용안함
	private void CommunityClick()
	{
		YMGlobalFunc.GetInstance().OpenCommunity();
	}

	// 튜토리얼 스킵
	private void TutorialSkipClick()
	{
		// Title and body are looked up by string ID with fallback text and the current language.
		// TutorialSkip is passed as the callback, with null in the following slot.
		YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), // 알림
		                                                 YMDataManager.GetInstance().GetString(9005, "현재 튜토리얼을 스킵하시겠습니까?", YMLanguageType.Language), // 현재 튜토리얼을 스킵하시겠습니까?
		                                                 TutorialSkip,
		                                                 null,
		                                                 false);
	}

	private void GuildClick()
	{
		// Tapping the guild only shows a short notice; no guild UI opens here.
		YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9006, "준비중입니다.", YMLanguageType.Language)); // 준비중입니다.
	}
	
	private void EnchantClick()
	{
		YMUIEnchantGradePopupInfo UIEnchantGradePopupInfo = new YMUIEnchantGradePopupInfo();
		YMUIPopupManager.GetInstance().Popup(UIEnchantGradePopupInfo);
	}
	
	private void TutorialSkip(GameObject Object)
	{
		// 바로 이동 완료 보고가 안옴으로 바로 이동
		YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
		// The current map index must be a key in the map table, because it is read with the
		// indexer and no ContainsKey check.
		int CurrentMapID = YMMapManager.GetInstance().CurrentMapIndex;
			
		_NextMapID = MapTable.TableData[CurrentMapID].NextMapID;
			
		// Unlike the portal flow, no map save is made before leaving the room; the waiting overlay
		// covers the exit request.
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		YMMMPacketExitRoom Req = new YMMMPacketExitRoom();
		YMMMPacketExitUserRoom Ack = new YMMMPacketExitUserRoom();
		MonoSingleton<YMMMServer>.Instance.Send(Req, Ack, ExitUserRoom);
	}

	/// <summary>
	/// On timeout with a lost connection, the two server-waiting schedule entries are queued and
	/// the waiting overlay is left up. If the connection is still open, a retry message shows and
	/// the overlay is hidden. On a reply, the stored destination becomes the room manager's next
	/// map and the map change is scheduled.
	/// </summary>
	private void ExitUserRoom(bool TimeOut, YMPacketBase PacketBase)
	{

		if (TimeOut)
		{
			if (!MonoSingleton<YMMMServer>.Instance.IsConnected())
			{
				YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
				YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
			}
			else
			{
				YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9007, "이동할 수 없습니다. 다시 시도 하세요. -1", YMLanguageType.Language));
				YMWaitingManager.GetInstance().VisibleWaitingObject(false);
			}
			return;
		}
		
		YMMMPacketExitUserRoom Ack = PacketBase as YMMMPacketExitUserRoom;

		YMRoomManager.GetInstance().NextMapIndex = _NextMapID;
		
		YMMMTimeOut.AddScheduleChageMap();
	}
}

/*
 * 포탈 오브젝트
 */
public class YMPortalStageObject : MonoBehaviour
{
	/// <summary>
	/// Prefab path loaded once, the first time a message is needed.
	/// </summary>
	private static readonly string PortalMessagePath = "Prefabs/Scenes/Game/UI/PortalMessage";
	/// <summary>
	/// True for a portal leading to the map's NextMapID, false for one leading back to BeforeMapID.
	/// </summary>
	public bool IsNextMapPortal = false;

	/// <summary>
	/// Created lazily by OnTriggerEnter and reused; OnTriggerExit only hides it.
	/// </summary>
	YMUIPortalMessage _PortlaMessage = null;

	private int _NextMapID = 0;
	/// <summary>
	/// Counts every trigger entry over this component's lifetime and is not reset in this class, so
	/// the first-entry skip applies once.
	/// </summary>
	private int _PortalInCount = 0;
	
	/// <summary>
	/// Blocks repeated clicks while a save and exit request are in flight. It is cleared on save
	/// failure, on exit timeout and whenever the message is shown again.
	/// </summary>
	private bool _IsUsingPortal = false;
	
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("PotalStart In");

		// Example: a back portal (IsNextMapPortal false) ignores entry 1 and reacts from entry 2.
		// A forward portal ignores entry 1 only when IsRespawnEndPoint is set; otherwise entry 1
		// already counts.
		_PortalInCount++;
		// 다른 포탈은 1회 발생
		// 리스폰 엔드 포탈은 처음에 먹어지므로
		// 2회부터 발생
		if (!IsNextMapPortal)
		{
			if (_PortalInCount <= 1)
			{
				return;
			}
		}
		else
		{
			if (YMUserDataManager.GetInstance().IsRespawnEndPoint)
			{
				if (_PortalInCount <= 1)
				{
					return;
				}
			}
		}

		// Without the game scene there is nowhere to show word bubbles, so nothing happens.
		YMGameScene GameScene = YMSceneManager.GetInstance().GetScene(Shared.YMScenes.YMS_GAME) as YMGameScene;

		if (null == GameScene)
		{
			return;
		}

		// 현재 맵의 맥스 넘버로 체크
		
		int CurrnetMapID = YMMapManager.GetInstance().CurrentMapIndex;
		
		YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
		
		// An unknown current map ends the check silently.
		if (!MapTable.TableData.ContainsKey(CurrnetMapID))
		{
			return;
		}

		// 이전 맵이 있는가?
		YMMapTable.MapTableData TableMapData = MapTable.TableData[CurrnetMapID];
		int NextedMapID = 0;
		
		// The respawn flag is updated before the destination is validated, so it changes even when
		// the move is then refused. Going back sets it, which makes the forward portal on the
		// earlier map skip its first entry.
		if (IsNextMapPortal)
		{
			NextedMapID = TableMapData.NextMapID;
			YMUserDataManager.GetInstance().IsRespawnEndPoint = false;
		}
		else
		{
			NextedMapID = TableMapData.BeforeMapID;
			YMUserDataManager.GetInstance().IsRespawnEndPoint = true;
		}

		// A missing destination and a destination with UseMap false both show the same no-portal
		// bubble, with 5 as the last argument, and stop.
		if (!MapTable.TableData.ContainsKey(NextedMapID))
		{
			// 맵이 없으므로 이동 실패
			GameScene.UIPlayerWordBouble.AddWordBouble(YMObjectManager.GetInstance().GetLocalPlayer(),
			                                           YMWordBoubleIndex.YMWBI_NONE_PORTAL,
			                                           5);
			return;
		}

		if (!MapTable.TableData[NextedMapID].UseMap)
		{
			// 맵이 없으므로 이동 실패
			GameScene.UIPlayerWordBouble.AddWordBouble(YMObjectManager.GetInstance().GetLocalPlayer(),
			                                           YMWordBoubleIndex.YMWBI_NONE_PORTAL,
			                                           5);
			return;
		}


		
		// Kept for UsePortal, which runs later from the message click.
		_NextMapID = NextedMapID;
		
		// The message object is created hidden and shown only after the key check passes.
		if (null == _PortlaMessage)
		{
			GameObject PortalObejct = YMManagerOfManager.GetInstance().CreateObject(PortalMessagePath);
			_PortlaMessage = PortalObejct.GetComponent<YMUIPortalMessage>();
			_PortlaMessage.gameObject.SetActive(false);
		}
		
		// 보스방인 경우 아이템의 boss key 체크
		int NeedItemID = MapTable.TableData[_NextMapID].NeedItemID;
		// A positive NeedItemID means a key item is required. It counts as held if it is found in
		// the bag or reported by the save item manager's IsSameItem, and entry is refused with a
		// bubble only when both fail.
		if (NeedItemID > 0)
		{
			// Bag 안에있으면 OK
			YMBagItemObject BagItem = YMBagManager.GetInstance().GetSameItem(NeedItemID);
			
			// 보스방 열쇠 없으면 못들어감
			if (null == BagItem)
			{
				// 저장 체크하자
				if (!YMSaveItemManager.GetInstance().IsSameItem(NeedItemID))
				{
					YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
					// 말풍선 보스방 열쇠 없음
					GameScene.UIPlayerWordBouble.AddWordBouble(YMObjectManager.GetInstance().GetLocalPlayer(),
					                                           YMWordBoubleIndex.YMWBI_NEED_BOSS_ROOM_KEY,
					                                           5);
					return;
				}
			}
		}
		
		_PortlaMessage.gameObject.SetActive(true);
		
		_PortlaMessage.ClickMessage = UsePortal;
		
		// Clicking the message calls UsePortal; resetting _IsUsingPortal here makes the portal
		// usable again after an earlier attempt.
		_IsUsingPortal = false;
		
		//체크 먼저 진행,
		//보스방이면 메세지 다르게 진행합니다
		if (MapTable.TableData[_NextMapID].IsBoss)
		{
			//1901) 보스방은 [FF0000]아이템 구입이 불가능[-]합니다.\n 포탈을 사용하시겠습니까?\n클릭시 사용
			_PortlaMessage.MessageLabel.text = YMDataManager.GetInstance().GetString(1901, "보스방은 [FF0000]아이템 구입이 불가능[-]합니다.\n 포탈을 사용하시겠습니까?\n클릭시 사용", YMLanguageType.Language);
		}
		else if (!IsNextMapPortal)
		{
			// Text priority is a boss destination first, then a backward exit, then the level
			// limit, then the default. Leaving a boss map backward gets its own text, while
			// leaving a non-boss map backward keeps whatever text the label already had.
			if (TableMapData.IsBoss)
			{
				//1903) 보스방에서 나가시겠습니까?\n\n클릭시 사용
				_PortlaMessage.MessageLabel.text = YMDataManager.GetInstance().GetString(1903, "보스방에서 나가시겠습니까?\n\n클릭시 사용", YMLanguageType.Language);
			}
		}
		else if (YMUserDataManager.GetInstance().UserInfo.Level < MapTable.TableData[_NextMapID].LevelMinLimit)
		{
			//1902) 유저 레벨이 {0}보다 낮아서 이전 스테이지로 이동합니다\n (유저 레벨이 {0}이상인 경우 우주선에서 이동 가능)\n 클릭시 사용	
			_PortlaMessage.MessageLabel.text = string.Format(YMDataManager.GetInstance().GetString(1902, "유저 레벨이 {0}보다 낮아서 이전 스테이지로 이동합니다\n (유저 레벨이 {0}이상인 경우 우주선에서 이동 가능)\n 클릭시 사용", YMLanguageType.Language), 
			                                                 MapTable.TableData[_NextMapID].LevelMinLimit);
		}
		else
		{		
			//1900) 포탈을 사용하시겠습니까?\n클릭시 사용
			_PortlaMessage.MessageLabel.text = YMDataManager.GetInstance().GetString(1900, "포탈을 사용하시겠습니까?\n클릭시 사용", YMLanguageType.Language);
		}
	}
	
	/// <summary>
	/// Leaving the trigger only hides the message; the stored destination and click handler stay
	/// set.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		Debug.Log("PotalStart Out");

		if (null != _PortlaMessage)
		{
			_PortlaMessage.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Refuses a missing destination or a move already in flight. It then warns about low level
	/// through a yes/no box that resumes in LevelWarningOK, checks bombs, and finally marks the
	/// portal busy and saves the map with SaveAckEvent as callback.
	/// </summary>
	void UsePortal()
	{
		if (_NextMapID <= 0)
		{
			return;
		}

		if (_IsUsingPortal)
		{
			return;
		}

		YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
		YMMapTable.MapTableData MapTableData = MapTable.TableData[_NextMapID];
		
		// WarningUserLevel is cast to short for the compare. Example: level 8 with
		// WarningUserLevel 10 shows the warning and stops here until the player confirms.
		if (YMUserDataManager.GetInstance().UserInfo.Level < (short)MapTableData.WarningUserLevel)
		{
			// 경고창 띄움
			//유저 레벨이 {0}보다 낮으면 난이도가 높습니다.\n 그래도 입장하시겠습니까?
			string Message = string.Format(YMDataManager.GetInstance().GetString(9008, "유저 레벨이 {0}보다 낮으면 난이도가 높습니다.\n 그래도 입장하시겠습니까?", YMLanguageType.Language), 
			                               MapTable.TableData[_NextMapID].WarningUserLevel);
			
			YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(164, "경고", YMLanguageType.Language), // 경고
			                                                 Message,
			                                                 LevelWarningOK,
			                                                 null,
			                                                 false);
			
			return;
		}

		// A false result means CheckBombDamage has already shown its own yes/no box, whose confirm
		// callback is EnterMap.
		if (!CheckBombDamage())
		{
			return;
			// Warning Popup
			// 폭탄의 개수가 부족하므로 보스를 잡지 못할수 있다
			// 입장하시겠습니까?
		}
		
		// If the save manager is missing, the click does nothing and the portal stays usable.
		if (null != YMSaveManager.GetInstance())
		{
			_IsUsingPortal = true;
			YMSaveManager.GetInstance().SaveNetworkMap(SaveAckEvent);
		}
		
		
	}
	
	/// <summary>
	/// Returns true for non-boss maps, and also for a boss whose monster index is not in the
	/// monster table.
	/// </summary>
	private bool CheckBombDamage()
	{
		YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
		YMMapTable.MapTableData MapTableData = MapTable.TableData[_NextMapID];
		
		// 보스가 아니면 패스
		if (!MapTableData.IsBoss)
		{
			return true;
		}
		
		int ExplosionDamge = 0;
		
		YMMonsterTable MonsterTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MONSTER) as YMMonsterTable;
		
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_EFFECT) as YMEffectTable;
		
		if (MonsterTable.TableData.ContainsKey(MapTableData.BossMonsterIndex))
		{
			YMMonsterTable.MonsterTableData MonsterTableData = MonsterTable.TableData[MapTableData.BossMonsterIndex];
			
			// Needed damage is the boss HP, multiplied by MapLevelRatio and truncated for rare
			// maps. Example: HP 1000 with ratio 1.5 gives 1500.
			if (MapTableData.MapType == Shared.YMMapType.YMMT_RARE)
			{
				ExplosionDamge = (int)(MonsterTableData.HP * MapTableData.MapLevelRatio);
			}
			else
			{
				ExplosionDamge = MonsterTableData.HP;
			}
			
			int CurrentExplosionDamage = 0;
			
			System.Collections.Generic.Dictionary<long, YMBagItemObject> BagItems = YMBagManager.GetInstance().GetBagItems();
			
			// Sums the effect's Value1 times the item count for each bomb item, skipping other
			// equip types, empty stacks and unknown effect IDs. Example: 3 bombs at 200 plus 2 at
			// 300 give 1200.
			foreach(System.Collections.Generic.KeyValuePair<long, YMBagItemObject> BagItem in BagItems)
			{
				// 해당 타입이어야됨

				YMBagItemObject ItemObject = BagItem.Value;
	
				if (ItemObject.ItemTableData.EquipType != YMEquipType.YMUET_USE_ITEM_BOMB)
				{
					continue;
				}

				if (ItemObject.ItemCount <= 0)
				{
					continue;
				}
				
				// 아이템 찾아내기
				if (EffectTable.TableData.ContainsKey(ItemObject.ItemTableData.EffectID))
				{
					CurrentExplosionDamage += EffectTable.TableData[ItemObject.ItemTableData.EffectID].Value1 * ItemObject.ItemCount;
				}
				
			}
			
			// With 1200 against 1500 the warning opens and false is returned so the caller stops.
			// WarningUserLevel is passed to Format but appears only if the text has a placeholder.
			if (CurrentExplosionDamage < ExplosionDamge)
			{
				// 공격력이 보스 hp 보다 낮으므로 경고창 출력
				string Message = string.Format(YMDataManager.GetInstance().GetString(9009, "현재 보유중인 폭탄으로 보스를 잡을 수 없습니다.\n 그래도 입장하시겠습니까?", YMLanguageType.Language), 
				                               MapTable.TableData[_NextMapID].WarningUserLevel);
				
				YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(164, "경고", YMLanguageType.Language), // 경고
				                                                 Message,
				                                                 EnterMap,
				                                                 null,
				                                                 false);
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Confirming the level warning still runs the bomb check, so a boss map can show two warnings
	/// in a row.
	/// </summary>
	private void LevelWarningOK(GameObject Object)
	{
		// 폭탄 공격력 체크
		if (!CheckBombDamage())
		{
			return;
		}
		
		EnterMap(null);
	}
	
	/// <summary>
	/// Confirm target of both warnings; the Object argument is ignored, and the method repeats the
	/// save step at the end of UsePortal.
	/// </summary>
	private void EnterMap(GameObject Object)
	{
		if (null == YMSaveManager.GetInstance())
		{
			return;
		}

		_IsUsingPortal = true;
		YMSaveManager.GetInstance().SaveNetworkMap(SaveAckEvent);
	}
	
	// Save Ack Event
	private void SaveAckEvent(bool IsSuccess)
	{
		// 저장되면 이벤트가 올라옴
		if (IsSuccess)
		{
			// 이동 작업
			YMWaitingManager.GetInstance().VisibleWaitingObject(true);
			// The room exit is sent only after a successful save, and its reply lands in
			// ExitUserRoom.
			YMMMPacketExitRoom Req = new YMMMPacketExitRoom();
			YMMMPacketExitUserRoom Ack = new YMMMPacketExitUserRoom();
			MonoSingleton<YMMMServer>.Instance.Send(Req, Ack, ExitUserRoom);


		}
		else
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9010, "이동할 수 없습니다. 다시 시도 하세요.", YMLanguageType.Language));
			// On failure the portal becomes clickable again.
			_IsUsingPortal = false;
		}
	}
	
	/// <summary>
	/// A timeout resets the busy flag first; the rest matches the timeout handling in
	/// YMBGGameObject.ExitUserRoom.
	/// </summary>
	private void ExitUserRoom(bool TimeOut, YMPacketBase PacketBase)
	{
		if (TimeOut)
        {
			_IsUsingPortal = false;
            if (!MonoSingleton<YMMMServer>.Instance.IsConnected())
            {
                YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
                YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
            } else
			{
				YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9007, "이동할 수 없습니다. 다시 시도 하세요. -1", YMLanguageType.Language));
				YMWaitingManager.GetInstance().VisibleWaitingObject(false);
			}
			return;
		}
		
		YMMMPacketExitUserRoom Ack = PacketBase as YMMMPacketExitUserRoom;
		
		// 맵 이동할 것에 대한 레벨 제한이 있는 경우
		// 강제 튕김
		YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
		
		// The level limit is checked again when the reply arrives. Example: level 12 against
		// LevelMinLimit 15 sends the player to the current map's BeforeMapID instead of
		// _NextMapID, matching the low-level text chosen in OnTriggerEnter.
		if (YMUserDataManager.GetInstance().UserInfo.Level < MapTable.TableData[_NextMapID].LevelMinLimit)
		{
			int CurrentMapID = YMMapManager.GetInstance().CurrentMapIndex;
			YMRoomManager.GetInstance().NextMapIndex = MapTable.TableData[CurrentMapID].BeforeMapID;
		}
		else
		{
			YMRoomManager.GetInstance().NextMapIndex = _NextMapID;
		}
		
		// The map change itself is left to the scheduled task.
		YMMMTimeOut.AddScheduleChageMap();
	}
	
}
