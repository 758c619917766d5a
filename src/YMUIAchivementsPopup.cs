/*
 * Builds the achievements popup and, on close, may ask the server to change the user's displayed
 * achievement. Initialize gathers all achievement quests and marks the completed ones. It adds an
 * entry with no quest, sorts everything by a computed key and instantiates a completed or
 * uncompleted row prefab for each entry. Rows write their quest ID into SelectQuestID when
 * clicked, and CloseClick reads it to decide whether to close at once or to send a change request
 * whose reply closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using YMPacket;
using YMDebugDLL;
using Shared;

public class YMUIAchivementsPopup : YMUIPopup {

	public GameObject		AchivementObjectPrefab;
	public GameObject		CompleteAchivementObjectPrefab;
	public UIGrid			AchivementParentObject;
	public int				SelectQuestID = 0;

	private YMUIAchivementsInfo _UIPopupInfo;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		// -1 means no row was clicked, so CloseClick only closes; the row with no quest sets 0.
		SelectQuestID = -1;
		// 처리
		_UIPopupInfo = UIPopupInfo as YMUIAchivementsInfo;

		List<YMQuestLink> TotalAchivements = new List<YMQuestLink>();
		YMQuestManager.GetInstance().GetQuests(YMQuestKind.YMQK_ACHIEVEMENT, ref TotalAchivements);
		
		Dictionary<int, YMQuestLink> CompletedAchivements = YMQuestManager.GetInstance().GetCompletedQuests();

		List<YMAchivementInfo> NewAchivements = new List<YMAchivementInfo>();

		YMAchivementInfo EDefaultAchivementInfo = new YMAchivementInfo();
		EDefaultAchivementInfo.IsComplete = true;
		// -2000 puts this entry ahead of every completed quest whose Order is below 1000, because
		// those quests map to keys above -2000.
		EDefaultAchivementInfo.OrderIndex = -2000;
		EDefaultAchivementInfo.QuestLink = null;
		NewAchivements.Add(EDefaultAchivementInfo);

		for(int i = 0; i < TotalAchivements.Count; ++i)
		{
			YMAchivementInfo EAchivementInfo = new YMAchivementInfo();
			if(CompletedAchivements.ContainsKey(TotalAchivements[i].QuestID))
			{
				EAchivementInfo.IsComplete = true;
				// Completed quests get negative keys, so they sort before uncompleted ones with
				// non-negative Order, and a higher Order comes first among them: Order 5 gives
				// -1005, which sorts ahead of Order 2 at -1002.
				EAchivementInfo.OrderIndex = -TotalAchivements[i].QuestInfo.Order - 1000;
			} else {
				EAchivementInfo.IsComplete = false;
				EAchivementInfo.OrderIndex = TotalAchivements[i].QuestInfo.Order;
			}
			EAchivementInfo.QuestLink = TotalAchivements[i];

			NewAchivements.Add(EAchivementInfo);
		}

		NewAchivements.Sort((x,y) => x.OrderIndex.CompareTo(y.OrderIndex));

		for(int i = 0; i < NewAchivements.Count; ++i)
		{
			GameObject AchivementObject = null;
			if(NewAchivements[i].IsComplete)
			{
				AchivementObject = (GameObject)NGUITools.AddChild(AchivementParentObject.gameObject, CompleteAchivementObjectPrefab);
			} else {
				AchivementObject = (GameObject)NGUITools.AddChild(AchivementParentObject.gameObject, AchivementObjectPrefab);
			}
			
			YMUIAchivementObject UIAchivementObject = AchivementObject.GetComponent<YMUIAchivementObject>();
			if(null != UIAchivementObject)
			{
				UIAchivementObject.Initialize(this, NewAchivements[i].IsComplete, NewAchivements[i].QuestLink);
			} else {
				YMDebug.Log(YMLogType.YMLT_ERROR, "Create Object Error!! [YMUIAchivementsPopup::Initialize]");
			}
			YMGlobalFunc.SetLayerRecursively(AchivementObject, gameObject.layer);
		}
		AchivementParentObject.Reposition();

		NewAchivements.Clear();
	}

	public void CloseClick()
	{
		if( SelectQuestID < 0 )
		{
			ClosePopup();
			return;
		}

		// A value of 0 comes from the row with no quest and skips this check, so it is always
		// sent. A positive ID is sent unless its table entry has the achievement already selected;
		// an ID missing from the table is also sent.
		if( SelectQuestID > 0 )
		{
			YMQuestTable QuestTable = YMDataManager.GetInstance().GetData( YMDataTable.YMDT_QUEST ) as YMQuestTable;
			if( QuestTable == null )
			{
				ClosePopup();
				return;
			}
			
			if( QuestTable.TableData.ContainsKey( SelectQuestID ) )
			{
				if( QuestTable.TableData[ SelectQuestID ].AchievementID == YMUserDataManager.GetInstance().UserInfo.SelectAchivementID )
				{
					ClosePopup();
					return;
				}
			}
		}

		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
		YMMMChangeAppellationReq ChangeAppellationReq = new YMMMChangeAppellationReq();
		ChangeAppellationReq.m_QuestID = SelectQuestID;
		
		YMMMChangeAppellationAck ChangeAppellationAck = new YMMMChangeAppellationAck();
		YMMMServer.Instance.Send(ChangeAppellationReq, ChangeAppellationAck, ChangeAppellationAckEvent);
	}

	void ChangeAppellationAckEvent( bool TimeOut, YMPacketBase PacketBase )
	{
		// The popup closes and the waiting overlay is hidden for both a timeout and a reply.
		ClosePopup();
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		if( TimeOut == true )
		{
			YMMMTimeOut.AddScheduleUserInfo();
			return;
		}
		
		YMMMChangeAppellationAck ChangeAppellationAck = PacketBase as YMMMChangeAppellationAck;
		YMNetworkUserInfo.ChangeAppellationAck( ChangeAppellationAck );
	}
}
