/*
 * Keeps the user's buddy entries keyed by target USN in one combined dictionary. Each entry is
 * mirrored into either a friend dictionary or a block dictionary by buddy type. The full list from
 * the server rebuilds all three, add and delete acknowledgements change them only on a SUCCESS
 * result, and queries read the matching dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using YMPacket;

public class YMBuddyManager : YMManager {
	
	#region instance
	/// <summary>
	/// Set by the constructor. GetInstance logs an error and returns null if no manager has been
	/// constructed.
	/// </summary>
	private static YMBuddyManager instance;

	public YMBuddyManager() {
		YMBuddyManager.instance = this;
	}

	public static YMBuddyManager GetInstance() {
		if(YMBuddyManager.instance == null) {
			Debug.LogError("New YMBuddyManager()");
		}
		return YMBuddyManager.instance;
	}

	public override bool Initialize() {
		return true;
	}
	#endregion
	
	/// <summary>
	/// Holds every entry, friend or blocked, and is the only dictionary checked for duplicates.
	/// </summary>
	private Dictionary<Int64, YMPacketUserBuddyInfo> _UserBuddyList = new Dictionary<long, YMPacketUserBuddyInfo>();
	private Dictionary<Int64, YMPacketUserBuddyInfo> _UserFrendList = new Dictionary<long, YMPacketUserBuddyInfo>();
	private Dictionary<Int64, YMPacketUserBuddyInfo> _UserBlockList = new Dictionary<long, YMPacketUserBuddyInfo>();

	/// <summary>
	/// Returns false for a null entry or a USN already present, so a later entry for the same USN
	/// cannot switch it between friend and block. Type 0 goes to friends and every other value to
	/// blocks.
	/// </summary>
	private bool AddBuddyUser(YMPacket.YMPacketUserBuddyInfo PacketUserBuddyInfo) {
		if(PacketUserBuddyInfo == null) {
			return false;
		}
		if(_UserBuddyList.ContainsKey((long)PacketUserBuddyInfo.m_TargetUSN)) {
			// exist
			return false;
		}
		
		_UserBuddyList.Add((long)PacketUserBuddyInfo.m_TargetUSN, PacketUserBuddyInfo);
		// friend
		if(PacketUserBuddyInfo.m_BuddyType == 0) {
			_UserFrendList.Add((long)PacketUserBuddyInfo.m_TargetUSN, PacketUserBuddyInfo);
		}
		// block
		else {
			_UserBlockList.Add((long)PacketUserBuddyInfo.m_TargetUSN, PacketUserBuddyInfo);
		}
		return true;
	}
	
	/// <summary>
	/// Removes the USN from all three dictionaries. Dictionary.Remove on a missing key just returns
	/// false.
	/// </summary>
	private void RemoveBuddyUser(long TargetUSN) {
		if(!_UserBuddyList.ContainsKey((long)TargetUSN)) {
			// not exist
			return;
		}
		
		_UserBuddyList.Remove(TargetUSN);
		_UserFrendList.Remove(TargetUSN);
		_UserBlockList.Remove(TargetUSN);
	}

	/// <summary>
	/// True for blocked users as well as for friends.
	/// </summary>
	public bool IsBuddyUser(YMPacket.YMUSN TargetUSN) {
		if(_UserBuddyList.ContainsKey((long)TargetUSN)) {
			return true;
		}
		return false;
	}

	public bool IsBlockUser(YMPacket.YMUSN TargetUSN) {
		if(_UserBlockList.ContainsKey((long)TargetUSN)) {
			return true;
		}
		return false;
	}

	public bool IsGameFriend(YMPacket.YMUSN TargetUSN) {
		if(_UserFrendList.ContainsKey((long)TargetUSN)) {
			return true;
		}
		return false;
	}

	// initialize buddy list
	public void InitializeBuddyList(YMPacket.YMMMPacketUserBuddyListAck MMPacketUserBuddyListAck) {
		// All three lists are cleared here, so no friend or block entry is left over for a USN
		// that reappears.
		_UserBuddyList.Clear();
		_UserFrendList.Clear();
		_UserBlockList.Clear();
		// When the packet repeats a USN, only its first entry is kept.
		for(int i = 0; i < MMPacketUserBuddyListAck.m_BuddyInfos.Count; ++i) {
			if(_UserBuddyList.ContainsKey((long)MMPacketUserBuddyListAck.m_BuddyInfos[i].m_TargetUSN)) {
				// exist
				continue;
			}
			AddBuddyUser(MMPacketUserBuddyListAck.m_BuddyInfos[i]);
		}
	}

	// add response
	public void DBBuddyAdd(YMPacket.YMMMPacketBuddyAddAck MMPacketBuddyAddAck) {
		// fail
		if(MMPacketBuddyAddAck.m_Result != YMPacket.YMMMPacketBuddyAddAck.YMMMPacketResultType.SUCCESS) {
			return;
		}
		
		// A null entry is dropped by AddBuddyUser, so a success packet without buddy info changes
		// nothing.
		AddBuddyUser(MMPacketBuddyAddAck.m_PacketUserBuddyInfo);
	}

	// delete response
	public void DBBuddyDelete(YMPacket.YMMMPacketBuddyDeleteAck MMPacketBuddyDeleteAck) {
		if(MMPacketBuddyDeleteAck.m_Result != YMPacket.YMMMPacketBuddyDeleteAck.YMMMPacketResultType.SUCCESS) {
			return;
		}

		// Each USN is removed on its own, and unknown ones are skipped.
		for(int i = 0; i < MMPacketBuddyDeleteAck.m_USNs.Count; ++i) {
			RemoveBuddyUser(MMPacketBuddyDeleteAck.m_USNs[i]);
		}
	}

	/// <summary>
	/// Returns the live dictionary, not a copy.
	/// </summary>
	public Dictionary<Int64, YMPacketUserBuddyInfo> GetBlockUsers() { return _UserBlockList; }
}
