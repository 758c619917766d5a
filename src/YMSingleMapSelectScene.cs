/*
 * Scene state for choosing a single-play map. Entering loads the level of the same name. UI calls
 * send map-select and start-game requests to the YMMMServer singleton. ReceivePacket routes the
 * replies: a confirmed map choice updates YMRoomManager, and a successful start clears ready
 * flags, stores the map and switches to the loading scene, while a failed start shows an error
 * box. A successful game-server login also moves to loading. YMSingleRoomScene forwards the same
 * three packet types to this instance's handlers, which rely only on singletons and so work
 * whichever scene is current.
 */
using UnityEngine;

using Shared;
using YMPacket;

public class YMSingleMapSelectScene : YMBaseScene
{
	public	YMSingleMapSelectScene()
	{		
	}
	
	public	override	bool		OnEnter	( YMScenes BeforeScene )
	{
		Application.LoadLevel("YMSingleMapSelectScene");
		
		return true;
	}
	
	// UI 에서 호출 할 함수
	public	void		GameStart()
	{
		// Sends an empty start request; the reply arrives as YMMMPT_SC_GAME_START_RESULT.
		YMMMPacketStartGame	packet = new YMMMPacketStartGame();
		
		MonoSingleton<YMMMServer>.Instance.Send( packet );
	}
	
	public	void		SelectMap( int MapIndex )
	{
		// No request is sent when the value equals the room manager's map index.
		if(YMRoomManager.GetInstance().GetMapIndex() == MapIndex )
		{
			return;
		}
		YMMMPacketSelectMap packet = new YMMMPacketSelectMap();
		
		packet.m_MapIndex = MapIndex;
		
		MonoSingleton<YMMMServer>.Instance.Send( packet );
	}
	
	public	void		BackClick()
	{
		YMSceneManager.GetInstance().ChangeScene( YMScenes.YMS_SINGLE_ROOM );
	}
	
	private	void		GSServerConnectSucceed()
	{
		// Sets the room manager's all-playing state to true.
		YMRoomManager.GetInstance().SetAllPlaying( true );
	}
	
	private	void		GSServerConnectFailed()
	{
		// Shows an error box with string id 23; its fallback text carries the code (-3).
		YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ), YMDataManager.GetInstance().GetString(23, "게임서버에 접속할 수 없습니다. (-3)", YMLanguageType.Language ),null, false );
	}
	
	
	/// <summary>
	/// Only map-select, game-start and game-server login results are handled. Other types return 1
	/// and, unlike in YMSingleRoomScene, are not passed to a base class.
	/// </summary>
	public override int ReceivePacket( int PacketType, byte[] RecvBuffer )
	{
		switch( PacketType )
		{
		case (int)YMMMPacketType.YMMMPT_SC_SELECT_MAP_RESULT:		return	MM_SCSelectMapResult( RecvBuffer );
		case (int)YMMMPacketType.YMMMPT_SC_GAME_START_RESULT:		return	MM_SCGameStartResult( RecvBuffer );
		case (int)YMGSPacketType.YMGSPT_SC_LOGIN_RESULT:			return	GS_SCLoginResult( RecvBuffer );
		}
		
		
		return	1;
	}	
	
	/// <summary>
	/// YMSingleRoomScene also calls this directly. On success the map index is taken from the reply
	/// rather than from the request, so YMRoomManager holds the server's value. A failure only
	/// logs.
	/// </summary>
	public int MM_SCSelectMapResult( byte[] RecvBuffer )
	{
		YMMMPacketSelectMapResult packet = new YMMMPacketSelectMapResult();
		
		packet.ReadPacket( RecvBuffer );
		
		if(packet.m_Result == YMMMPacketSelectMapResult.YMMMPacketResultType.SUCCESS)
		{
			YMRoomManager.GetInstance().SetMapIndex( packet.m_MapIndex );
		}
		else
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLT_ERROR,"맵 선택 실패!!" );
		}
		
		return 0;
	}
	
	public int MM_SCGameStartResult( byte[] RecvBuffer )
	{
		YMMMPacketStartGameResult packet = new YMMMPacketStartGameResult();
		
		packet.ReadPacket( RecvBuffer );
		
		// The result goes to YMUserDataManager before it is checked, so user data receives
		// failures too. The waiting indicator is hidden in both cases.
		YMUserDataManager.GetInstance().StartGameResult( packet );
		
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		
		if(packet.m_Result == YMMMPacketStartGameResult.YMMMPacketResultType.SUCCESS)
		{
			// On success the steps run in order: clear ready flags, store the server's map index,
			// then change to YMS_LOADING.
			YMRoomManager.GetInstance().ResetReady();
			YMRoomManager.GetInstance().SetMapIndex( packet.m_MapIndex );
			YMSceneManager.GetInstance().ChangeScene( YMScenes.YMS_LOADING );
		}
		else
		{
			string Message = string.Empty;
			
			// Each failure picks a message and logs it. ERROR_HOST, ERROR_HEART,
			// ERROR_USER_COUNT_MIN and ERROR_LEVEL_LIMIT also clear ready flags; the other codes
			// leave them unchanged.
			switch( packet.m_Result )
			{
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM:
					Message = YMDataManager.GetInstance().GetString(20, "유효한 장소가 아닙니다.", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "위치가 방이 아님");
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_ROOM_MASTER:
					Message = YMDataManager.GetInstance().GetString(25, "방장이 아닙니다.", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "방장이 아님.");
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_ROOM_NULL:
					Message = YMDataManager.GetInstance().GetString(30, "게임룸이 존재하지 않습니다 (Error-6)", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "게임룸이 존재하지 않음.");
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_ROOM_IS_PLAYING:
					Message = YMDataManager.GetInstance().GetString(27, "현재 게임중 입니다.", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "게임중..");
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_ALL_NOT_READY:
					Message = YMDataManager.GetInstance().GetString(29, "모든 유저가 준비상태가 아닙니다.", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "전체 유저가 준비를 하지 않음.");
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_HOST:
					Message = YMDataManager.GetInstance().GetString(24, "게임서버에 접속할 수 없습니다. (-4)", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "호스트 접속 불가 상태!!");
					YMRoomManager.GetInstance().ResetReady();
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_HEART:
					
					// The text for a heart shortage depends on room type: multi rooms use id 91,
					// which says some user is short, and other rooms use id 31.
					if(YMRoomManager.GetInstance().GetRoomType() == YMRoomType.YMRT_MULTI)
                    {
                        Message = YMDataManager.GetInstance().GetString(91, "하트가 부족한 유저가 있어서 시작할 수 없습니다.", YMLanguageType.Language );
                    }
                    else
                    {
                        Message = YMDataManager.GetInstance().GetString(31, "하트가 부족합니다.", YMLanguageType.Language );
                    }
    
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "하트가 부족합니다.");
					YMRoomManager.GetInstance().ResetReady();
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_USER_COUNT_MIN:
					Message = YMDataManager.GetInstance().GetString(33, "대전게임은 혼자 시작할 수 없습니다.", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "대전게임은 혼자 시작할 수 없습니다.");
					YMRoomManager.GetInstance().ResetReady();
					break;
				case YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_LEVEL_LIMIT:
					// Level-limit text also depends on room type: id 93 in multi rooms, 92
					// otherwise. This case writes no log line.
					if(YMRoomManager.GetInstance().GetRoomType() == YMRoomType.YMRT_MULTI)
                    {
                        Message = YMDataManager.GetInstance().GetString(93, "방장이 레벨이 낮아서 게임을 시작할 수 없습니다.", YMLanguageType.Language );
                    }
                    else
                    {
                        Message = YMDataManager.GetInstance().GetString(92, "레벨이 낮아서 게임을 시작할 수 없습니다.", YMLanguageType.Language );
                    }

					YMRoomManager.GetInstance().ResetReady();
					break;
				default:
					// Unlisted codes get id 26 and a log entry.
					Message = YMDataManager.GetInstance().GetString(26, "절대 보이면 안되는 에러 (Error-5)", YMLanguageType.Language );
					YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "절대 보이면 안되는 에러 (Error-5)");
					break;
			}
			
			// Every failure ends in the same error box, titled with string id 6.
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ), Message ,null, false );
		}
		
		return 0;
	}
	
	public int GS_SCLoginResult( byte[] RecvBuffer )
	{	
		YMGSPacketLoginResult	packet = new YMGSPacketLoginResult();
		
		packet.ReadPacket( RecvBuffer );

		if(packet.m_Result == YMGSPacketLoginResult.YMGSPacketResultType.SUCCESS)
		{
			// A successful game-server login goes straight to YMS_LOADING. A failure logs the
			// result code and stays in this scene.
			YMSceneManager.GetInstance().ChangeScene( YMScenes.YMS_LOADING );
		}
		else
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLT_ERROR, "게임서버 로그인 실패! " + packet.m_Result.ToString() );
		}
		
		return 0;
	}
}
