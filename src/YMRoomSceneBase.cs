/*
 * Base scene state for room scenes. Entering clears the current map through YMMapManager.
 * ReceivePacket routes room-related server replies by packet type to handlers that parse the
 * buffer, hide the waiting indicator and act on the result code. A successful join or create
 * passes the packet to YMRoomManager, and a create also switches to the single room scene.
 * Failures show message boxes whose text comes from YMDataManager by string id, with Korean
 * fallback text. YMSingleRoomScene derives from this class, sets _IsSingleRoom, and falls back to
 * this dispatcher for packet types it does not handle.
 */
using System;
using UnityEngine;

using YMPacket;

using Shared;

public class YMRoomSceneBase : YMBaseScene 
{
	/// <summary>
	/// False by default; YMSingleRoomScene sets it to true on entry.
	/// </summary>
	protected	bool		_IsSingleRoom = false;
	
	/// <summary>
	/// Held only for callers through GetLoadLavelName and SetLoadLavelName; nothing else in this
	/// class reads it.
	/// </summary>
	private		string		_LoadLavelName;
	
	public	YMRoomSceneBase()
	{
	}

	public	override	bool	OnEnter	( YMScenes BeforeScene )
	{
		// Every room scene's entry removes the current map first. YMSingleRoomScene calls this
		// before sending its own requests.
		YMMapManager.GetInstance().RemoveMap();
		
		return true;
	}
	
	public	override	void	OnExit	()
	{
	}

	public	override	void 	Tick	( float	fDeltaTime )
	{
	}
	
	/// <summary>
	/// Ignores its GameObject argument and switches the scene manager to YMS_EXIT.
	/// </summary>
	private	void	MMServerDisconnectOK( GameObject Object )
	{
		YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
	}
	
	/// <summary>
	/// Maps each sell-item result code to a string by table id, passing the Korean text as the
	/// fallback. Both invalid-id codes share id 10, and any unlisted code returns the literal
	/// "None".
	/// </summary>
	private string GetSellItemErrorMessage( YMMMPacketSellItemsAck.YMMMPacketResultType ResultType )
	{
		switch( ResultType )
		{
			case YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_LOCATION:
				return YMDataManager.GetInstance().GetString(74, "아이템을 판매할 수 있는 장소가 아닙니다.", YMLanguageType.Language );
			case YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
				return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language );
			case YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_UNIQUE_ID:
				return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language );
			case YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_ITEM_COUNT:
				return YMDataManager.GetInstance().GetString(75, "유효한 아이템 개수가 아닙니다.", YMLanguageType.Language );
			case YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_NOT_SELL_STORE:
				return YMDataManager.GetInstance().GetString(76, "상점에 팔 수 없는 아이템입니다.", YMLanguageType.Language );
			case YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_DB:
				return YMDataManager.GetInstance().GetString(77, "서버 판매 DB 오류", YMLanguageType.Language );
		}
		
		return "None";
	}
	
	/// <summary>
	/// Same pattern for unequip results. Ids 20, 17, 18 and 10 are shared with the equip mapping
	/// below, and unlisted codes give "None".
	/// </summary>
	private string GetUnequipItemErrorMessage( YMMMPacketUnEquipItemResult.YMMMPacketResultType ResultType )
	{
		switch( ResultType )
		{
			case YMMMPacketUnEquipItemResult.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM:
				return YMDataManager.GetInstance().GetString(20, "유효한 장소가 아닙니다.", YMLanguageType.Language );
			case YMMMPacketUnEquipItemResult.YMMMPacketResultType.ERROR_SELECT_CHARACTER:
				return YMDataManager.GetInstance().GetString(17, "선택된 캐릭터가 없습니다.", YMLanguageType.Language );
			case YMMMPacketUnEquipItemResult.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM:
				return YMDataManager.GetInstance().GetString(18, "보유한 아이템이 없습니다.", YMLanguageType.Language );
			case YMMMPacketUnEquipItemResult.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
				return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language );
			case YMMMPacketUnEquipItemResult.YMMMPacketResultType.ERROR_NONE_EQUIP:
				return YMDataManager.GetInstance().GetString(19, "장착된 아이템이 없습니다.", YMLanguageType.Language );
			case YMMMPacketUnEquipItemResult.YMMMPacketResultType.ERROR_FULL_BAG:
				return YMDataManager.GetInstance().GetString(14, "가방에 공간이 없습니다.", YMLanguageType.Language );
		}
		
		return "None";
	}
	
	/// <summary>
	/// Equip result mapping. ERROR_INVALED_ITEM reuses id 19, the same text the unequip mapping
	/// uses for ERROR_NONE_EQUIP, and unlisted codes give "None".
	/// </summary>
	private string GetEquipItemErrorMessage( YMMMPacketEquipItemResult.YMMMPacketResultType ResultType )
	{
		switch( ResultType )
		{
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_LEVEL_LIMIT:
				return YMDataManager.GetInstance().GetString(21, "사용가능한 레벨이 아닙니다.", YMLanguageType.Language );
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM:
				return YMDataManager.GetInstance().GetString(20, "유효한 장소가 아닙니다.", YMLanguageType.Language );
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_USING_ITEM:
				return YMDataManager.GetInstance().GetString(22, "사용할 수 있는 아이템이 아닙니다.", YMLanguageType.Language );
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_SELECT_CHARACTER:
				return YMDataManager.GetInstance().GetString(17, "선택된 캐릭터가 없습니다.", YMLanguageType.Language );
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM:
				return YMDataManager.GetInstance().GetString(18, "보유한 아이템이 없습니다.", YMLanguageType.Language );
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
				return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language );
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_INVALED_ITEM:
				return YMDataManager.GetInstance().GetString(19, "장착된 아이템이 없습니다.", YMLanguageType.Language );
			case YMMMPacketEquipItemResult.YMMMPacketResultType.ERROR_NOT_EMPTY_SLOT:
				return YMDataManager.GetInstance().GetString(78, "비어 있는 슬롯이 없습니다.", YMLanguageType.Language );
		}
		
		return "None";
	}
	
	public	string	GetLoadLavelName()
	{
		return _LoadLavelName;
	}
	
	public	void	SetLoadLavelName( string Value )
	{
		_LoadLavelName = Value;
	}
	
	/// <summary>
	/// Each handler returns -1 when the buffer cannot be parsed and 0 once the reply is handled.
	/// Packet types not listed here return 1, meaning this scene did not handle them.
	/// </summary>
	public override int ReceivePacket( int PacketType, byte[] RecvBuffer )
	{
		switch( PacketType )
		{
			case (int)YMMMPacketType.YMMMPT_SC_EXIT_ROOM_RESULT:		return	MM_SCExitRoomResult( RecvBuffer );
			case (int)YMMMPacketType.YMMMPT_SC_INSERT_ROOM_RESULT:		return	MM_SCInsertRoomResult( RecvBuffer );
			case (int)YMMMPacketType.YMMMPT_SC_GET_PRESENT_ACK:		return	MM_SCGetPresentAck( RecvBuffer );
			case (int)YMMMPacketType.YMMMPT_SC_CHANGE_CHARACTER_ACK:	return	MM_SCChangeCharacterAck( RecvBuffer );
			case (int)YMMMPacketType.YMMMPT_SC_CREATE_ROOM_RESULT:		return	MM_SCCreateRoomResult( RecvBuffer );
			case (int)YMMMPacketType.YMMMPT_SC_KAKAO_MESSAGE_ACK:		return	MM_SCKakaoMessageAck( RecvBuffer );
		}
		
		return	1;
	}
	
	/// <summary>
	/// Exit-room results are accepted without reading the buffer; this always returns 0.
	/// </summary>
	private int MM_SCExitRoomResult( byte[] RecvBuffer )
	{
		return 0;	
	}
	
	private int MM_SCInsertRoomResult( byte[] RecvBuffer )
	{
		YMMMPacketInsertRoomResult	packet = new YMMMPacketInsertRoomResult();
		
		// A parse failure returns -1 before the waiting indicator is touched, so the indicator
		// stays as it was.
		if(!packet.ReadPacket( RecvBuffer ))
		{
			return -1;
		}
		
		// Hidden for every parsed result, success or error.
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
		
		string	Message;
		
		if(packet.m_Result == YMMMPacketInsertRoomResult.YMMMPacketResultType.SUCCESS)
		{
			// On success the packet goes to YMRoomManager to set up the room, and no popup is
			// shown.
			YMRoomManager.GetInstance().InitializeRoom( packet );
			
			
		}
		else
		{
			// Message stays empty for any result code not listed below.
			Message = string.Empty;
			switch( packet.m_Result )
			{
				case YMMMPacketInsertRoomResult.YMMMPacketResultType.ERROR_INVALID_ROOM:
					Message = YMDataManager.GetInstance().GetString(530, "방이 없습니다.", YMLanguageType.Language );
						break;
				case YMMMPacketInsertRoomResult.YMMMPacketResultType.ERROR_ROOM_INFO:
					Message = YMDataManager.GetInstance().GetString(531, "방정보가 유효하지 않습니다.", YMLanguageType.Language );
						break;
				case YMMMPacketInsertRoomResult.YMMMPacketResultType.ERROR_USER_LIMIT:
					Message = YMDataManager.GetInstance().GetString(532, "방에 비어있는 슬롯이 없습니다.", YMLanguageType.Language );
						break;
				case YMMMPacketInsertRoomResult.YMMMPacketResultType.ERROR_ROOM_PASSWORD:
					Message = YMDataManager.GetInstance().GetString(533, "비밀번호가 일치하지 않습니다.", YMLanguageType.Language );
						break;
				case YMMMPacketInsertRoomResult.YMMMPacketResultType.ERROR_PLAYING_GAME:
					Message = YMDataManager.GetInstance().GetString(534, "이미 플레이중 입니다.", YMLanguageType.Language );
						break;
				case YMMMPacketInsertRoomResult.YMMMPacketResultType.ERROR_INSERT:
					Message = YMDataManager.GetInstance().GetString(535, "입장 할 수 없습니다.", YMLanguageType.Language );
						break;

			}
			
			// All join failures share one error box titled with string id 6, with the chosen
			// message as its body.
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ), Message, null, false );
		}
		
		
		// Logging runs after both branches, so the packet fields are logged for failed joins too.
		// packet.m_RoomUserInfo must be non-null here because its Count is read.
		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLT_GAME, "[MapIndex : " + packet.m_MapIndex.ToString() + "] [RoomUserCount : " + packet.m_RoomUserInfo.Count.ToString() + "] [LevelLimit : " + packet.m_LevelLimit.ToString() + "] [RoomType : " + packet.m_RoomType.ToString() +"] [RoomIndex : " + packet.m_RoomIndex.ToString() +"] " );
		
		// Writes one log line per room user, listing only the USN.
		for(int i = 0; i < packet.m_RoomUserInfo.Count; ++i )
		{
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLT_GAME, "[USN : " + packet.m_RoomUserInfo[i].USN.ToString() + "] " );
		}
		
		return 0;
	}
	
	private int MM_SCGetPresentAck( byte[] RecvBuffer )
	{
		YMMMPacketGetPresentAck	packet = new YMMMPacketGetPresentAck();
		
		if(!packet.ReadPacket( RecvBuffer ))
		{
			return -1;
		}		
		
		// The present ack is read only to check that the buffer parses; its fields are unused and
		// only the waiting indicator is hidden.
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
		
		return 0;
	}
	
	private int MM_SCChangeCharacterAck( byte[] RecvBuffer )
	{
		YMMMPacketChangeCharacterAck	packet = new YMMMPacketChangeCharacterAck();
		
		if(!packet.ReadPacket( RecvBuffer ))
		{
			return -1;
		}
		
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
		
		// The whole character-change packet goes to YMUserDataManager after the indicator is
		// hidden.
		YMUserDataManager.GetInstance().ReceiveSelectCharacterResult( packet );
		
		return 0;
	}
	
	private int MM_SCCreateRoomResult( byte[] RecvBuffer )
	{
		YMMMPacketCreateRoomResult	packet = new YMMMPacketCreateRoomResult();
		
		if(!packet.ReadPacket( RecvBuffer ))
		{
			return -1;
		}
		
		if(packet.m_Result == YMMMPacketCreateRoomResult.YMMMPacketResultType.SUCCESS)
		{
			// Room state is initialized before the scene change, so YMSingleRoomScene's entry runs
			// with that state already set.
			YMRoomManager.GetInstance().InitializeRoom( packet );
			
			YMSceneManager.GetInstance().ChangeScene( YMScenes.YMS_SINGLE_ROOM );
		}
		else
		{
			// Only the failure path hides the waiting indicator here, after logging the result
			// code.
			YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLT_ERROR, "방생성 실패 Result: " + packet.m_Result );
			
			YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
			
		}
		
		return 0;
	}
	
	private int MM_SCKakaoMessageAck( byte[] RecvBuffer )
	{
		YMMMPacketKakaoMessageAck	packet = new YMMMPacketKakaoMessageAck();
		
		if(!packet.ReadPacket( RecvBuffer ))
		{
			return -1;
		}
		
		YMWaitingManager.GetInstance().VisibleWaitingObject( false, 1.0f );
		
		// On success the reply is split by m_MessageType: 0 is the heart-send case, and 2 and
		// every other value show the invite text.
		if(packet.m_Result == YMMMPacketKakaoMessageAck.YMMMPacketResultType.SUCCESS)
		{
			// friend can be null; both branches that use it check it first.
			YMFriendInfo friend = YMUserDataManager.GetInstance().GetFriend( (long)packet.m_ReceiveUSN );
			
			if(packet.m_MessageType == 0)
			{
				
				YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language ),
						YMDataManager.GetInstance().GetString(485, "친구에게  하트를 보냈습니다.", YMLanguageType.Language ), null, false );
				
				// For a heart send the popup shows first. Then, for a known friend, a follow-up
				// message is sent only when m_NoKakaoMessage is false and KakaoFriend is set. The
				// cooldown end time is updated whatever the value of that flag.
				if(friend != null)
				{
					if(packet.m_NoKakaoMessage == false)
					{
						if(friend.KakaoFriend != null)
						{
							YMKakaoMessageManager.Instance.HeartSendMessage( friend.KakaoFriend.userid );
						}
					}
					
					// The server end time is converted to a DateTime and then shifted by the
					// offset from YMUserDataManager. For example, an offset of five minutes moves
					// the stored end five minutes later.
					friend.MessageEndHeartTime = YMGlobalFunc.YMInt64ToDateTime( packet.m_MessageEndTime );
					
					friend.MessageEndHeartTime += YMUserDataManager.GetInstance().GetServerOffectTime();
				}
			}
			else if(packet.m_MessageType == 2)
			{
				
				// For an invite, the follow-up send needs the flag to be false, a known friend and
				// KakaoFriend set. The confirmation popup shows in every case.
				if(packet.m_NoKakaoMessage == false)
				{
					if( friend != null )
					{
						if(friend.KakaoFriend != null)
						{
							YMKakaoMessageManager.Instance.InstallInviteSendMessage( friend.KakaoFriend.userid );
						}
					}
				}
				YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language ),
						YMDataManager.GetInstance().GetString(486, "친구에게 초대 메시지를 보냈습니다.", YMLanguageType.Language ), null, false );
			}
			else
			{
				YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language ),
						YMDataManager.GetInstance().GetString(486, "친구에게 초대 메시지를 보냈습니다.", YMLanguageType.Language ), null, false );
			}
				
		}
		else if(packet.m_Result == YMMMPacketKakaoMessageAck.YMMMPacketResultType.ERROR_TIME)
		{
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ),
					YMDataManager.GetInstance().GetString(482, "제한시간 때문에 친구에게\n메시지를 보낼 수 없습니다.", YMLanguageType.Language ), null, false );
		}
		else if(packet.m_Result == YMMMPacketKakaoMessageAck.YMMMPacketResultType.ERROR_DB)
		{
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ),
					YMDataManager.GetInstance().GetString(483, "메시지 DB 오류", YMLanguageType.Language ), null, false );
		}
		else if(packet.m_Result == YMMMPacketKakaoMessageAck.YMMMPacketResultType.ERROR_SAME_USER)
		{
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ),
					YMDataManager.GetInstance().GetString(467, "이미 같은 친구에게 초대 메시지를 보냈습니다.", YMLanguageType.Language ), null, false );
		}
		else if(packet.m_Result == YMMMPacketKakaoMessageAck.YMMMPacketResultType.ERROR_FULL_MAIL)
		{
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ),
					YMDataManager.GetInstance().GetString(466, "메일함이 꽉차있습니다.", YMLanguageType.Language ), null, false );
		}
		else
		{
			// Any other non-success code falls through to the generic message, id 484.
			YMUIPopupManager.GetInstance().MessageBox( YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language ),
					YMDataManager.GetInstance().GetString(484, "메시지 알 수 없는 오류", YMLanguageType.Language ), null, false );
		}
		
		
		// Returns 0 for every reply that parsed, whatever its result.
		return 0;
	}
	
}
