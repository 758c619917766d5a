/*
 * Builds doubly linked quest chains from the quest table, then combines them with the server's
 * per-user quest state to work out which quest of each chain is current and which are completed.
 * SettingQuest must run before either packet handler, because the chain heads come from _Quests.
 * Both packet handlers rebuild the received-state map and then call UpdateCurrentQuests. That call
 * refills the active and completed maps and fires the QuestChange delegates. The getters return
 * the live dictionaries rather than copies.
 */
using UnityEngine;
using System.Collections.Generic;
using YMPacket;
using Shared;

public class YMQuestManager : YMManager
{
	/// <summary>
	/// Set by the constructor, so the most recently constructed manager is the one GetInstance
	/// returns.
	/// </summary>
	static YMQuestManager				instance;
	
	public List<EventDelegate>			QuestChange = new List<EventDelegate>();
	
	/// <summary>
	/// Holds every table quest keyed by QuestID, filled once by SettingQuest.
	/// </summary>
	Dictionary<int, YMQuestLink>		_Quests				= new Dictionary<int, YMQuestLink>();
	
	/// <summary>
	/// Holds at most one current quest per chain, limited by user level, and is rebuilt by
	/// UpdateCurrentQuests.
	/// </summary>
	Dictionary<int, YMQuestLink>		_ActiveQuest		= new Dictionary<int, YMQuestLink>();
	
	/// <summary>
	/// Per-user quest state from the server, keyed by QuestID.
	/// </summary>
	Dictionary<int, YMPacketUserQuestReceivedInfo>	_ReceivedQuestList 	= new Dictionary<int, YMPacketUserQuestReceivedInfo>();
	
	/// <summary>
	/// Holds completed chain heads plus completed links found by walking back from each active
	/// quest.
	/// </summary>
	Dictionary<int, YMQuestLink>		_CompletedQuests	= new Dictionary<int, YMQuestLink>();
	
	public YMQuestManager()
	{
		instance = this;
	}
	
	/// <summary>
	/// Never creates an instance; until the constructor has run, it logs an error and returns null.
	/// </summary>
	public static YMQuestManager GetInstance()
	{
		if(instance == null)
		{
			Debug.LogError("New YMQuestManager()");
		}
		return instance;
	}
	
	public override bool Initialize()
	{
		return true;
	}
	
	public bool SettingQuest()
	{
		YMQuestTable QuestTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_QUEST) as YMQuestTable;
		if(QuestTable == null)
		{
			return false;
		}
		
		foreach(KeyValuePair<int, YMQuestTable.YMQuestTableData> Pair in QuestTable.TableData)
		{
			YMQuestLink QuestLink = new YMQuestLink();
			QuestLink.QuestID = Pair.Value.QuestID;
			QuestLink.QuestInfo = Pair.Value;
			
			// Dictionary.Add throws on a repeated QuestID, so this method can run only once per
			// manager.
			_Quests.Add(QuestLink.QuestID, QuestLink);
		}
		
		// The second pass links each quest to the quest its QuestLinkID names. A link of 0 or
		// less, or to an ID not in the table, ends the chain. If two quests name the same next
		// quest, the last one iterated becomes its parent.
		foreach(KeyValuePair<int, YMQuestLink> Pair in _Quests)
		{	
			if(Pair.Value.QuestInfo.QuestLinkID > 0)
			{
				if(_Quests.ContainsKey(Pair.Value.QuestInfo.QuestLinkID))
				{
					Pair.Value.NextQuest = _Quests[Pair.Value.QuestInfo.QuestLinkID];
					_Quests[Pair.Value.QuestInfo.QuestLinkID].ParentQuest = Pair.Value;
				}
			}
		}
		return true;
	}
	
	public void UpdateCurrentQuests()
	{
		// Both maps are cleared in place, so dictionaries handed out earlier by the getters change
		// too.
		_ActiveQuest.Clear();
		_CompletedQuests.Clear();
		
		List<YMQuestLink> FirstQuest = new List<YMQuestLink>();
		GetFirstQuests(ref FirstQuest);
		
		// Chain heads already marked complete are recorded before the active pass.
		for(int i = 0; i < FirstQuest.Count; i++)
		{
			YMPacketUserQuestReceivedInfo UserQuestInfo = GetUserQuestInfo(FirstQuest[i].QuestID);
			if(UserQuestInfo == null)
			{
				continue;
			}
			if(UserQuestInfo.IsComplate == true)
			{
				_CompletedQuests.Add(FirstQuest[i].QuestID, FirstQuest[i]);
			}
		}
		
		int UserLevel = (short)YMUserDataManager.GetInstance().UserInfo.Level;
		for(int i = 0; i < FirstQuest.Count; i++)
		{
			YMQuestLink CurrentQuestLink = GetCurrentQuest(FirstQuest[i]);
			if(CurrentQuestLink == null)
			{
				continue;
			}
			
			if( UserLevel < CurrentQuestLink.QuestInfo.LevelLimit)
			{
				continue;
			}
			
			// This guard keeps Add from throwing when two heads resolve to the same current quest.
			if(_ActiveQuest.ContainsKey(CurrentQuestLink.QuestID))
			{
				continue;
			}
			
			_ActiveQuest.Add(CurrentQuestLink.QuestID, CurrentQuestLink);
			// Walks back through ParentQuest from the active quest, adding the completed links to
			// the same completed map.
			CheckCompleteQuest(false, CurrentQuestLink, ref _CompletedQuests);
		}
		
		if(EventDelegate.IsValid(QuestChange))
		{
			EventDelegate.Execute(QuestChange);
		}
	}
	
	/// <summary>
	/// Returns the first link along the chain that has server state. If that quest is complete and
	/// its reward received, the result is its successor, which is null at the chain end; otherwise
	/// it is that link itself. With no state anywhere in the chain, the head is returned. Example:
	/// for A→B→C where only A has state, complete and received, the result is B.
	/// </summary>
	YMQuestLink GetCurrentQuest(YMQuestLink QuestLink)
	{
		for(YMQuestLink iQuestLink = QuestLink; iQuestLink != null; iQuestLink = iQuestLink.NextQuest)
		{
			YMPacketUserQuestReceivedInfo UserQuestInfo = GetUserQuestInfo(iQuestLink.QuestID);
			if(UserQuestInfo != null)
			{
				if(UserQuestInfo.IsComplate == true && UserQuestInfo.IsReceivedItem == true)
				{
					return iQuestLink.NextQuest;
				}
				return iQuestLink;
			}
		}
		return QuestLink;
	}
	
	/// <summary>
	/// Recurses toward the chain head. Once Completed is true, every ancestor is added. Until then,
	/// links without state are passed over, and the first link with state switches the flag to true
	/// and is added only if complete. Membership is checked on _CompletedQuests while additions go
	/// to the ref argument; in the shown call both are the same dictionary.
	/// </summary>
	void CheckCompleteQuest(bool Completed, YMQuestLink QuestLink, ref Dictionary<int, YMQuestLink> CompletedQuests)
	{
		if(QuestLink == null)
		{
			return;
		}
		
		if(Completed == true)
		{
			if(_CompletedQuests.ContainsKey(QuestLink.QuestID) == false)
			{
				CompletedQuests.Add(QuestLink.QuestID, QuestLink);
			}
			
			CheckCompleteQuest(Completed, QuestLink.ParentQuest, ref CompletedQuests);
		}
		else
		{
			YMPacketUserQuestReceivedInfo UserQuestInfo = GetUserQuestInfo(QuestLink.QuestID);
			if(UserQuestInfo == null)
			{
				CheckCompleteQuest(Completed, QuestLink.ParentQuest, ref CompletedQuests);
			}
			else 
			{
				if(UserQuestInfo.IsComplate == true && _CompletedQuests.ContainsKey(QuestLink.QuestID) == false)
				{
					CompletedQuests.Add(QuestLink.QuestID, QuestLink);
				}
				CheckCompleteQuest(true, QuestLink.ParentQuest, ref CompletedQuests);
			}
		}
	}

	/// <summary>
	/// Appends the active quests that have no parent; it does not clear the list, and it always
	/// returns true.
	/// </summary>
	public bool GetFirstQuests(ref List<YMQuestLink> FirstQuests)
	{
		foreach(KeyValuePair<int, YMQuestLink> Pair in _Quests)
		{
			if(Pair.Value.ParentQuest == null && Pair.Value.QuestInfo.IsActive == true)
			{
				FirstQuests.Add(Pair.Value);
			}
		}
		return true;
	}
	
	/// <summary>
	/// Appends every active quest of the given kind without clearing the list; it always returns
	/// true.
	/// </summary>
	public bool GetQuests(YMQuestKind QuestKind, ref List<YMQuestLink> Quests)
	{
		foreach(KeyValuePair<int, YMQuestLink> Pair in _Quests)
		{
			if(Pair.Value.QuestInfo.QuestKind == QuestKind && Pair.Value.QuestInfo.IsActive == true)
			{
				Quests.Add(Pair.Value);
			}
		}
		return true;
	}
	
	public override void Terminate()
	{
	}
	
	public YMPacketUserQuestReceivedInfo GetUserQuestInfo(int QuestID)
	{
		if(_ReceivedQuestList.ContainsKey(QuestID))
		{
			return _ReceivedQuestList[QuestID];
		}
		return null;
	}
	
	/// <summary>
	/// Replaces all per-user state with the packet's list; a QuestID repeated within the packet
	/// makes Add throw.
	/// </summary>
	public void InitializeReceivedQuestList(YMMMPacketReceivedQuestList MMPacketReceivedQuestList)
	{
		_ReceivedQuestList.Clear();
		
		for(int i = 0; i < MMPacketReceivedQuestList.m_UserQuestReceivedInfo.Count; i++)
		{
			_ReceivedQuestList.Add(MMPacketReceivedQuestList.m_UserQuestReceivedInfo[i].QuestID, MMPacketReceivedQuestList.m_UserQuestReceivedInfo[i]);
		}
		
		UpdateCurrentQuests();
	}
	
	public void ReceivedQuestUpdate(YMMMPacketReceivedQuestUpdate MMPacketReceivedQuestUpdate)
	{
		for(int i = 0; i < MMPacketReceivedQuestUpdate.m_UpdateUserQuestInfos.Count; i++)
		{
			YMPacketUpdaqteUserQuestInfo UpdateInfo = MMPacketReceivedQuestUpdate.m_UpdateUserQuestInfos[i];
			// The entry under UpdateQuestID is dropped, and the new state is stored under its own
			// QuestID, which may differ from the one it replaces.
			int OldQuestID = UpdateInfo.UpdateQuestID;
			if(_ReceivedQuestList.ContainsKey(OldQuestID))
			{
				_ReceivedQuestList.Remove(OldQuestID);
			}
			
			YMPacketUserQuestReceivedInfo UpdateQuestInfo = UpdateInfo.UserQuestReceivedInfo;
			// If an entry already exists under the new ID, it is kept and the incoming state is
			// ignored.
			if(_ReceivedQuestList.ContainsKey(UpdateQuestInfo.QuestID) == false)
			{
				_ReceivedQuestList.Add(UpdateQuestInfo.QuestID, UpdateQuestInfo);
			}
			
			if(UpdateQuestInfo.IsComplate == true)
			{
				YMQuestTable QuestTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_QUEST) as YMQuestTable;
				if(QuestTable.TableData.ContainsKey(UpdateQuestInfo.QuestID))
				{
					if(QuestTable.TableData[UpdateQuestInfo.QuestID].QuestType == YMQuestType.YMQT_LOGIN_COUNT)
					{
					}
					else if(QuestTable.TableData[UpdateQuestInfo.QuestID].QuestType == YMQuestType.YMQT_INVITE_FRIEND)
					{
					}
				}
			}
		}
		
		UpdateCurrentQuests();
	}
	
	/// <summary>
	/// Returns the first stored state whose quest has the given type; when several match,
	/// dictionary order decides.
	/// </summary>
	public YMPacketUserQuestReceivedInfo GetUserQuestReceivedInfo(YMQuestType QuestType)
	{
		YMQuestTable QuestTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_QUEST) as YMQuestTable;
		
		foreach(KeyValuePair<int, YMPacketUserQuestReceivedInfo> Pair in _ReceivedQuestList)
		{
			if(QuestTable.TableData[Pair.Value.QuestID].QuestType == QuestType)
			{
				return Pair.Value;
			}
		}
		return null;
	}
	
	/// <summary>
	/// True when any non-achievement quest found in the table is complete and its reward has not
	/// yet been received.
	/// </summary>
	public bool IsGetItemComplateQuest()
	{
		YMQuestTable QuestTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_QUEST) as YMQuestTable;
		
		foreach(KeyValuePair<int, YMPacketUserQuestReceivedInfo> Pair in _ReceivedQuestList)
		{
			if(QuestTable.TableData.ContainsKey(Pair.Value.QuestID) == false)
			{
				continue;
			}
			
			if(QuestTable.TableData[Pair.Value.QuestID].QuestKind == YMQuestKind.YMQK_ACHIEVEMENT)
			{
				continue;
			}
			
			if(Pair.Value.IsComplate == true && Pair.Value.IsReceivedItem == false)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the live dictionary, which the next UpdateCurrentQuests clears and refills.
	/// </summary>
	public Dictionary<int, YMQuestLink> GetActiveQuests()
	{
		return _ActiveQuest;
	}
	
	public Dictionary<int, YMQuestLink> GetCompletedQuests()
	{
		return _CompletedQuests;
	}
}
