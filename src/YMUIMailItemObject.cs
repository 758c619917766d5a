/*
 * Shows one row in the mail list: the remaining storage days, a message built from the mail data,
 * a receive button and a delete/cancel toggle. Initialize can run again on a reused row, so it
 * re-enables receiving, hides cancel and picks the background on each call. Receiving first checks
 * that the held stack would not pass its cap, then sends a request whose reply goes to the mail
 * network handler. Deleting only marks or unmarks the mail in the owning YMUIMailPopup, which
 * sends the marked IDs when it is destroyed.
 */
using System;
using System.Text;

public class YMUIMailItemObject : UnityEngine.MonoBehaviour
{
    public UISprite             BGSprite                = null;
    public UILabel			    RemoveTimeLabel			= null;
    public UILabel			    MailDescTextLabel		= null;
    public YMUIButtonObject	    UIButtonObject			= null;
    public YMUIButtonObject	    UIDeleteButtonObject	= null;
    public YMUIButtonObject	    UICancelDeleteButtonObject = null;

    private YMUIMailPopup	    _UIMailPopup			= null;
    private YMMailInfo		    _MailInfo				= null;

	private bool				_IsDelete				= false;

    public void Initialize( int index, YMUIMailPopup UIMailPopup, YMMailInfo MailInfo)
    {
        _UIMailPopup = UIMailPopup;
        _MailInfo = MailInfo;

        // TimeSpan.Days keeps only the whole-day part. For example, 2 days 23 hours left shows 2,
        // and anything under a day shows 0.
        TimeSpan remainingTime = _MailInfo.DeleteDate - DateTime.Now;
        int remainingDay = remainingTime.Days;
        RemoveTimeLabel.text = string.Format(YMDataManager.GetInstance().GetString(1701, "남은 보관 일수: {0:D}일", YMLanguageType.Language), remainingDay);

        MailDescTextLabel.text = GetMailMessage(MailInfo);

        // 아이템 받기... 번역...
        UIButtonObject.SetText(YMDataManager.GetInstance().GetString(1702, "받기", YMLanguageType.Language));

        UIDeleteButtonObject.SetText(YMDataManager.GetInstance().GetString(1706, "삭제", YMLanguageType.Language));
        UICancelDeleteButtonObject.SetText(YMDataManager.GetInstance().GetString(1707, "취소", YMLanguageType.Language));

        UIButtonObject.SetEnabled(true);
        UICancelDeleteButtonObject.gameObject.SetActive(false);

        // Even indices use "PanelLine" and odd ones "PanelLine02", so row backgrounds alternate.
        // The popup counts only the rows it shows, which keeps the pattern unbroken.
        if (0 == index % 2)
        {
            BGSprite.spriteName = "PanelLine";
        }
        else
        {
            BGSprite.spriteName = "PanelLine02";
        }
    }

    private string GetMailMessage( YMMailInfo MailInfo )
    {
        StringBuilder tmpStringBuilder = new StringBuilder();

        YMItemTable itemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
        // A mail whose item is not in the table shows only "None".
        if(!itemTable.TableData.ContainsKey( MailInfo.ReceiveItemID ))
        { return "None"; }
            
        tmpStringBuilder.Append(YMDataManager.GetInstance().GetItemName(MailInfo.ReceiveItemID, YMLanguageType.Language));
        tmpStringBuilder.Append(" (");
        // "#,##0" groups digits in the current culture; for example, 12345 becomes "12,345" with a
        // comma separator.
        tmpStringBuilder.Append(MailInfo.ReceiveItemCount.ToString("#,##0"));
        tmpStringBuilder.Append(") ");

        // Weekly rank rewards put the mail's Message into {0} of string 3816 and pad the result
        // with spaces.
        if (MailInfo.MailType == YMPacket.YMMailType.YMMT_WEEK_RANK_REWARD)
        {
			tmpStringBuilder.Append(" ");			
			tmpStringBuilder.Append( string.Format(YMDataManager.GetInstance().GetString(3816, "{0}위 주간 랭킹 보상", YMLanguageType.Language),MailInfo.Message));
			tmpStringBuilder.Append(" ");		
		}
		else
		{
			// A positive LocalizationTableID takes priority. Otherwise the text is the sender's
			// friend nickname, then the raw Message, and finally string 560.
			if (MailInfo.LocalizationTableID <= 0)
			{
				// If the sender's USN does not match a friend, nothing is added after the item
				// part.
				if (MailInfo.SendUSN > 0)
				{
					YMFriendInfo friendInfo = YMUserDataManager.GetInstance().GetFriend(MailInfo.SendUSN);
					if (friendInfo != null)
					{
						tmpStringBuilder.Append(friendInfo.NickName);
					}
				}
				else if (MailInfo.Message.Length > 0)
				{
					tmpStringBuilder.Append(MailInfo.Message);
				}
				else
				{
					tmpStringBuilder.Append( YMDataManager.GetInstance().GetString( 560, "보상을 받았습니다.", YMLanguageType.Language ));
				}
			}
			else
			{
				tmpStringBuilder.Append( YMDataManager.GetInstance().GetString( MailInfo.LocalizationTableID, "INDEX 참조", YMLanguageType.Language ));
				// String 562 follows the localized text directly, with no space between them.
				tmpStringBuilder.Append(YMDataManager.GetInstance().GetString(562, "을 받았습니다.", YMLanguageType.Language));
			}
		}

        return tmpStringBuilder.ToString();
    }

	/// <summary>
	/// Returns true when receiving must be refused, which makes GetItemClick stop. An item missing
	/// from the table returns true and so blocks receiving. If no matching stack is held, or the
	/// item fits none of the checked cases, it returns false.
	/// </summary>
	private bool CheckMaxItemCount()
	{
		YMItemTable itemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
		if (!itemTable.TableData.ContainsKey(_MailInfo.ReceiveItemID))
		{ return true; }

		YMItemTable.ItemTableData itemTableData = itemTable.TableData[_MailInfo.ReceiveItemID];
		if (itemTableData.ItemType == YMPacket.YMItemType.YMIT_RECHARGE_ITEM && itemTableData.SubItemType == 1)
		{
			long uniqueID = YMBagManager.GetInstance().GetItemUniqueIDToItemType(YMPacket.YMItemType.YMIT_RECHARGE_ITEM, 1);
			YMBagItemObject bagItem = YMBagManager.GetInstance().GetBagItem(uniqueID);
			if (bagItem == null)
			{
				return false;
			}
			
			// Recharge items of subtype 1 are capped at 10000 including the held stack. For
			// example, 9990 held plus 20 received is 10010, which is refused.
			if (bagItem.ItemCount + _MailInfo.ReceiveItemCount > 10000)
			{
				return true;
			}
		}
		else if (itemTableData.IsItemOverlap)
		{
			YMBagItemObject bagItem = YMBagManager.GetInstance().GetSameItem(_MailInfo.ReceiveItemID);
			if (bagItem == null)
			{
				return false;
			}
			// Other overlapping items are limited by the table's MaxItemOverlap instead of the
			// fixed cap.
			if (bagItem.ItemCount + _MailInfo.ReceiveItemCount > itemTableData.MaxItemOverlap)
			{
				return true;
			}
		}
        return false;
	}
	
    public void GetItemClick()
    {
		if (CheckMaxItemCount())
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(1708, "이미 최대치 입니다.", YMLanguageType.Language), false);
			return;
		}

        // The waiting indicator is hidden in MailGetItemAck, whether a reply arrives or the
        // request times out.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);

        YMPacket.YMMMPacketMailGetItemReq mailGetItem = new YMPacket.YMMMPacketMailGetItemReq();
        mailGetItem.m_MailUniqueID = _MailInfo.MailUniqueID;

        YMPacket.YMMMPacketMailGetItemAck ack = new YMPacket.YMMMPacketMailGetItemAck();
        MonoSingleton<YMMMServer>.Instance.Send(mailGetItem, ack, MailGetItemAck);
    }

    public void MailGetItemAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
        if (TimeOut)
        {
            YMMMTimeOut.AddScheduleUserItemList();
            return;
        }

        YMPacket.YMMMPacketMailGetItemAck packet = PacketBase as YMPacket.YMMMPacketMailGetItemAck;
        YMNetworkMail.MailGetItemAck(packet);
    }

	/// <summary>
	/// Toggles this row's deletion mark. Marking hides delete, shows cancel and disables receiving,
	/// and unmarking reverses all three; _IsDelete keeps the state between clicks.
	/// </summary>
	public void DeleteClick()
	{
		if (_IsDelete)
		{
			_IsDelete = false;
			_UIMailPopup.CancelDeleteMail(_MailInfo.MailUniqueID);
			UIDeleteButtonObject.gameObject.SetActive(true);
			UICancelDeleteButtonObject.gameObject.SetActive(false);
            UIButtonObject.Button.isEnabled = true;
        }
		else
		{
			_IsDelete = true;
			_UIMailPopup.DeleteMail(_MailInfo.MailUniqueID);
			UIDeleteButtonObject.gameObject.SetActive(false);
			UICancelDeleteButtonObject.gameObject.SetActive(true);
            UIButtonObject.Button.isEnabled = false;
        }
	}
}
