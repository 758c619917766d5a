/*
 * A popup that shows another user's nickname and lets the viewer open that user's rank details or
 * toggle a block on them. ShowPopup stores the target, replays the opening tween and calls
 * UpdateBlockUser, which reads the buddy manager to cache the block and friend flags and set both
 * button labels. Each server request turns the waiting indicator on, and its acknowledgement turns
 * it off again, returning early on timeout. Successful add or delete acknowledgements go to the
 * buddy manager first, and then UpdateBlockUser refreshes the flags and labels so the next click
 * acts on the updated state.
 */
using UnityEngine;
using YMPacket;
using System.Collections.Generic;

public class YMUIChatUserInfoPopup : MonoBehaviour 
{
	public TweenScale Tween;
	public UILabel UserName;
	public UILabel FriendLabel;
	public UILabel BlockLabel;
	/// <summary>
	/// Target user set by ShowPopup; every request and check below uses it, so ShowPopup must run
	/// before any click handler.
	/// </summary>
	YMUSN _USN;

	/// <summary>
	/// Cached flags written only by UpdateBlockUser; BlockUserClick reads these instead of querying
	/// the buddy manager again.
	/// </summary>
	bool _IsBlockUser;
	bool _IsFriend;

	public void ShowPopup(YMUSN USN, string UserNickName)
	{
		gameObject.SetActive(true);
		_USN = USN;
		UserName.text = UserNickName;
		// Resetting before Play makes a reopened popup animate from its start scale rather than
		// from where the last tween stopped.
		Tween.ResetToBeginning();
		Tween.Play(true);
		UpdateBlockUser();
	}

	void UpdateBlockUser()
	{
		if (YMBuddyManager.GetInstance().IsBlockUser(_USN) == true)
		{
			_IsBlockUser = true;
			BlockLabel.text = YMDataManager.GetInstance().GetString(9036, "차단 해제",YMLanguageType.Language);
		}
		else
		{
			_IsBlockUser = false;
			BlockLabel.text = YMDataManager.GetInstance().GetString(9037, "차단",YMLanguageType.Language);
		}

		if (YMBuddyManager.GetInstance().IsGameFriend(_USN) == true)
		{
			_IsFriend = true;
			FriendLabel.text = YMDataManager.GetInstance().GetString(9038, "친구 삭제",YMLanguageType.Language);
		}
		else
		{
			_IsFriend = false;
			FriendLabel.text = YMDataManager.GetInstance().GetString(9039, "친구 추가",YMLanguageType.Language);
		}
	}


	public void ShowUserInfoClick()
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);

		YMMMPacketRankDetailInfoReq Packet = new YMMMPacketRankDetailInfoReq();
		Packet.m_USN = _USN;
		YMMMPacketRankDetailInfoAck AckPacket = new YMMMPacketRankDetailInfoAck();
		MonoSingleton<YMMMServer>.Instance.Send(Packet, AckPacket, RankDetailInfoAck);
	}
	
	void RankDetailInfoAck(bool TimeOut, YMPacketBase PacketBase)
	{
		// The indicator is hidden before the timeout check, so it is switched off even when no
		// reply arrives.
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		if (TimeOut == true) return;
		YMMMPacketRankDetailInfoAck Packet = (YMMMPacketRankDetailInfoAck)PacketBase;
		YMUIRankDetailPopupInfo RankDetailInfo = new YMUIRankDetailPopupInfo();
		RankDetailInfo.PacketRankDetail = Packet.m_RankDetailInfo;
		YMUIPopupManager.GetInstance().Popup(RankDetailInfo);
	}

	/// <summary>
	/// Only shows a message box; it neither reads nor changes _IsFriend.
	/// </summary>
	public void FriendClick()
	{
		YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9006, "준비중입니다.",YMLanguageType.Language));
		
	}

	public void BlockUserClick()
	{
		// Blocking is refused for the local user and then for friends; only after both checks does
		// the cached _IsBlockUser choose between a delete request (unblock) and an add request
		// with the block buddy type.
		if (_USN == YMUserDataManager.GetInstance().UserInfo.USN)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9026, "본인은 차단할 수 없습니다.",YMLanguageType.Language));
			return;
		}

		if (_IsFriend)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9027, "친구는 차단할 수 없습니다. 차단하려면 친구에서 삭제 하세요.",YMLanguageType.Language));
			return;
		}

		if (_IsBlockUser == true)
		{
			RemoveBuddy();
		}
		else
		{
			BuddyAdd(YMBuddyType.YMBUDDY_BLOCK);
		}
	}

	void BuddyAdd(YMBuddyType BuddyType)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		
		YMMMPacketBuddyAddReq Packet = new YMMMPacketBuddyAddReq();
		// The packet carries the buddy type as a byte, so the enum is cast down.
		Packet.m_BuddyType = (byte)BuddyType;
		Packet.m_USN = _USN;
		YMMMPacketBuddyAddAck AckPacket = new YMMMPacketBuddyAddAck();
		MonoSingleton<YMMMServer>.Instance.Send(Packet, AckPacket, BuddyAddAck);
	}
	
	void BuddyAddAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		if (TimeOut == true) return;
		YMMMPacketBuddyAddAck Packet = (YMMMPacketBuddyAddAck)PacketBase;
		YMBuddyManager.GetInstance().DBBuddyAdd(Packet);
		UpdateBlockUser();
	}

	void RemoveBuddy()
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(true);
		
		YMMMPacketBuddyDeleteReq Packet = new YMMMPacketBuddyDeleteReq();
		// The delete request takes a list of users; here it holds only the one target.
		Packet.m_USNs = new List<long>();
		Packet.m_USNs.Add(_USN);
		YMMMPacketBuddyDeleteAck AckPacket = new YMMMPacketBuddyDeleteAck();
		MonoSingleton<YMMMServer>.Instance.Send(Packet, AckPacket, BuddyDeleteAck);
	}
	
	void BuddyDeleteAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false);
		if (TimeOut == true) return;
		YMMMPacketBuddyDeleteAck Packet = (YMMMPacketBuddyDeleteAck)PacketBase;
		// Once the buddy manager has applied the acknowledgement, UpdateBlockUser re-reads the
		// state so the block label flips.
		YMBuddyManager.GetInstance().DBBuddyDelete(Packet);
		UpdateBlockUser();
	}

	public void ClosePopup()
	{
		// Only hides the object; _USN and the flags stay until the next ShowPopup overwrites them.
		gameObject.SetActive(false);
	}
}
