/*
 * Keeps the client's copy of the total and weekly rankings and announces changes to them.
 * InitializeRankList takes a rank list reply from the server, rebuilds the matching YMRankingInfo
 * and then runs the delegate list registered for that ranking type. IsDelayTime lets callers skip
 * a new request within a minute of the last rebuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class YMRankingManager : YMManager
{
	private static YMRankingManager instance = null;

	/// <summary>
	/// Handlers added here run after each successful rebuild: the first list for the total ranking,
	/// the second for the weekly one.
	/// </summary>
	public List<EventDelegate> RankingChange = new List<EventDelegate>();
	public List<EventDelegate> WeekRankingChange = new List<EventDelegate>();


	// 랭킹 정보.

	YMRankingInfo _TotalRankInfo = new YMRankingInfo(YMPacket.YMRankType.YMRANK_TOTAL);

	YMRankingInfo _WeekRankInfo = new YMRankingInfo(YMPacket.YMRankType.YMRANK_WEEKLY);


	
	
	public YMRankingManager()
	{
		instance = this;
	}


	public static YMRankingManager GetInstance()
	{
		if (null == instance)
		{
			Debug.LogError ("New YMRankingManager()");			
		}
		
		return instance;
	}
	
	public override bool Initialize()
	{
        



		return true;
	}




    /// <summary>
    /// Any type other than total, including any other value cast from a packet, returns the weekly
    /// info.
    /// </summary>
    public YMRankingInfo GetRankInfo(YMPacket.YMRankType RankType)
    {
        if (YMPacket.YMRankType.YMRANK_TOTAL == RankType)
        {
            return _TotalRankInfo;
        }
        else
        {
            return _WeekRankInfo;
        }
    }


    /// <summary>
    /// True while fewer than 60 seconds have passed since the last rebuild. Before any rebuild
    /// LastUpdateTime holds the DateTime default, so the elapsed time is very large and the result
    /// is false.
    /// </summary>
    public bool IsDelayTime(YMPacket.YMRankType RankType)
    {
        YMRankingInfo RankInfo = GetRankInfo(RankType);

        if (null == RankInfo)
        {
            return true;
        }

        if ((DateTime.Now - RankInfo.LastUpdateTime).TotalSeconds < 60)
        {
            return true;
        }

        return false;
    }

    public void InitializeRankList(YMPacket.YMMMPacketRankListAck MMPacketRankListAck)
    {
        if (YMPacket.YMMMPacketRankListAck.YMMMPacketResultType.SUCCESS != MMPacketRankListAck.m_Result)
        {
            return;
        }


        YMRankingInfo RankInfo = GetRankInfo((YMPacket.YMRankType)MMPacketRankListAck.m_RankType);

        if (null == RankInfo)
        {
            return;
        }

        // The rows are cleared before the list is filled again, so entries from an earlier reply
        // never mix with new ones.
        RankInfo.Ranks.Clear();


        RankInfo.LastUpdateTime = DateTime.Now;


        RankInfo.MyScore = MMPacketRankListAck.m_Score;
        RankInfo.MyRank = MMPacketRankListAck.m_UserRank;


        // Server timestamps are converted and then shifted by the server offset held by the user
        // data manager. ResetTime changes only when the packet carries a positive value; otherwise
        // the earlier value stays.
        RankInfo.RankDataTime = YMGlobalFunc.YMInt64ToDateTime(MMPacketRankListAck.m_TopRankDataTime);
        RankInfo.RankDataTime += YMUserDataManager.GetInstance().GetServerOffectTime();


        if (MMPacketRankListAck.m_ResetTime > 0)
        {
            RankInfo.ResetTime = YMGlobalFunc.YMInt64ToDateTime(MMPacketRankListAck.m_ResetTime);
            RankInfo.ResetTime += YMUserDataManager.GetInstance().GetServerOffectTime();
        }

        // Rank numbers come from list order: the first entry becomes rank 1 and the fifth becomes
        // rank 5.
        for (int n = 0; n < MMPacketRankListAck.m_RankInfos.Count; ++n)
        {
            YMPacket.YMPacketRankInfo RankInfo2 = MMPacketRankListAck.m_RankInfos[n];

            AddRankInfo(RankInfo, n + 1, RankInfo2);
        }

        if (YMPacket.YMRankType.YMRANK_TOTAL == RankInfo.RankType)
        {
            if (EventDelegate.IsValid(RankingChange))
            {
                // Delegate 처리
                EventDelegate.Execute(RankingChange);
            }
        }
        else
        {
            if (EventDelegate.IsValid(WeekRankingChange))
            {
                // Delegate 처리
                EventDelegate.Execute(WeekRankingChange);
            }

        }
    }


    private void AddRankInfo(YMRankingInfo RankInfo, int Rank, YMPacket.YMPacketRankInfo PacketRankInfo)
    {
        YMUserRankingInfo UserRankInfo = new YMUserRankingInfo();
        UserRankInfo.Rank = Rank;
        UserRankInfo.USN = PacketRankInfo.USN;
        UserRankInfo.NickName = PacketRankInfo.NickName;
        UserRankInfo.Level = PacketRankInfo.Level;
        UserRankInfo.Score = PacketRankInfo.Score;
        UserRankInfo.HighDepth = PacketRankInfo.HighDepth;
        UserRankInfo.PlayTime = PacketRankInfo.PlayTime;
        UserRankInfo.SelectAchivementID = PacketRankInfo.SelectAchivementID;
        

        RankInfo.Ranks.Add(UserRankInfo);
    }
}
