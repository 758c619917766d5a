/*
 * Holds ranking data received from the server. YMUserRankingInfo is one row of a ranking list, and
 * YMRankingInfo is a whole ranking of one type with the player's own rank and score, its
 * timestamps and the rows in rank order.
 */
using System;
using System.Collections.Generic;
using YMPacket;

public class YMUserRankingInfo
{
    public int Rank;
    public YMUSN USN;
    public string NickName;
    public short Level;
    public Int64 Score;
    public short HighDepth;
    public int PlayTime;
    public int SelectAchivementID;

    /// <summary>
    /// Copies every field from Src; NickName then refers to the same string as the source.
    /// </summary>
    public void Copy(YMUserRankingInfo Src)
    {
        Rank = Src.Rank;
        USN = Src.USN;
        NickName = Src.NickName;
        Level = Src.Level;
        Score = Src.Score;
        HighDepth = Src.HighDepth;
        PlayTime = Src.PlayTime;
        SelectAchivementID = Src.SelectAchivementID;
    }
}





public class YMRankingInfo
{
    public YMRankType RankType;
    
    public DateTime RankDataTime = new DateTime();            // 랭킹 타입에 대한 시간

    public Int32 MyRank = 0;                                    // 내 순위

    public Int64 MyScore = 0;                                  // 리스트에 없을 경우 보여줄 내 정보

    public DateTime ResetTime = new DateTime();                // 리셋 타임

    public DateTime LastUpdateTime = new DateTime();          // 업데이트 한 시점

    public List<YMUserRankingInfo> Ranks = new List<YMUserRankingInfo>();

    public YMRankingInfo(YMRankType InRankType)
    {
        RankType = InRankType;
    }
}
