/*
 * Mailbox popup that lists every mail from YMMailManager as pooled YMUIMailItemObject rows.
 * Initialize sets the titles, builds the list and subscribes UpdateMailItems to the manager's
 * MailChange event. DestoryPopup unsubscribes, then sends one delete request for every mail marked
 * while the popup was open. Marks are kept only in _DeleteMails, so marked mails leave the list at
 * the next rebuild. No delete request is sent until the popup is destroyed.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

public class YMUIMailPopupInfo : YMUIPopupInfo
{
    public YMUIMailPopupInfo() : base( Shared.YMPopupType.YMPT_MAIL, YMUIPopupLayer.MIDDLE )
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupMailPrefab;
    }
}

public class YMUIMailPopup : YMUIPopup
{
	private YMUIMailPopupInfo					_UIPopupInfo				= null;
    private List<YMUIMailItemObject>			_CreatedMailObject			= new List<YMUIMailItemObject>();

    /// <summary>
    /// Keys are the marked mail IDs; the value repeats the key, and only keys are read.
    /// </summary>
    private Dictionary<long,long>				_DeleteMails				= new Dictionary<long, long>();

    public UILabel                              TitleLabel                  = null;
    public GameObject                           ItemObjetPrefab             = null;
    public UIGrid                               MailParentObject            = null;

    public UILabel                              MailTabTextLabel            = null;

    public UILabel							    EmptyMailLabel              = null;
    public UILabel                              WarningLabel                = null;
    
    public UILabel                              MailSizeLabel               = null;
	
    public override void Initialize( YMUIPopupInfo UIPopupInfo )
	{        
        base.Initialize( UIPopupInfo );
		_UIPopupInfo = UIPopupInfo as YMUIMailPopupInfo;

        TitleLabel.text = YMDataManager.GetInstance().GetString(1700, "우편함", YMLanguageType.Language);
        MailTabTextLabel.text = YMDataManager.GetInstance().GetString(1700, "우편함", YMLanguageType.Language);

        UpdateMailItems();
        EventDelegate.Add(YMMailManager.GetInstance().MailChange, UpdateMailItems);        
	}

    protected override void DestoryPopup()
    {
        // Once the handler is removed, later MailChange events no longer call into this popup.
        EventDelegate.Remove( YMMailManager.GetInstance().MailChange,  UpdateMailItems );

        // Deletes are sent here, after unsubscribing and before the base teardown.
        SendDeleteMails();

        base.DestoryPopup();
    }

	public void CancelDeleteMail(long MailUniqueID)
	{
		// Non-positive IDs and IDs that are not marked are ignored.
		if (MailUniqueID <= 0)
			return;

		if (_DeleteMails.ContainsKey(MailUniqueID) == false)
			return;

		_DeleteMails.Remove(MailUniqueID);
	}

	public void DeleteMail(long MailUniqueID)
	{
		if (MailUniqueID <= 0)
			return;

		Dictionary<long, YMMailInfo> mails = YMMailManager.GetInstance().GetMails();
		if (mails.ContainsKey(MailUniqueID) == false)
			return;

		// Dictionary.Add throws on a key already present. The row's toggle alternates DeleteMail
		// and CancelDeleteMail, so each row marks its ID only once between cancels.
		_DeleteMails.Add(MailUniqueID, MailUniqueID);
	}

	private void SendDeleteMails()
	{
		if (_DeleteMails.Count <= 0)
			return;
		
		YMPacket.YMMMPacketMailDeleteReq request = new YMPacket.YMMMPacketMailDeleteReq();
        request.m_DeleteMailUniqueIDs = new List<long>();

		foreach (KeyValuePair<long, long> index in _DeleteMails)
		{
            request.m_DeleteMailUniqueIDs.Add(index.Key);
		}

		// Send is called without a reply callback, and only a false return shows the error
		// message.
		if (MonoSingleton<YMMMServer>.Instance.Send(request) == false)
		{
            YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1705, "우편 삭제 오류입니다. 우편함을 다시 확인해 주세요.", YMLanguageType.Language), false);
		}
	}

    private void UpdateMailItems()
    {
		// 모두 안 보이게
        for (int i = 0; i < _CreatedMailObject.Count; ++i )
        {
            _CreatedMailObject[i].gameObject.SetActive(false);            
        }

        //최대 메일 수 구하기
        Dictionary<long, YMMailInfo> mails = YMMailManager.GetInstance().GetMails();
        StringBuilder tmpStringBuilder = new StringBuilder();
        tmpStringBuilder.Append(YMDataManager.GetInstance().GetString(1704, "우편함 크기", YMLanguageType.Language));
        tmpStringBuilder.Append(" ( ");
        tmpStringBuilder.Append(mails.Count);
        tmpStringBuilder.Append(" / ");
        // The shown capacity is a fixed 30; for example, 12 mails give "( 12 / 30 )" after the
        // localized label.
        tmpStringBuilder.Append(30);
        tmpStringBuilder.Append(" )");
        MailSizeLabel.text = tmpStringBuilder.ToString();

        // The empty label follows the manager's total count.
        if ( mails.Count <= 0 )
        {
            EmptyMailLabel.gameObject.SetActive(true); 
        }
        else
        {
            EmptyMailLabel.gameObject.SetActive(false);
        }

		int index = 0;
		var mailEnum = mails.GetEnumerator();
		while (mailEnum.MoveNext() == true)
		{
			// Marked mails are skipped without advancing index, so row indices and the background
			// alternation stay contiguous.
			if (_DeleteMails.ContainsKey(mailEnum.Current.Key) == true)
				continue;

            // A new row is created only when the pool is too short. Otherwise the pooled row at
            // this index is reactivated and reinitialized with the current mail.
            if ( index >= _CreatedMailObject.Count )
            {
                GameObject newMailObject = NGUITools.AddChild( MailParentObject.gameObject, ItemObjetPrefab );   
                YMUIMailItemObject mailItemObject = newMailObject.GetComponent<YMUIMailItemObject>();
                mailItemObject.Initialize( index, this, mailEnum.Current.Value );
                _CreatedMailObject.Add( mailItemObject );
            }
            else
            {
                _CreatedMailObject[index].gameObject.SetActive(true);
                _CreatedMailObject[index].Initialize( index, this, mailEnum.Current.Value );    
            }
			index++;
        }
        
        // Repositions the grid so that its layout reflects the rows now active.
        MailParentObject.Reposition();
    }
}
