using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Queues server requests; each group sits between showing and hiding the waiting message, so the
/// message stays up until the last request in the group.
/// </summary>
public class YMMMTimeOut
{
	/// <summary>
	/// 저장 TCP 스케줄
	/// </summary>
	public static void AddScheduleSave()
	{
		// 서버 대기 메시지 보여주기
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
		
		// 저장
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.Save);

        // 서버 대기 메시지 비활성화
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
	}

    /// <summary>
    /// 유저 정보 TCP 스케줄
    /// </summary>
    public static void AddScheduleUserInfo()
    {
        // Show must be queued before the request and hide after it; queued in another order, the
        // message would close early or stay up.
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UserInfo);
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
    }

	/// <summary>
	/// 유저 아이템 리스트 TCP 스케줄
	/// </summary>
	public static void AddScheduleUserItemList()
	{
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UserItemList);
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
	}
	
	/// <summary>
	/// 유저 캐릭터 리스트 TCP 스케줄
	/// </summary>
	public static void AddScheduleCharacterList()
	{
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UserCharacterList);
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
	}
	
	/// <summary>
	/// 유저 랭킹 리스트 TCP 스케줄
	/// </summary>
	public static void AddScheduleRank()
	{
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UserRank);
		YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
	}

    /// <summary>
    /// 유저 몬스터 리스트 TCP 스케줄
    /// </summary>
    public static void AddScheduleUserMonsterList()
    {
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.UserMonster);
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
    }

    /// <summary>
    /// 스케줄 List
    /// </summary>
    /// <param name="List"></param>
    public static void AddScheduleList(List<YMNetPacketSchedule> List)
    {
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageVisible);
        // Requests run in list order; an empty list still queues the show and hide steps.
        for (int Count = 0; Count < List.Count; ++Count)
        {
            YMMMNetUnitySchedule.AddSchedule(List[Count]);
        }
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.ServerWattingMessageDisable);
    }

    /// <summary>
    /// 방만들기 TCP 스케줄
    /// </summary>
    public static void AddScheduleChageMap()
    {
        // 방만들기
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.CreateRoom);

        // 선택한 광산으로 이동
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.SelectMap);

        // 게임 시작~
        YMMMNetUnitySchedule.AddSchedule(YMNetPacketSchedule.StartGame);
    }
}
