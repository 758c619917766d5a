/*
 * Handles the device back button, checked once per frame. In an infinity-type map, back closes a
 * message box on top or asks whether to leave. Confirming sends the exit-room packets, and the
 * reply schedules a move to the next map. In other maps, back closes the top popup unless it is
 * game-over. Otherwise it saves the network map while the game scene is unpaused, then shows the
 * ending ad. _NextMapID carries the destination from ProcessExit to the ExitUserRoom callback.
 */
using UnityEngine;
using System.Text;

public class YMUIProcessBack : MonoBehaviour 
{
	int _NextMapID;
	bool _IsShowExitTutorial;

	void Update () 
	{
		ProcessBackButton();
	}

	void ProcessBackButton()
	{
		if( !YMInputManager.GetInstance().GetBackButtonDown() )
		{
			return;
		}

		if( IsInfinity() == true )
		{
			// A second back press while the quit question is open closes it instead of opening
			// another one.
			YMUIPopup BeforePopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if( BeforePopup != null )
			{
				if( BeforePopup.GetUIPopupInfo().PopupType == Shared.YMPopupType.YMPT_MESSAGEBOX )
				{
					BeforePopup.ClosePopup();
					return;
				}
			}



			YMUIPopupManager.GetInstance().MessageBoxYesOrNo( 
				YMDataManager.GetInstance().GetString( (int)Shared.YMLanguageEnum.YMID_NOTICE, "알림", YMLanguageType.Language ), 
				YMDataManager.GetInstance().GetString( (int)Shared.YMLanguageEnum.YMID_IS_QUIT_ROOM, "여기서 나가시겠습니까?", YMLanguageType.Language ), 
				ProcessExit, null,
				true );

			return;
		}


		bool ShowMessageBox = YMUIPopupManager.GetInstance().GetIsShowPopup();
		if( ShowMessageBox == true )
		{
			YMUIPopup BeforePopup = YMUIPopupManager.GetInstance().GetTopPopup();
			// A game-over popup is not closed by back; the code falls through to the save and the
			// ad.
			if (BeforePopup && BeforePopup.GetUIPopupInfo().PopupType != Shared.YMPopupType.YMPT_GAME_OVER)
			{
				BeforePopup.ClosePopup();
				return;
			}
		}


		// The map is saved only in the game scene when not paused; the ending ad is shown either
		// way.
		if (YMSceneManager.GetInstance().GetCurrentSceneID() == Shared.YMScenes.YMS_GAME && !YMPauseManager.GetInstance().GetIsPause())
		{
			if (YMSaveManager.GetInstance() != null)
			{
				YMSaveManager.GetInstance().SaveNetworkMap();
			}
		}

		YMAdPopcon.GetInstance().DesplayEndingAd();
	}

	// 튜토리얼 글타기 체크
	bool GetIsTutorial()
	{
		YMMapTable mapTable		= YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_MAP ) as YMMapTable;
		int CurrentMapIndex		= YMMapManager.GetInstance().CurrentMapIndex;

		if( mapTable.TableData.ContainsKey( CurrentMapIndex ) == false )
		{
			return false;
		}


		return mapTable.TableData[ CurrentMapIndex ].IsTutorial;
	}


	bool IsInfinity()
	{
		YMMapTable mapTable		= YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_MAP ) as YMMapTable;
		int CurrentMapIndex		= YMMapManager.GetInstance().CurrentMapIndex;

		// A map that is not in the table counts as not infinity, so back uses the normal popup
		// path.
		if( mapTable.TableData.ContainsKey( CurrentMapIndex ) == false )
		{
			return false;
		}



		if( mapTable.TableData[CurrentMapIndex].MapType == Shared.YMMapType.YMMT_INFINITY )
		{
			return true;
		}

		return false;
	}

	// Exit버튼 클릭
	void ExitButtonDown( GameObject obj )
	{
		YMSceneManager.GetInstance().ChangeScene( Shared.YMScenes.YMS_EXIT );
	}


	// 나가기 버튼 클릭
	void ProcessExit( GameObject Object )
	{
		// 다음 맵 ID 해주기~
		YMMapTable mapTable		= YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_MAP ) as YMMapTable;
		int CurrentMapIndex		= YMMapManager.GetInstance().CurrentMapIndex;

		// This is reached only through the question opened after IsInfinity found the current map
		// in the table.
		_NextMapID = mapTable.TableData[ CurrentMapIndex ].NextMapID;
		// A missing or non-positive next map falls back to 100.
		if( _NextMapID <= 0 )
		{
			_NextMapID = 100;
		}

		// The waiting indicator stays on until ExitUserRoom hides it after a timeout while still
		// connected, or the map change goes ahead.
		YMWaitingManager.GetInstance().VisibleWaitingObject( true );

		YMPacket.YMMMPacketExitRoom		PacketExitRoom		= new YMPacket.YMMMPacketExitRoom();
		YMPacket.YMMMPacketExitUserRoom PacketExitUserRoom	= new YMPacket.YMMMPacketExitUserRoom();
		MonoSingleton<YMMMServer>.Instance.Send( PacketExitRoom, PacketExitUserRoom, ExitUserRoom );
	}

	void ExitUserRoom( bool TimeOut, YMPacket.YMPacketBase PacketBase )
	{
		if( TimeOut == true )
		{
			// When disconnected, the server waiting message is scheduled to show and then hide;
			// when connected, a retry message is shown instead.
			if( MonoSingleton<YMMMServer>.Instance.IsConnected() == false )
			{
				YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible );
				YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable );
			}
			else
			{
				YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString( 9007, "이동할 수 없습니다. 다시 시도 하세요. -1", YMLanguageType.Language ), false );
				YMWaitingManager.GetInstance().VisibleWaitingObject( false );
			}
		}
		else
		{
			YMPacket.YMMMPacketExitUserRoom RecvPacket = PacketBase as YMPacket.YMMMPacketExitUserRoom;

			// The stored destination goes to the room manager before the map change is scheduled.
			YMRoomManager.GetInstance().NextMapIndex = _NextMapID;
			YMMMTimeOut.AddScheduleChageMap();
		}
	}
}
