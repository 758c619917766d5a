/*
 * Handles traffic from the message server. OnNetworkMsg first offers each packet to the base
 * handler, then routes it by packet id to a private reader that parses the buffer and updates game
 * managers. Connection events set YMMMServer's IsLoginCompletion and IsConnectFailed flags.
 * CoRelogin keeps resending a relocation request until the completion callback sets
 * IsLoginCompletion. The load-completion packet queues an ordered list of follow-up requests in
 * YMMMNetUnitySchedule.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using YMDebugDLL;
using Shared;
using YMPacket;
using System.Collections;

public class YMMMNetworkHandler : YMNetworkHandler
{
    /// <summary>
    /// Set true before each relogin send and cleared by SCLoadUserDataCompletion on both reply and
    /// timeout; CoRelogin waits frame by frame until it clears.
    /// </summary>
    private bool _IsSendRelogin = false;

    public YMMMNetworkHandler() : base()
    {

    }

    public static void SetRelocationServerData(YMMMPacketRelocationServerReq MMPacketRelocationServer)
    {
        // Copies whatever USN, key and token the login server singleton holds at call time; the
        // OS, platform and version fields are fixed values.
        YMUSN KeyUSN = MonoSingleton<YMLoginServer>.Instance.USN;
        MMPacketRelocationServer.m_OSType = 1;
        MMPacketRelocationServer.m_PlatformType = 1;
        MMPacketRelocationServer.m_USN = KeyUSN;
        MMPacketRelocationServer.m_PublicKeySize = MonoSingleton<YMLoginServer>.Instance.PublicKeySize;
        MMPacketRelocationServer.m_PublicKey = MonoSingleton<YMLoginServer>.Instance.PublicKey;
        MMPacketRelocationServer.m_Tocken = MonoSingleton<YMLoginServer>.Instance.Tocken;
        MMPacketRelocationServer.m_MagerVersion = 1;
        MMPacketRelocationServer.m_MinorVersion = 6;
    }

    public override void OnConnection()
    {
        YMDebug.Log(YMLogType.YMLOG_RELEASE, "MMNetworkHandler OnConnection()");
    }  

    public override void OnDisconnection()
    {
        if (MonoSingleton<YMMMServer>.Instance != null)
        {
            // Clearing the flag lets CoRelogin's loop condition see an unfinished login after a
            // reconnect; the null check skips this when no singleton instance exists.
            MonoSingleton<YMMMServer>.Instance.IsLoginCompletion = false;
        }
        YMMMNetUnitySchedule.ResetWaitting();
        YMDebug.Log(YMLogType.YMLOG_RELEASE, "MMNetworkHandler OnDisconnection()");
    }

    public override void OnConnectFailed()
    {
        // Only raised here; nothing in this handler clears it.
        MonoSingleton<YMMMServer>.Instance.IsConnectFailed = true;
        YMDebug.Log(YMLogType.YMLOG_RELEASE, "MMNetworkHandler OnConnectFailed()");
    }
    
    public override IEnumerator CoRelogin()
    {
        YMDebug.Log(YMLogType.YMLOG_RELEASE, "MMNetworkHandler CoRelogin()");
        // Loops while connected and not yet logged in. For example, a reply after 0.4 seconds is
        // at most 1.0, so the coroutine waits 3 more seconds before the next pass; a reply after 2
        // seconds retries at once. A timeout leaves IsLoginCompletion false, so the request is
        // resent while the connection holds.
        while (MonoSingleton<YMMMServer>.Instance.IsLoginCompletion == false &&
               MonoSingleton<YMMMServer>.Instance.IsConnected() == true)
        {
            float WatitingTime = 0.0f;
            YMMMPacketRelocationServerReq MMPacketRelocationServer = new YMMMPacketRelocationServerReq();
            MMPacketRelocationServer.m_IsReconnect = true;
            SetRelocationServerData(MMPacketRelocationServer);
            _IsSendRelogin = true;
            YMDebug.Log(YMLogType.YMLOG_RELEASE, "Send YMMMLoadUserDataCompletion [MMNetworkHandler]");
            YMMMLoadUserDataCompletion MMLoadUserDataCompletion = new YMMMLoadUserDataCompletion();
            // The expected reply packet and callback travel with the request, so the reply or its
            // timeout lands in SCLoadUserDataCompletion.
            MonoSingleton<YMMMServer>.Instance.Send(MMPacketRelocationServer, MMLoadUserDataCompletion, SCLoadUserDataCompletion);
            while (_IsSendRelogin == true)
            {
                // Sums frame times to measure how long the reply took, which decides the retry
                // delay below.
                WatitingTime += Time.deltaTime;
                yield return null;
            }
            if (WatitingTime <= 1.0f)
            {
                yield return new WaitForSeconds(3.0f);
            }
        }
    }

    private void SCLoadUserDataCompletion(bool TimeOut, YMPacketBase PacketBase)
    {
        // Cleared before the timeout check so CoRelogin stops waiting in both cases.
        _IsSendRelogin = false;
        if (TimeOut == true)
        {
            YMDebug.Log(YMLogType.YMLOG_RELEASE, "SCLoadUserDataCompletion TimeOut!! [MMNetworkHandler]");
            return;
        }
        YMMMLoadUserDataCompletion LoadUserDataCompletion = PacketBase as YMMMLoadUserDataCompletion;
        // Setting this ends CoRelogin's loop on its next check.
        MonoSingleton<YMMMServer>.Instance.IsLoginCompletion = true;
        YMDebug.Log(YMLogType.YMLOG_DEBUG, string.Format("SCLoadUserDataCompletion!! m_IsReconnect: {0} m_IsRoom: {1} [MMNetworkHandler]", LoadUserDataCompletion.m_IsReconnect, LoadUserDataCompletion.m_IsRoom));
        // A reply with m_IsRoom false hands off to the scheduler's room reconnect step.
        if (LoadUserDataCompletion.m_IsRoom == false)
        {
            YMMMNetUnitySchedule.Instance.ReconnectProcessRoom();
            return;
        }
    }

    /// <summary>
    /// Popup close callback: ignores the object it is given and switches to the exit scene.
    /// </summary>
    void Quit(GameObject Object)
    {
        YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
    }

    public override YMResult OnNetworkMsg(int InPacketType, byte[] RecvBuffer)
    {
        // The base handler gets first chance; only a result other than YMR_SUCCEEDED or YMR_ERROR
        // falls through to this switch.
        YMResult Result = base.OnNetworkMsg(InPacketType, RecvBuffer);
        if (Result == YMResult.YMR_SUCCEEDED || Result == YMResult.YMR_ERROR)
        {
            return Result;
        }

        // Each case reader returns YMR_ERROR when ReadPacket fails, before any state is touched.
        switch (InPacketType)
        {
            case (int)YMPacketID.YMPID_TIMEOUT:
                return MMTimeOut(RecvBuffer);
            case (int)YMPacketID.YMMMPID_LOAD_USER_DATA_COMPLETION:
                return MMSCLoadUserDataCompletion(RecvBuffer);
            case (int)YMPacketID.YMMMPID_USER_GAME_RESULT_UPDATE:
                return MM_SCUserGameResultUpdate(RecvBuffer);
            case (int)YMPacketID.YMMMPID_GAME_END_ACK:
                return MM_SCGameEndAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_USER_GAME_END:
                return MM_SCUserGameEnd(RecvBuffer);
            case (int)YMPacketID.YMMMPID_EXIT_USER_ROOM:
                return MM_SCExitUserRoom(RecvBuffer);
            case (int)YMPacketID.YMMMPID_KAKAO_FRIEND_INVITE_ACK:
                return MM_SCKakaoFriendInviteAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_DELETE_ACCOUNT_ACK:
                return MMSCDeleteAccountAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_RECEIVED_MAILS:
                return MMSCReceivedMails(RecvBuffer);
            case (int)YMPacketID.YMMMPID_RECEIVED_MAIL_ERROR:
                return MMSCReceivedMailError(RecvBuffer);
            case (int)YMPacketID.YMMMPID_MAIL_DELETE_ACK: 
                return MMSCMailDeleteAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_TERMINATE_SERVER :
                return MMSCTerminateServer(RecvBuffer);
            case (int)YMPacketID.YMMMPID_RECEIVED_QUEST_UPDATE :
                return MMSCReceivedQuestUpdate(RecvBuffer);
            case (int)YMPacketID.YMMMPID_FORCE_DISCONNECT :
                return MMSCForceDisconnect(RecvBuffer);
            case (int)YMPacketID.YMMMPID_USER_EQUIP_ITEM_ACK :
                return MMUserEquipItemAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_USER_UN_EQUIP_ITEM_ACK:
                return MMUserUnEquipItemAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_CHAT_ACK:
                return MMSCChatAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_WEB_REWARD_CASH:
                return MMSCWebRewardCash(RecvBuffer);
            case (int)YMPacketID.YMMMPID_CHAT_ERROR:
                return MMSCChatError(RecvBuffer);
            case (int)YMPacketID.YMMMPID_MASTER_COMMAND_RESULT:
                return MMSCMasterCommandResult(RecvBuffer);
            case (int)YMPacketID.YMMMPID_USED_ITEM:
                return MMSCUsedItem(RecvBuffer);
            case (int)YMPacketID.YMMMPID_BUY_LIMIT_UPDATE:
                return MMSCBuyLimitUpdate(RecvBuffer);
            case (int)YMPacketID.YMMMPID_TABLE_ITEM_UPDATE_ACK:
                return MMSCTableItemUpdateAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_RESET_WEEK_RANK:
                return MMSCResetWeekRank(RecvBuffer);
            case (int)YMPacketID.YMMMPID_BUDDY_DELETE_ACK:
                return MMSCUserBuddyDeleteAck(RecvBuffer);
            case (int)YMPacketID.YMMMPID_WEB_REWARD_MAIL_ITEM:
                return MMSCWebRewardMailItem(RecvBuffer);
        }
        // Packet ids not listed here are reported back as unprocessed.
        return YMResult.YMR_NOT_PROCESSED;
    }

    private YMResult MMTimeOut(byte[] RecvBuffer)
    {
        YMPacketTimeOut TimeOut = new YMPacketTimeOut();
        if (TimeOut.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Disconnects before showing the popup; closing the popup exits through Quit.
        MonoSingleton<YMMMServer>.Instance.Disconnect();
        YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                  YMDataManager.GetInstance().GetString(84, "장시간 입력이 없어서\n 서버와의 연결이 끊어졌습니다.", YMLanguageType.Language),
                                                  Quit, true);
        return YMResult.YMR_SUCCEEDED;
    }
    
    /// <summary>
    /// 유저 DB로 로드후 완료를 알림
    /// </summary>
    private YMResult MMSCLoadUserDataCompletion(byte[] RecvBuffer)
    {
        YMMMLoadUserDataCompletion MMLoadUserDataCompletion = new YMMMLoadUserDataCompletion();
        if (MMLoadUserDataCompletion.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }

        YMDebug.Log(YMLogType.YMLOG_DEBUG, "Load User Data Completion");
        // Set here as well as in the relogin callback, so either path marks the login as complete.
        MonoSingleton<YMMMServer>.Instance.IsLoginCompletion = true;
        
        YMIgawManager.FirstTimeExperience(YMIGADefine.MMCompletion);

        // AddSchedule is called in this list's order: server time and user data come first, and
        // room creation, map selection and game start come last.
        List<YMNetPacketSchedule> ScheduleList = new List<YMNetPacketSchedule>();
        ScheduleList.Add(YMNetPacketSchedule.ServerTime);
        ScheduleList.Add(YMNetPacketSchedule.UserInfo);
        ScheduleList.Add(YMNetPacketSchedule.UserCharacterList);
        ScheduleList.Add(YMNetPacketSchedule.UserItemList);
        ScheduleList.Add(YMNetPacketSchedule.UserMailList);
        ScheduleList.Add(YMNetPacketSchedule.UserMapScoreList);
        ScheduleList.Add(YMNetPacketSchedule.UserReceivedQuestList);
        ScheduleList.Add(YMNetPacketSchedule.BuddyList);
        ScheduleList.Add(YMNetPacketSchedule.UnusedItem);
        ScheduleList.Add(YMNetPacketSchedule.UserCounterList);
        ScheduleList.Add(YMNetPacketSchedule.UserBuyLimitList);
        ScheduleList.Add(YMNetPacketSchedule.ItemTableUpdateList);
        ScheduleList.Add(YMNetPacketSchedule.UserBank);
        ScheduleList.Add(YMNetPacketSchedule.ServerSetting);
        ScheduleList.Add(YMNetPacketSchedule.CreateRoom);
        ScheduleList.Add(YMNetPacketSchedule.SelectMap);
        ScheduleList.Add(YMNetPacketSchedule.StartGame);

        for (int i = 0; i < ScheduleList.Count; i++)
        {
            YMMMNetUnitySchedule.AddSchedule(ScheduleList[i]);
        }
        return YMResult.YMR_SUCCEEDED;
    }
    
    /// <summary>
    /// 게임종료 처리의 이벤트가 왔을때
    /// </summary>
    YMResult MM_SCUserGameResultUpdate(byte[] RecvBuffer)
    {
        return YMResult.YMR_SUCCEEDED;
    }
    YMResult MM_SCGameEndAck(byte[] RecvBuffer)
    {
        // Clears ready and playing state for the whole room, unlike MM_SCUserGameEnd, which
        // changes one user only.
        YMMMPacketGameEndAck GameEndAck = new YMMMPacketGameEndAck();
        if (GameEndAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }

        YMRoomManager.GetInstance().ResetReady();
        YMRoomManager.GetInstance().SetAllPlaying(false);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MM_SCUserGameEnd(byte[] RecvBuffer)
    {
        YMMMPacketUserGameEnd UserGameEnd = new YMMMPacketUserGameEnd();
        if (UserGameEnd.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Marks only the user named in the packet as not playing.
        YMRoomManager.GetInstance().SetPlaying(UserGameEnd.m_USN, false);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MM_SCExitUserRoom(byte[] RecvBuffer)
    {
        YMMMPacketExitUserRoom ExitUserRoom = new YMMMPacketExitUserRoom();
        if (ExitUserRoom.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }

        // When the local user is the one leaving, the whole room is torn down locally; otherwise
        // only that user is removed, along with the room master USN from the packet.
        if (ExitUserRoom.m_USN == YMUserDataManager.GetInstance().USN)
        {
            YMRoomManager.GetInstance().TerminateRoom();
        }
        else
        {
            YMRoomManager.GetInstance().ExitUserRoom(ExitUserRoom.m_USN, ExitUserRoom.m_RoomMasterUSN);
        }

        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MM_SCKakaoFriendInviteAck(byte[] RecvBuffer)
    {
        YMMMPacketKakaoFriendInviteAck KakaoFriendInviteAck = new YMMMPacketKakaoFriendInviteAck();
        if (KakaoFriendInviteAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // The waiting indicator is hidden for every result, including ones that show no popup.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);
        if (KakaoFriendInviteAck.m_Result == YMMMPacketKakaoFriendInviteAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language),
                                                      YMDataManager.GetInstance().GetString(353, "성공적으로 친구 초대 메시지를 보냈습니다.", YMLanguageType.Language),
                                                      FriendInviteOK, false);
        }
        else 
        if (KakaoFriendInviteAck.m_Result == YMMMPacketKakaoFriendInviteAck.YMMMPacketResultType.ERROR_NONE_USER)
        {
            // Shows the same sent-message popup as success, then also sends an invite message
            // through the messaging manager. It does so only when the friend record and its linked
            // account both exist.
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language),
                                                     YMDataManager.GetInstance().GetString(353, "성공적으로 친구 초대 메시지를 보냈습니다.", YMLanguageType.Language),
                                                     FriendInviteOK, false);
            YMFriendInfo FriendInfo = YMUserDataManager.GetInstance().GetFriend(KakaoFriendInviteAck.m_FriendUSN);
            if (FriendInfo != null && 
                FriendInfo.KakaoFriend != null)
            {
                YMKakaoMessageManager.Instance.InviteSendMessage(FriendInfo.KakaoFriend.userid);
            }
        }
        return YMResult.YMR_SUCCEEDED;
    }

    void FriendInviteOK(GameObject Object)
    {
    }

    // 판매 실패
    public void BuyItemFailed(int ItemID)
    {
        // Hides the waiting indicator and sends a billing-cancel packet; no reply is handled here.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);
        YMMMPacketGoogleBillingCancel BillingCancel = new YMMMPacketGoogleBillingCancel();
        MonoSingleton<YMMMServer>.Instance.Send(BillingCancel);
    }

    YMResult MMSCDeleteAccountAck(byte[] RecvBuffer)
    {
        YMMMPacketDeleteAccountAck DeleteAccountAck = new YMMMPacketDeleteAccountAck();
        if (DeleteAccountAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Both outcomes show a popup whose close exits through Quit.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false);
        if (DeleteAccountAck.m_Result != YMMMPacketDeleteAccountAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                      YMDataManager.GetInstance().GetString(88, "계정 삭제 대기열에 실패했습니다.", YMLanguageType.Language),
                                                      Quit, false);
        }
        else
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language),
                                                      YMDataManager.GetInstance().GetString(101, "계정이 삭제 대기열에 추가되었습니다.\n7일 후 완전히 삭제 됩니다.", YMLanguageType.Language),
                                                      Quit, false);
            // On success, resets the terms-of-use setting and disables enter input. It logs out of
            // the provider that matches the current login type, then stores YMLT_NONE both in
            // memory and in PlayerPrefs.
            PlayerPrefs.SetInt(SettingNames.IsTermsOfUse, 0);
            YMInputManager.GetInstance().SetEnableEnter(false);
            if(YMUserDataManager.GetInstance().LoginType == YMLoginType.YMLT_GOOGLE)
            {
                MonoSingleton<YMGoogleManager>.Instance.Logout();
            }
            else if(YMUserDataManager.GetInstance().LoginType == YMLoginType.YMLT_FACEBOOK)
            {
                MonoSingleton<YMFacebookManager>.Instance.Logout();
            }
            YMUserDataManager.GetInstance().LoginType = YMLoginType.YMLT_NONE;
            PlayerPrefs.SetInt(SettingNames.LoginType, (int)YMLoginType.YMLT_NONE);
		}
		return YMResult.YMR_SUCCEEDED;
	}

    YMResult MMSCReceivedMails(byte[] RecvBuffer)
    {
        YMMMPacketReceivedMails ReceivedMails = new YMMMPacketReceivedMails();
        if (ReceivedMails.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }

        // Each mail is added with the flag set; the notice appears only in the game scene.
        for (int i = 0; i < ReceivedMails.m_MailInfos.Count; i++)
        {
            YMMailManager.GetInstance().AddMail(ReceivedMails.m_MailInfos[i], true);
        }
        
        if(YMSceneManager.GetInstance().GetCurrentSceneID() == YMScenes.YMS_GAME)
        {
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9014, "메일이 왔습니다. 메일함을 확인하세요.", YMLanguageType.Language), false);
        }
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCReceivedMailError(byte[] RecvBuffer)
    {
        YMMMPacketReceivedMailError ReceivedMailError = new YMMMPacketReceivedMailError();
        if (ReceivedMailError.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Any result other than ERROR_MAX_MAIL or ERROR_DB falls to the generic message; all three
        // popups exit through Quit on close.
        if (ReceivedMailError.m_Result == YMMMPacketReceivedMailError.YMMMPacketResultType.ERROR_MAX_MAIL)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                      YMDataManager.GetInstance().GetString(570, "우편을 받을 수 없습니다.", YMLanguageType.Language),
                                                      Quit, false);
        }
        else
        if (ReceivedMailError.m_Result == YMMMPacketReceivedMailError.YMMMPacketResultType.ERROR_DB)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                      YMDataManager.GetInstance().GetString(571, "우편함 DB 에러", YMLanguageType.Language),
                                                      Quit, false);
        }
        else
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                      YMDataManager.GetInstance().GetString(572, "우편함 알수없는 에러", YMLanguageType.Language),
                                                      Quit, false);
        }


        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCMailDeleteAck(byte[] RecvBuffer)
    {
        YMMMPacketMailDeleteAck MailDeleteAck = new YMMMPacketMailDeleteAck();
        if (MailDeleteAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }

        // Removes each listed mail id in packet order.
        for (int i = 0; i < MailDeleteAck.m_DeleteMailUniqueIDs.Count; i++)
        {
            YMMailManager.GetInstance().RemoveMail(MailDeleteAck.m_DeleteMailUniqueIDs[i]);
        }
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCTerminateServer(byte[] RecvBuffer)
    {
        YMMMPacketServerTerminate ServerTerminate = new YMMMPacketServerTerminate();
        if (ServerTerminate.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Passes the packet's seconds value on to the terminate display.
        YMTerminateManager.GetInstance().VisibleTerminateObject(ServerTerminate.m_TerminateTimeSec);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCReceivedQuestUpdate(byte[] RecvBuffer)
    {
        YMMMPacketReceivedQuestUpdate ReceivedQuestUpdate = new YMMMPacketReceivedQuestUpdate();
        if (ReceivedQuestUpdate.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        YMQuestManager.GetInstance().ReceivedQuestUpdate(ReceivedQuestUpdate);

        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCForceDisconnect(byte[] RecvBuffer)
    {
        YMMMPacketForceDisconnect ForceDisconnect = new YMMMPacketForceDisconnect();
        if (ForceDisconnect.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // The popup is shown before disconnecting, the reverse of MMTimeOut's order; both exit
        // through Quit.
        YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                  YMDataManager.GetInstance().GetString(28, "서버와의 연결이 끊어졌습니다.", YMLanguageType.Language),
                                                  Quit, true);
        MonoSingleton<YMMMServer>.Instance.Disconnect();

        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMUserEquipItemAck(byte[] RecvBuffer)
    {
        YMMMPacketUserEquipItemAck UserEquipItemAck = new YMMMPacketUserEquipItemAck();
        if (UserEquipItemAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Like the chat, table and buddy readers, this one only parses and hands the packet to a
        // static helper.
        YMNetworkUserInfo.UserEquipItemAck(UserEquipItemAck);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMUserUnEquipItemAck(byte[] RecvBuffer)
    {
        YMMMPacketUserUnEquipItemAck UserUnEquipItemAck = new YMMMPacketUserUnEquipItemAck();
        if (UserUnEquipItemAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        YMNetworkUserInfo.UserUnEquipItemAck(UserUnEquipItemAck);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCChatAck(byte[] RecvBuffer)
    {
        YMMMPacketChatAck ChatAck = new YMMMPacketChatAck();
        if (ChatAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        YMNetworkChat.ChatAck(ChatAck);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCWebRewardCash(byte[] RecvBuffer)
    {
        YMMMWebRewardCash WebRewardCash = new YMMMWebRewardCash();
        if (WebRewardCash.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }

        // The packet carries the new balance, not the amount added, so the reward is the
        // difference: stored 100 and packet 150 give TotalCash 50, and the stored cash becomes
        // 150.
        int TotalCash = WebRewardCash.m_Cash - YMUserDataManager.GetInstance().UserInfo.Cash;
        YMUserDataManager.GetInstance().UserInfo.Cash = WebRewardCash.m_Cash;
        bool IsOpen = false;

        // If the ad panel is open, the reward is added there; otherwise a coroutine on the manager
        // object shows a reward popup with a one-element list.
        if (YMAdPopcon.GetInstance().IsOpen == true)
        {
            IsOpen = true;
            YMAdPopcon.GetInstance().AddRewardCash(TotalCash);
        }

        if(IsOpen == false)
        {
            List<int> SentCash = new List<int>();
            SentCash.Add(TotalCash);
            YMManagerOfManager.GetInstance().StartCoroutine(YMAdBase.RewardPopup(SentCash));
        }


        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCChatError(byte[] RecvBuffer)
    {
        YMMMPacketChatError ChatError = new YMMMPacketChatError();
        if (ChatError.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        YMNetworkChat.ChatError(ChatError);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCMasterCommandResult(byte[] RecvBuffer)
    {
        YMMMPacketMasterCommandResult MasterCommandResult = new YMMMPacketMasterCommandResult();
        if (MasterCommandResult.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        YMNetworkChat.MasterCommandResult(MasterCommandResult);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCUsedItem(byte[] RecvBuffer)
    {
        YMMMUsedItem UsedItem = new YMMMUsedItem();
        if (UsedItem.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Removes the used quantity through the bag's sell-by-unique-id path.
        YMBagManager.GetInstance().SellBagItemUniqueID(UsedItem.m_ItemUniqueID, UsedItem.m_ItemCount);
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCBuyLimitUpdate(byte[] RecvBuffer)
    {
        YMMMBuyLimitUpdate BuyLimitUpdate = new YMMMBuyLimitUpdate();
        if (BuyLimitUpdate.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        int ItemID = BuyLimitUpdate.m_UpdateBuyLimitInfo.m_BuyItemID;
        // Upsert keyed by item id: an existing entry has only its count and delete date updated in
        // place, while a new id stores the packet's own info object.
        if (YMUserDataManager.GetInstance().UserBuyLimitInofos.ContainsKey(ItemID))
        {
            YMPacketUserBuyLimitInfo Info = YMUserDataManager.GetInstance().UserBuyLimitInofos[ItemID];
            Info.m_BuyItemCount = BuyLimitUpdate.m_UpdateBuyLimitInfo.m_BuyItemCount;
            Info.m_DeleteDate = BuyLimitUpdate.m_UpdateBuyLimitInfo.m_DeleteDate;
        }
        else
        {
            YMUserDataManager.GetInstance().UserBuyLimitInofos.Add(ItemID, BuyLimitUpdate.m_UpdateBuyLimitInfo);
        }
        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCTableItemUpdateAck(byte[] RecvBuffer)
    {
        YMMMTableItemUpdateAck TableItemUpdateAck = new YMMMTableItemUpdateAck();
        if (TableItemUpdateAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        YMNetworkTable.TableItemUpdateAck(TableItemUpdateAck);
        return YMResult.YMR_SUCCEEDED;
    }


    // 주간 랭킹 초기화
    YMResult MMSCResetWeekRank(byte[] RecvBuffer)
    {
        YMMMPacketResetWeekRank ResetWeekRank = new YMMMPacketResetWeekRank();
        if (ResetWeekRank.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        // Raises the reset flag and zeroes the local week score.
        YMUserDataManager.GetInstance().IsResertWeekScore = true;
        YMUserDataManager.GetInstance().UserInfo.WeekScore = 0;

        return YMResult.YMR_SUCCEEDED;
    }

    YMResult MMSCUserBuddyDeleteAck(byte[] RecvBuffer)
    {
        YMMMPacketBuddyDeleteAck BuddyDeleteAck = new YMMMPacketBuddyDeleteAck();
        if (BuddyDeleteAck.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }
        YMBuddyManager.GetInstance().DBBuddyDelete(BuddyDeleteAck);
        return YMResult.YMR_SUCCEEDED;
    }
    YMResult MMSCWebRewardMailItem(byte[] RecvBuffer)
    {
        YMMMWebRewardMailItem WebRewardMailItem = new YMMMWebRewardMailItem();
        if (WebRewardMailItem.ReadPacket(RecvBuffer) == false)
        {
            return YMResult.YMR_ERROR;
        }

        // Adds a single mail and shows the notice in any scene, unlike MMSCReceivedMails, which
        // shows it only in the game scene.
        YMMailManager.GetInstance().AddMail(WebRewardMailItem.m_MailInfo, true);
        YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9015, "보상 메일을 받았습니다.\n 메일함을 확인하세요", YMLanguageType.Language), false);
        return YMResult.YMR_SUCCEEDED;
    }
}
