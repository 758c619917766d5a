/*
 * Ranking window with a total tab and a weekly tab. RequestRank asks the server for a list unless
 * YMRankingManager reports its delay is still running. In that case it redraws from the manager's
 * stored data. Server replies go to the manager. The popup's two redraw handlers are registered on
 * the manager's RankingChange and WeekRankingChange in Initialize and removed in DestoryPopup.
 * Each redraw rebuilds the player's own row and a pooled list of rows and switches which tab
 * container is visible. The weekly redraw also sets the reset time that Update shows as a
 * countdown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMCommonDLL;
using YMDebugDLL;
using YMPacket;

public class YMUIRankPopup : YMUIPopup 
{
	private YMUIRankPopupInfo _UIPopupInfo;

	public UILabel TitleLabel;
	public GameObject ItemObjetPrefab;
	public UIGrid RankParentObject;
	public UIGrid WeekRankParentObject;

	public UILabel RankUpdateTimeTextLabel; // 순위 집계 시간

	public YMUIRankItemObject MyRankItemObject;
	public YMUIButtonObject RankRewardButton;

	// 전체랭킹 주간랭킹 구분용
	public GameObject TotalRankItems;
	public GameObject WeekRankItems;

	// 주간 랭킹 보상 시간
	public UILabel WeekRankRewardTime;

	/// <summary>
	/// DateTime.MinValue means there is no countdown (the total tab); the weekly redraw sets the
	/// real value.
	/// </summary>
	private DateTime _ResetTime;
	/// <summary>
	/// Seconds until the next countdown refresh; it starts at 0, so the first frame updates the
	/// label.
	/// </summary>
	private float _UpdateDelayTime;

	/// <summary>
	/// Row pools, one per tab, kept across redraws so that rows are reused rather than created
	/// again.
	/// </summary>
	private List<YMUIRankItemObject> _CreatedRankObject = new List<YMUIRankItemObject>();
	private List<YMUIRankItemObject> _CreatedWeekRankObject = new List<YMUIRankItemObject>();
	private YMUserRankingInfo _MyRankInfo = new YMUserRankingInfo();
	
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);

		_UIPopupInfo = UIPopupInfo as YMUIRankPopupInfo;

		RankUpdateTimeTextLabel.text = "-";

		RequestRank(YMRankType.YMRANK_TOTAL);

		// Must be paired with the removals in DestoryPopup, or the manager would keep calling into
		// a destroyed popup.
		EventDelegate.Add(YMRankingManager.GetInstance().RankingChange, UpdateTotalRankItems);
		EventDelegate.Add(YMRankingManager.GetInstance().WeekRankingChange, UpdateWeekRankItems);
	}

	protected override void DestoryPopup()
	{
		EventDelegate.Remove(YMRankingManager.GetInstance().RankingChange, UpdateTotalRankItems);
		EventDelegate.Remove(YMRankingManager.GetInstance().WeekRankingChange, UpdateWeekRankItems);

		base.DestoryPopup();
	}
		
	void RequestRank(YMRankType RankType)
	{
		// While the manager's delay is running no packet is sent. A type value of 0 is redrawn as
		// the total list and any other value as the weekly list.
		if(YMRankingManager.GetInstance().IsDelayTime(RankType) == false)
		{
			YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
			
			YMMMPacketRankListReq PacketReq = new YMMMPacketRankListReq();
			PacketReq.m_RankType = (byte)RankType;
			YMMMPacketRankListAck PacketAck = new YMMMPacketRankListAck();
			
			MonoSingleton<YMMMServer>.Instance.Send(PacketReq, PacketAck, RankListAck);
		}
		else
		{
			if((int) RankType == 0)
			{
				UpdateTotalRankItems();
			}
			else
			{
				UpdateWeekRankItems();
			}
		}
	}

	void Update()
	{
		UpdateResetTime();
	}

	void UpdateResetTime()
	{
		// Throttles label updates to once per second: the label is refreshed only when the timer
		// reaches zero, then the timer is reset to 1.
		_UpdateDelayTime -= Time.deltaTime;

		if(_UpdateDelayTime > 0)
		{
			return;
		}

		if(_ResetTime != DateTime.MinValue)
		{
			TimeSpan timeSpan = _ResetTime - DateTime.Now;

			// A reset time already in the past shows all zeros instead of negative parts.
			// Otherwise the components are shown, so 1 day 2:03:04 remaining prints 1, 2, 3, 4.
			if(timeSpan.TotalSeconds < 0)
			{
				WeekRankRewardTime.text = string.Format(YMDataManager.GetInstance().GetString(1759, "(주간 랭킹 보상 남은 시간 : {0}일 {1}시 {2}분 {3}초)", YMLanguageType.Language), 0, 0, 0, 0);
			}
			else
			{
				WeekRankRewardTime.text = string.Format(YMDataManager.GetInstance().GetString(1759, "(주간 랭킹 보상 남은 시간 : {0}일 {1}시 {2}분 {3}초)", YMLanguageType.Language), timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			}
		}

		_UpdateDelayTime = 1.0f;
	}

	public void TotalRankClick()
	{
		YMDebug.Log(YMLogType.YMLT_DEBUG, "TotalRankClick");
		RequestRank(YMRankType.YMRANK_TOTAL);
	}
	
	public void WeekRankClick()
	{
		YMDebug.Log(YMLogType.YMLT_DEBUG, "WeekRankClick");
		RequestRank(YMRankType.YMRANK_WEEKLY);
	}

	
	void RankListAck(Boolean TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);

		// A timeout schedules a later retry through YMMMTimeOut and leaves the current rows
		// unchanged.
		if(TimeOut)
		{
			YMMMTimeOut.AddScheduleRank();
			return;
		}

		YMMMPacketRankListAck PacketAck = PacketBase as YMMMPacketRankListAck;
		YMRankingManager.GetInstance().InitializeRankList(PacketAck);
	}
		
	void UpdateTotalRankItems()
	{
		YMRankingInfo RankInfo = YMRankingManager.GetInstance().GetRankInfo(YMRankType.YMRANK_TOTAL);
		
		// 랭킹 표시 내용 업데이ㅡ
		UpdateRank(RankInfo);
		
		// Label 처리
		UpdateRankItems(ref _CreatedRankObject, RankParentObject, RankInfo);
		
		// Clearing the reset time stops the countdown from being rewritten while the total tab is
		// shown.
		_ResetTime = DateTime.MinValue;

		
		TotalRankItems.SetActive(true);
		WeekRankItems.SetActive(false);
	}
	
	void UpdateWeekRankItems()
	{
		YMRankingInfo RankInfo = YMRankingManager.GetInstance().GetRankInfo(YMRankType.YMRANK_WEEKLY);
		
		// 랭킹 표시 내용 업데이ㅡ
		UpdateRank(RankInfo);
		
		// Label 처리
		UpdateRankItems(ref _CreatedWeekRankObject, WeekRankParentObject, RankInfo);
		
		_ResetTime = RankInfo.ResetTime;

		TotalRankItems.SetActive(false);
		WeekRankItems.SetActive(true);
	}

    /// <summary>
    /// Builds the own row from local user data first. If the list contains an entry whose USN
    /// matches the user's, that entry's data is copied over the local values. The collection time
    /// is shown as zero-padded hour and minute, so 9:05 prints "09" and "05".
    /// </summary>
    void UpdateRank(YMRankingInfo RankingInfo)
    {
        _MyRankInfo.Rank = RankingInfo.MyRank;

        _MyRankInfo.USN = YMUserDataManager.GetInstance().UserInfo.USN;
        _MyRankInfo.NickName = YMUserDataManager.GetInstance().UserInfo.NickName;
        _MyRankInfo.Level = (short)YMUserDataManager.GetInstance().UserInfo.Level;
        _MyRankInfo.Score = RankingInfo.MyScore;
		_MyRankInfo.HighDepth = (short)YMUserDataManager.GetInstance().UserInfo.HighDepth;
		_MyRankInfo.PlayTime = YMUserDataManager.GetInstance().UserInfo.PlayTime;
		_MyRankInfo.SelectAchivementID = YMUserDataManager.GetInstance().UserInfo.SelectAchivementID;
        int hour = RankingInfo.RankDataTime.Hour;
        int minute = RankingInfo.RankDataTime.Minute;
        RankUpdateTimeTextLabel.text = string.Format(YMDataManager.GetInstance().GetString(1753, "순위 집계 시간 : {0:D2}시 {1:D2}분", YMLanguageType.Language), hour, minute);
       
		for(int i =0; i < RankingInfo.Ranks.Count; i++)
		{
			if(RankingInfo.Ranks[i].USN == (YMUSN)YMUserDataManager.GetInstance().USN)
			{
				_MyRankInfo.Copy(RankingInfo.Ranks[i]);
				break;
			}
		}

		MyRankItemObject.Initialize(true, 0, this, _MyRankInfo);
    }

    /// <summary>
    /// Hides every pooled row, then fills rows in order, reusing existing ones and creating new
    /// ones only past the end of the pool. With 5 pooled rows and 3 valid entries, rows 0 to 2 are
    /// refreshed and rows 3 and 4 stay hidden.
    /// </summary>
    void UpdateRankItems(ref List<YMUIRankItemObject> CreatedObject, UIGrid ParentObject, YMRankingInfo RankingInfo)
    {
        for (int i = 0; i < CreatedObject.Count; i++)
        {
            CreatedObject[i].gameObject.SetActive(false);
        }

        List<YMUserRankingInfo> RankingInfos = RankingInfo.Ranks;

        int index = 0;

        for (int i = 0; i < RankingInfos.Count; i++)
        {
            // 정보가 없는 랭킹은 건너뜀
            if ((long)RankingInfos[i].USN <= 0) continue;

			if(index >= CreatedObject.Count)
			{
            	GameObject ItemObject = NGUITools.AddChild(ParentObject.gameObject, ItemObjetPrefab);
            	YMUIRankItemObject UIRankItem = ItemObject.GetComponent<YMUIRankItemObject>(); // 이때 기억은 다른 인스턴스 객체이다. 클래스에서 받아오는 것이 아니다.
            	UIRankItem.Initialize(false, index, this, RankingInfos[i]);
            	CreatedObject.Add(UIRankItem);
			}
			else
			{
				CreatedObject[index].gameObject.SetActive(true);
				CreatedObject[index].Initialize(false, index, this, RankingInfos[i]);
			}

			index++;
        }
        
        // Lays out the grid again after rows have been shown, hidden or added.
        ParentObject.Reposition();
    }
	
	public void RankRewardClick()
	{
		YMDebug.Log(YMLogType.YMLT_DEBUG, "RankRewardClick");
		YMUIRankRewardPopupInfo UIPopupInfo = new YMUIRankRewardPopupInfo();
		YMUIPopupManager.GetInstance().Popup(UIPopupInfo);
	}
}
