/*
 * Handles server replies for loading user data, social lists and the room flow, each as a static
 * callback that takes a timeout flag and the base packet. Every handler first passes the flag to
 * ProcessTimeOut, then casts the packet to its own type and checks m_Result where the packet has
 * one. It then hands the data to a manager singleton and reports success or failure to
 * YMMMNetUnitySchedule. CurrentMessage holds the latest localized progress text. The friend-list
 * handler reads _MessageList and the stored server offset, so its heart times are complete only
 * after the message-list and server-time handlers have run.
 */
using UnityEngine;
using System.Collections.Generic;
using YMDebugDLL;

public class YMUserDataReceiver
{
    /// <summary>
    /// Holds the latest localized progress or error text set by the loading handlers; each handler
    /// overwrites it and nothing here clears it.
    /// </summary>
    public static string CurrentMessage;
    
	/// <summary>
	/// Friend records keyed by the friend's user ID as a string; the friend-list handler only
	/// updates and republishes entries already present here and never adds keys.
	/// </summary>
	public static Dictionary<string,YMFriendInfo> _FriendListKakao = new Dictionary<string, YMFriendInfo>();
    /// <summary>
    /// Holds the last received user messages; MM_SCUserMessageList replaces it as a whole and the
    /// friend-list handler scans it.
    /// </summary>
    public static List<YMPacket.YMPacketUserMessage> _MessageList = new List<YMPacket.YMPacketUserMessage>();

    /// <summary>
    /// Shared timeout guard: on timeout it marks the current schedule step failed with 3f and
    /// returns true, so the caller returns before it casts or reads the packet.
    /// </summary>
    static bool ProcessTimeOut(bool IsTimeOut)
    {
        if(IsTimeOut)
        {
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
          
            return true;
        }
        
        return false;
    }
    
    public static void MM_SCServerTime(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
		if(ProcessTimeOut(TimeOut))
			return;
		
		// The as cast yields null for a packet of another type, so each handler relies on
		// receiving the packet type that matches its reply.
		YMPacket.YMMMPacketServerTime packet = PacketBase as YMPacket.YMMMPacketServerTime;
		
		// Both times come from the server: one is built from its date fields and the other is
		// converted from m_ServerTime. Their difference is stored as the time-zone gap; if
		// m_ServerTime converts to 03:00 and the fields read 12:00, timeSpan is -9 hours.
		System.DateTime currentLocalTime = new System.DateTime(packet.m_Year, packet.m_Month, packet.m_Day,packet.m_Hour ,packet.m_Minute, packet.m_Second);
		System.DateTime currentserverTime = YMGlobalFunc.YMInt64ToDateTime(packet.m_ServerTime);
		
		System.TimeSpan timeSpan = currentserverTime - currentLocalTime;
		
		// Device clock minus server clock: a device reading 12:00:30 against a server at 12:00:00
		// gives +30 s, which the friend-list handler later adds to server end times to express
		// them in device time.
		System.TimeSpan serverTimeDiff = System.DateTime.Now - currentserverTime;
		
		YMUserDataManager.GetInstance().SetServerOffectTime(serverTimeDiff);
		YMUserDataManager.GetInstance().SetDiffTimeZone(timeSpan);
		
		YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
    }    
    
    public static void MM_SCUserInfo(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserInfo packet = PacketBase as YMPacket.YMMMPacketUserInfo;

		// On failure the error text is shown, the result is logged and the step fails;
		// InitializeUser is not called, so earlier user data stays as it was.
		if(packet.m_Result != YMPacket.YMMMPacketUserInfo.YMMMPacketResultType.SUCCESS)
		{
            CurrentMessage = YMDataManager.GetInstance().GetString(44, "2 - 유저정보 에러", YMLanguageType.Language);
            YMDebug.Log(YMLogType.YMLT_ERROR, "User Info Error : " + packet.m_Result.ToString());
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}
        CurrentMessage = YMDataManager.GetInstance().GetString(43, "2 - 유저정보를 받음", YMLanguageType.Language);
        YMUserDataManager.GetInstance().InitializeUser(packet);
        // Success is reported before the tutorial check, so the choice of next map below does not
        // affect the schedule outcome.
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
        // A local per-user flag picks the next map only when the server says the tutorial is not
        // cleared; otherwise NextMapIndex is left untouched.
        if( !packet.m_IsClearTutorial)
        {
            // USN is read after InitializeUser, so the key uses the user just loaded; with USN 42
            // the key is the IsClearTutorial01 setting name followed by _42.
            long id = YMUserDataManager.GetInstance().USN;
            string key = string.Format("{0}_{1}",SettingNames.IsClearTutorial01,id);
            // A missing key reads as 0, which converts to false and selects 5000; any nonzero
            // stored int converts to true and selects 5001.
            bool isClear = System.Convert.ToBoolean(PlayerPrefs.GetInt(key, (int)0));
        
            if(isClear)
            {
                YMRoomManager.GetInstance().NextMapIndex = 5001;
            }
            else
            {
                YMRoomManager.GetInstance().NextMapIndex = 5000;
            }
        }
	}
	
	public static void MM_SCUserCharacterList(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserCharacterList packet = PacketBase as YMPacket.YMMMPacketUserCharacterList;
		
		if(packet.m_Result != YMPacket.YMMMPacketUserCharacterList.YMMMPacketResultType.SUCCESS)
		{
            CurrentMessage = YMDataManager.GetInstance().GetString(46, "3 - 캐릭터 정보 에러", YMLanguageType.Language);
            YMDebug.Log(YMLogType.YMLT_ERROR, "Character List Error : " + packet.m_Result.ToString());
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}
		
        CurrentMessage = YMDataManager.GetInstance().GetString(45, "3 - 캐릭터 정보를 받음", YMLanguageType.Language);
        YMUserDataManager.GetInstance().InitializeCharacters(packet);
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_SCUserItemList(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserItemList packet = PacketBase as YMPacket.YMMMPacketUserItemList;
		
		if(packet.m_Result != YMPacket.YMMMPacketUserItemList.YMMMPacketResultType.SUCCESS)
		{
            CurrentMessage = YMDataManager.GetInstance().GetString(48, "4 - 아이템 정보 에러", YMLanguageType.Language);
            YMDebug.Log(YMLogType.YMLT_ERROR, "Item List Error : " + packet.m_Result.ToString());
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}

        CurrentMessage = YMDataManager.GetInstance().GetString(47, "4 - 아이템 정보를 받음", YMLanguageType.Language);
        // The bag manager receives the whole item list; on a failed result it is not touched.
        YMBagManager.GetInstance().InitializeBag(packet);
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
    
    public static void MM_SCUserMailList(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		// This reply has no result check, so after the timeout guard it always loads the mail list
		// and reports success.
		YMPacket.YMMMPacketUserMailList packet = PacketBase as YMPacket.YMMMPacketUserMailList;

        CurrentMessage = YMDataManager.GetInstance().GetString(49, "5 - 우편 정보를 받음", YMLanguageType.Language);
        YMMailManager.GetInstance().InitializeMailList(packet);
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
    
    public static void MM_SCUserMessageList(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserMessageList packet = PacketBase as YMPacket.YMMMPacketUserMessageList;

        CurrentMessage = YMDataManager.GetInstance().GetString(73, "6 - 메시지 정보를 받음", YMLanguageType.Language);

		// The list is cleared and then refilled, so a repeated reply replaces the messages instead
		// of appending duplicates.
		_MessageList.Clear();
		for(int i = 0 ; i < packet.m_UserMessages.Count; i++)
		{
			_MessageList.Add(packet.m_UserMessages[i]);
		}

	    YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
    
    public static void MM_SCUserMapList(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

        CurrentMessage = YMDataManager.GetInstance().GetString(50, "7 - 유저 맵 정보를 받음", YMLanguageType.Language);

		// The status text is set before the cast here, unlike in the other handlers; the order has
		// no effect on the outcome.
		YMPacket.YMMMPacketUserMapInfoList packet = PacketBase as YMPacket.YMMMPacketUserMapInfoList;

        YMUserDataManager.GetInstance().InitializeMap(packet);
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
    
    public static void MM_SCReceivedQuestList(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketReceivedQuestList packet = PacketBase as YMPacket.YMMMPacketReceivedQuestList;

        CurrentMessage = YMDataManager.GetInstance().GetString(96, "8 - 퀘스트 정보를 받음", YMLanguageType.Language);
        YMQuestManager.GetInstance().InitializeReceivedQuestList(packet);
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_UserBuddyListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserBuddyListAck packet = PacketBase as YMPacket.YMMMPacketUserBuddyListAck;

        CurrentMessage = YMDataManager.GetInstance().GetString(102, "9 - 게임 친구 정보를 받음", YMLanguageType.Language);
		YMBuddyManager.GetInstance().InitializeBuddyList(packet);
		
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_SCKakaoFriendListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketKakaoFriendListAck packet = PacketBase as YMPacket.YMMMPacketKakaoFriendListAck;

		// The published friend collection is emptied first and then rebuilt only from friends in
		// this packet that are also in _FriendListKakao; any friend missing from the dictionary
		// drops out.
		YMUserDataManager.GetInstance().GetAppFriends().Clear();
		
		for(int i = 0 ; i < packet.m_Friends.Count; i++)
		{
			YMPacket.YMPacketKakaoFriendInfo friendInfo = packet.m_Friends[i];
			
			string friendKakaoID = friendInfo.KakaoUserID.ToString();
			
			// The packet's numeric friend ID is turned into a string so that it matches the
			// dictionary's string keys.
			if(_FriendListKakao.ContainsKey(friendKakaoID))
			{
				YMFriendInfo friend = _FriendListKakao[friendKakaoID];
				// The existing record object is updated in place, so any other holder of this
				// YMFriendInfo sees the new values.
				friend.USN = friendInfo.USN;
				friend.NickName = friendInfo.NickName;
				friend.BestScore = friendInfo.BestScore;
				friend.Level = friendInfo.Level;
				friend.CharacterItemID = friendInfo.CharacterItemID;

				friend.WinCount = friendInfo.WinCount;
				friend.LoseCount = friendInfo.LoseCount;
				
				// Every message is scanned, and a later match overwrites an earlier one, so the
				// last type-0 message sent to this friend decides the heart time. If nothing
				// matches, the record keeps its previous MessageEndHeartTime.
				for(int j = 0 ; j < _MessageList.Count; j++)
				{
					if(_MessageList[j].MessageType == 0 && friend.USN == _MessageList[j].ReceiveUSN)
					{
						friend.MessageEndHeartTime = YMGlobalFunc.YMInt64ToDateTime(_MessageList[j].MessageEndTime);
                        // Adding the stored device-minus-server offset moves the server end time
                        // onto the device clock; with a +30 s offset, an end of 12:05:00 becomes
                        // 12:05:30.
                        friend.MessageEndHeartTime += YMUserDataManager.GetInstance().GetServerOffectTime();
					}
				}
				
				// Friends are republished keyed by USN rather than by the string ID used in
				// _FriendListKakao.
				YMUserDataManager.GetInstance().GetAppFriends().Add(friend.USN,friend);
			}
		}
		
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_SCKakaoInviteAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketKakaoInviteAck packet = PacketBase as YMPacket.YMMMPacketKakaoInviteAck;

		// A failed invite only fails the step; the stored invite info is left as it was.
		if(packet.m_Result != YMPacket.YMMMPacketKakaoInviteAck.YMMMPacketResultType.SUCCESS)
		{
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}
		
		YMUserDataManager.GetInstance().SetInviteInfo(packet);
		
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_SCGoogleUnusedItemAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketGoogleUnusedItemAck packet = PacketBase as YMPacket.YMMMPacketGoogleUnusedItemAck;

		// Both branches report success. A non-SUCCESS result sets the unused-item flag and stores
		// the item ID for later handling, while SUCCESS leaves those values unchanged.
		if(packet.m_Result == YMPacket.YMMMPacketGoogleUnusedItemAck.YMMMPacketResultType.SUCCESS)
		{
			YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
		}
		else
		{
			YMUserDataManager.GetInstance().SetIsGoogleUnusedItem(true);
			YMUserDataManager.GetInstance().SetIsGoogleUnusedItemID(packet.m_ItemID);
            YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
		}
	}
	
	public static void MM_UserCounterListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserCounterListAck packet = PacketBase as YMPacket.YMMMPacketUserCounterListAck;
		
		if(packet.m_Result != YMPacket.YMMMPacketUserCounterListAck.YMMMPacketResultType.SUCCESS)
		{
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}
		
        // The counter list is stored only after a SUCCESS result; any other result fails the step
        // with the same 3f value as a timeout.
        YMUserCounterManager.GetInstance().SetCounterList(packet);

        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_UserBuyLimitListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMBuyLimitListAck packet = PacketBase as YMPacket.YMMMBuyLimitListAck;
		
		if(packet.m_Result != YMPacket.YMMMBuyLimitListAck.YMMMPacketResultType.SUCCESS)
		{
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}

		// Buy limits follow the same pattern: they are initialized only on SUCCESS, and otherwise
		// the step fails and the previous limits remain.
		YMUserDataManager.GetInstance().InitializeUserBuyLimitList(packet);
		
		YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_ItemTableUpdateListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMTableItemUpdateAck packet = PacketBase as YMPacket.YMMMTableItemUpdateAck;
		
		if(packet.m_Result != YMPacket.YMMMTableItemUpdateAck.YMMMPacketResultType.SUCCESS)
		{
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}

		// Item table updates are applied through YMNetworkTable, not through a manager singleton,
		// before success is reported.
		YMNetworkTable.TableItemUpdateAck(packet);
		YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_UserBankListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserBankListAck packet = PacketBase as YMPacket.YMMMPacketUserBankListAck;
		
		if(packet.m_Result != YMPacket.YMMMPacketUserBankListAck.YMMMPacketResultType.SUCCESS)
		{
			YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
			return;
	    }
		
		// The bank is initialized only after a SUCCESS result; any other result fails the step.
		YMBankManger.GetInstance().InitializeBank(packet);
		
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	public static void MM_RankListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketRankListAck packet = PacketBase as YMPacket.YMMMPacketRankListAck;
		
		if(packet.m_Result != YMPacket.YMMMPacketRankListAck.YMMMPacketResultType.SUCCESS)
		{
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}
		
        // The ranking manager is replaced from the packet only on SUCCESS; any other result fails
        // the step.
        YMRankingManager.GetInstance().InitializeRankList(packet);


		YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_UserMonsterListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketUserMonsterListAck packet = PacketBase as YMPacket.YMMMPacketUserMonsterListAck;
		
		if(packet.m_Result != YMPacket.YMMMPacketUserMonsterListAck.YMMMPacketResultType.SUCCESS)
		{
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}
		
        // The monster list is loaded into the user data manager only on SUCCESS; any other result
        // fails the step.
        YMUserDataManager.GetInstance().InitializeMonsterList(packet);
        
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}
	
	public static void MM_ServerSettingAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketServerSettingAck packet = PacketBase as YMPacket.YMMMPacketServerSettingAck;
		
		if(packet.m_Result != YMPacket.YMMMPacketServerSettingAck.YMMMPacketResultType.SUCCESS)
		{
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}
		
        // Server settings are stored only after a SUCCESS result; otherwise the step fails and the
        // earlier settings remain.
        YMUserDataManager.GetInstance().SetServerSetting(packet);
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
	}

    public static void MM_SCCreateRoomResult(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        if (ProcessTimeOut(TimeOut))
            return;

        YMPacket.YMMMPacketCreateRoomResult packet = PacketBase as YMPacket.YMMMPacketCreateRoomResult;

        // ERROR_IN_ROOM counts as success here, so the room is still initialized from the packet
        // and the step succeeds; any other non-SUCCESS result is logged and fails.
        if (packet.m_Result != YMPacket.YMMMPacketCreateRoomResult.YMMMPacketResultType.SUCCESS && packet.m_Result != YMPacket.YMMMPacketCreateRoomResult.YMMMPacketResultType.ERROR_IN_ROOM)
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "방생성 실패 Result: " + packet.m_Result);
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
        }

        YMRoomManager.GetInstance().InitializeRoom(packet);
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
    }

	public static void MM_SCSelectMapResult(bool TimeOut, YMPacket.YMPacketBase PacketBase)
	{
        if(ProcessTimeOut(TimeOut))
            return;

		YMPacket.YMMMPacketSelectMapResult packet = PacketBase as YMPacket.YMMMPacketSelectMapResult;

		// There are three outcomes. SUCCESS stores the map index. ERROR_ROOM_IS_PLAYING skips the
		// map index and switches to the loading scene. Any other result logs and fails the step;
		// the first two both go on to report success.
		if(packet.m_Result == YMPacket.YMMMPacketSelectMapResult.YMMMPacketResultType.SUCCESS)
		{
            YMRoomManager.GetInstance().SetMapIndex(packet.m_MapIndex);
		}
        else if (packet.m_Result == YMPacket.YMMMPacketSelectMapResult.YMMMPacketResultType.ERROR_ROOM_IS_PLAYING)
        {
            YMSceneManager.GetInstance().ChangeScene(Shared.YMScenes.YMS_LOADING);
        }
		else
		{
			YMDebug.Log(YMLogType.YMLT_ERROR, "SCSelectMapResult Failed Result: " + packet.m_Result);
            YMMMNetUnitySchedule.Instance.SetFailedSchedule(3f);
            return;
		}

        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
    }
    
    public static void MM_SCGameStartResult(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        if (ProcessTimeOut(TimeOut))
            return;

        YMPacket.YMMMPacketStartGameResult packet = PacketBase as YMPacket.YMMMPacketStartGameResult;

        // SUCCESS and ERROR_ROOM_IS_PLAYING both reset ready states, set the map from the packet
        // and load. Any other result is only logged, and the step is still reported as succeeded,
        // not failed.
        if (packet.m_Result == YMPacket.YMMMPacketStartGameResult.YMMMPacketResultType.SUCCESS || packet.m_Result == YMPacket.YMMMPacketStartGameResult.YMMMPacketResultType.ERROR_ROOM_IS_PLAYING)
        {
            YMRoomManager.GetInstance().ResetReady();
            YMRoomManager.GetInstance().SetMapIndex(packet.m_MapIndex);
            YMSceneManager.GetInstance().ChangeScene(Shared.YMScenes.YMS_LOADING);
        }
        else
        {
            YMDebug.Log(YMLogType.YMLT_ERROR, "GameStart Failed Result: " + packet.m_Result);
        }
        
        YMMMNetUnitySchedule.Instance.SetSucceedSchedule();
    }
}
