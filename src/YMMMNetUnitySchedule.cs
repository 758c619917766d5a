using UnityEngine;
using System.Collections.Generic;
using YMPacket;
using YMDebugDLL;

/// <summary>
/// The steps of the MM request queue.
/// </summary>
public enum YMNetPacketSchedule
{
    ServerTime,
    UserInfo,
    UserCharacterList,
    UserItemList,
    UserMailList,
    UserMapScoreList,
    UserReceivedQuestList,
    BuddyList,
    UnusedItem,
    UserCounterList,
    UserBuyLimitList,
    ItemTableUpdateList,
    UserBank,
    ServerSetting,
    CreateRoom,
    SelectMap,
    StartGame,
    UserRank,
    UserMonster,
    Save,
    ServerWattingMessageVisible,
    ServerWattingMessageDisable,
}

/// <summary>
/// Runs the queued MM requests one at a time, in order. A request step sends its request with its
/// YMUserDataReceiver handler as the ack callback, and that handler ends the step with
/// SetSucceedSchedule, or SetFailedSchedule(delay) to send it again after the delay. Steps wait
/// while the MM server is not connected and logged in, except showing the waiting message, so a
/// step queued offline runs once the connection is back.
/// </summary>
public class YMMMNetUnitySchedule : MonoBehaviour
{
    public static YMMMNetUnitySchedule Instance { get; private set; }

    private List<YMNetPacketSchedule> _Schedules = new List<YMNetPacketSchedule>();
    private bool _IsWaitting = false;
    private float _DelayTime = 0.0f;

    /// <summary>
    /// What the login screen shows while the schedule loads the user's data.
    /// </summary>
    public string StateString
    {
        get { return YMUserDataReceiver.CurrentMessage ?? string.Empty; }
    }

    public static void AddSchedule(YMNetPacketSchedule Schedule)
    {
        if (Instance == null)
        {
            GameObject ScheduleObject = new GameObject("YMMMNetUnitySchedule");
            DontDestroyOnLoad(ScheduleObject);
            Instance = ScheduleObject.AddComponent<YMMMNetUnitySchedule>();
        }

        Instance._Schedules.Add(Schedule);
    }

    /// <summary>
    /// The request in flight is lost with the connection; its step is sent again once the server
    /// is back.
    /// </summary>
    public static void ResetWaitting()
    {
        if (Instance == null)
        {
            return;
        }

        Instance._IsWaitting = false;
    }

    public void SetSucceedSchedule()
    {
        if (_IsWaitting == false)
        {
            return;
        }

        _IsWaitting = false;
        _Schedules.RemoveAt(0);
    }

    public void SetFailedSchedule(float DelayTime)
    {
        if (_IsWaitting == false)
        {
            return;
        }

        YMDebug.Log(YMLogType.NETWORK, "Schedule failed: " + _Schedules[0] + ", again in " + DelayTime + "s");
        _IsWaitting = false;
        _DelayTime = DelayTime;
    }

    /// <summary>
    /// After a relogin the server no longer holds the player's room: the room of the current map
    /// is made again, unless the queue is still on its way to making one.
    /// </summary>
    public void ReconnectProcessRoom()
    {
        if (_Schedules.Contains(YMNetPacketSchedule.CreateRoom))
        {
            return;
        }

        if (YMRoomManager.GetInstance().GetMapIndex() > 0)
        {
            YMRoomManager.GetInstance().NextMapIndex = YMRoomManager.GetInstance().GetMapIndex();
        }
        YMMMTimeOut.AddScheduleChageMap();
    }

    void Update()
    {
        if (_DelayTime > 0.0f)
        {
            _DelayTime -= Time.deltaTime;
            return;
        }

        if (_IsWaitting || _Schedules.Count <= 0)
        {
            return;
        }

        YMNetPacketSchedule Schedule = _Schedules[0];
        YMMMServer Server = MonoSingleton<YMMMServer>.Instance;
        if (Schedule != YMNetPacketSchedule.ServerWattingMessageVisible &&
            (Server.IsConnected() == false || Server.IsLoginCompletion == false))
        {
            return;
        }

        _IsWaitting = true;
        RunSchedule(Schedule);
    }

    void RunSchedule(YMNetPacketSchedule Schedule)
    {
        YMMMServer Server = MonoSingleton<YMMMServer>.Instance;
        switch (Schedule)
        {
            case YMNetPacketSchedule.ServerTime:
                Server.Send(new YMMMPacketServerTimeReq(), new YMMMPacketServerTime(), YMUserDataReceiver.MM_SCServerTime);
                break;
            case YMNetPacketSchedule.UserInfo:
                Server.Send(new YMMMPacketUserInfoReq(), new YMMMPacketUserInfo(), YMUserDataReceiver.MM_SCUserInfo);
                break;
            case YMNetPacketSchedule.UserCharacterList:
                Server.Send(new YMMMPacketCharacterListReq(), new YMMMPacketUserCharacterList(), YMUserDataReceiver.MM_SCUserCharacterList);
                break;
            case YMNetPacketSchedule.UserItemList:
                Server.Send(new YMMMPacketItemListReq(), new YMMMPacketUserItemList(), YMUserDataReceiver.MM_SCUserItemList);
                break;
            case YMNetPacketSchedule.UserMailList:
                Server.Send(new YMMMPacketMailListReq(), new YMMMPacketUserMailList(), YMUserDataReceiver.MM_SCUserMailList);
                break;
            case YMNetPacketSchedule.UserMapScoreList:
                Server.Send(new YMMMPacketUserMapListReq(), new YMMMPacketUserMapInfoList(), YMUserDataReceiver.MM_SCUserMapList);
                break;
            case YMNetPacketSchedule.UserReceivedQuestList:
                Server.Send(new YMMMPacketUserReceivedQuestListReq(), new YMMMPacketReceivedQuestList(), YMUserDataReceiver.MM_SCReceivedQuestList);
                break;
            case YMNetPacketSchedule.BuddyList:
                Server.Send(new YMMMPacketUserBuddyListReq(), new YMMMPacketUserBuddyListAck(), YMUserDataReceiver.MM_UserBuddyListAck);
                break;
            case YMNetPacketSchedule.UnusedItem:
                Server.Send(new YMMMPacketUnusedItemReq(), new YMMMPacketGoogleUnusedItemAck(), YMUserDataReceiver.MM_SCGoogleUnusedItemAck);
                break;
            case YMNetPacketSchedule.UserCounterList:
                Server.Send(new YMMMPacketUserCounterListReq(), new YMMMPacketUserCounterListAck(), YMUserDataReceiver.MM_UserCounterListAck);
                break;
            case YMNetPacketSchedule.UserBuyLimitList:
                Server.Send(new YMMMBuyLimitListReq(), new YMMMBuyLimitListAck(), YMUserDataReceiver.MM_UserBuyLimitListAck);
                break;
            case YMNetPacketSchedule.ItemTableUpdateList:
                Server.Send(new YMMMTableItemUpdateReq(), new YMMMTableItemUpdateAck(), YMUserDataReceiver.MM_ItemTableUpdateListAck);
                break;
            case YMNetPacketSchedule.UserBank:
                Server.Send(new YMMMPacketUserBankListReq(), new YMMMPacketUserBankListAck(), YMUserDataReceiver.MM_UserBankListAck);
                break;
            case YMNetPacketSchedule.ServerSetting:
                Server.Send(new YMMMPacketServerSettingReq(), new YMMMPacketServerSettingAck(), YMUserDataReceiver.MM_ServerSettingAck);
                break;
            case YMNetPacketSchedule.CreateRoom:
                YMMMPacketCreateRoom CreateRoom = new YMMMPacketCreateRoom();
                CreateRoom.m_MapIndex = YMRoomManager.GetInstance().NextMapIndex;
                Server.Send(CreateRoom, new YMMMPacketCreateRoomResult(), YMUserDataReceiver.MM_SCCreateRoomResult);
                break;
            case YMNetPacketSchedule.SelectMap:
                YMMMPacketSelectMap SelectMap = new YMMMPacketSelectMap();
                SelectMap.m_MapIndex = YMRoomManager.GetInstance().NextMapIndex;
                Server.Send(SelectMap, new YMMMPacketSelectMapResult(), YMUserDataReceiver.MM_SCSelectMapResult);
                break;
            case YMNetPacketSchedule.StartGame:
                Server.Send(new YMMMPacketStartGame(), new YMMMPacketStartGameResult(), YMUserDataReceiver.MM_SCGameStartResult);
                break;
            case YMNetPacketSchedule.UserRank:
                YMMMPacketRankListReq RankList = new YMMMPacketRankListReq();
                RankList.m_RankType = (byte)YMRankType.YMRANK_TOTAL;
                Server.Send(RankList, new YMMMPacketRankListAck(), YMUserDataReceiver.MM_RankListAck);
                break;
            case YMNetPacketSchedule.UserMonster:
                Server.Send(new YMMMPacketUserMonsterListReq(), new YMMMPacketUserMonsterListAck(), YMUserDataReceiver.MM_UserMonsterListAck);
                break;
            case YMNetPacketSchedule.Save:
                // The save's own ack handles its answer and queues another save on a time-out, so
                // the step ends once the request is out.
                YMSaveManager.GetInstance().SaveNetworkMap();
                SetSucceedSchedule();
                break;
            case YMNetPacketSchedule.ServerWattingMessageVisible:
                YMWaitingManager.GetInstance().VisibleWaitingMessageObject(true, YMDataManager.GetInstance().GetString(404, "서버 연결중", YMLanguageType.Language));
                SetSucceedSchedule();
                break;
            case YMNetPacketSchedule.ServerWattingMessageDisable:
                YMWaitingManager.GetInstance().VisibleWaitingMessageObject(false, string.Empty);
                SetSucceedSchedule();
                break;
        }
    }
}
