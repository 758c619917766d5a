/*
 * Keeps the player's mailbox as a dictionary of YMMailInfo keyed by each mail's unique id, filled
 * from server packets. InitializeMailList replaces the whole set, while AddMail and RemoveMail
 * change single entries and notify MailChange listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using YMPacket;

public class YMMailInfo
{
	public long MailUniqueID;
	public YMMailType MailType;
	public int LocalizationTableID;
	public YMUSN SendUSN;
	public int ReceiveItemID;
	public int ReceiveItemCount;
	public string Message;
	/// <summary>
	/// Local deletion time: AddMail converts the packet's Int64 value and shifts it by the server
	/// offset.
	/// </summary>
	public DateTime DeleteDate;
}

public class YMMailManager : YMManager
{
	static YMMailManager	instance;
	
	#region Events
	public List<EventDelegate> MailChange = new List<EventDelegate>();
    #endregion // Events
	
	Dictionary<long, YMMailInfo> _Mails = new Dictionary<long, YMMailInfo>();
	
    public YMMailManager()
    {
        instance = this;
    }

    #region Public Static Methods
    public static YMMailManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMMailManager()");
        }
        return instance;
    }
    #endregion // Public Methods
	
    	#region Public Methods
    public override bool Initialize()
    {
        return true;
    }
    #endregion // Public Methods
	
	public void InitializeMailList(YMMMPacketUserMailList MMPacketUserMailList)
	{
		// A full-list rebuild adds each mail with events off, so MailChange is not raised for the
		// reload.
		_Mails.Clear();
		
		for(int i=0; i<MMPacketUserMailList.m_MailInfos.Count; i++)
		{
			YMPacketMailInfo PacketMailInfo = MMPacketUserMailList.m_MailInfos[i];
			AddMail(PacketMailInfo, false);
		}
	}
	public void AddMail(YMPacketMailInfo PacketMailInfo, bool ChangeEvent=true)
	{
		// A duplicate id is ignored entirely, which keeps the first copy and raises no event.
		if(_Mails.ContainsKey(PacketMailInfo.MailUniqueID))					// 중복이면
			return;
		
		YMMailInfo MailInfo = new YMMailInfo();
		MailInfo.MailUniqueID		= PacketMailInfo.MailUniqueID;
		MailInfo.MailType			= (YMMailType)PacketMailInfo.MailType;
		MailInfo.LocalizationTableID = PacketMailInfo.LocalizationTableID;
		MailInfo.SendUSN			= PacketMailInfo.SendUSN;
		MailInfo.ReceiveItemID		= PacketMailInfo.ReceiveItemID;
		MailInfo.ReceiveItemCount	= PacketMailInfo.ReceiveItemCount;
		MailInfo.Message			= PacketMailInfo.MailMessage;
		MailInfo.DeleteDate			= YMGlobalFunc.YMInt64ToDateTime(PacketMailInfo.DeleteDate);
        // Adds the server offset reported by YMUserDataManager to the converted deletion date.
        MailInfo.DeleteDate += YMUserDataManager.GetInstance().GetServerOffectTime();
		
		_Mails.Add(MailInfo.MailUniqueID, MailInfo);
		
		// Listeners run only when the caller asks for it and MailChange holds a valid delegate.
		if(ChangeEvent && EventDelegate.IsValid(MailChange))
		{
			EventDelegate.Execute(MailChange);
		}
	}
	public void RemoveMail(long MailUniqueID)
	{
		if(_Mails.ContainsKey(MailUniqueID)==false)
			return;
		
		_Mails.Remove(MailUniqueID);
		
		if(EventDelegate.IsValid(MailChange))
		{
			EventDelegate.Execute(MailChange);
		}
	}
	public Dictionary<long, YMMailInfo> GetMails()
	{
		// Returns the live dictionary, not a copy, so changes made through it raise no MailChange.
		return _Mails;
	}
}
