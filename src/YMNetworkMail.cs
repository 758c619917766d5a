/*
 * Applies the server's replies for claiming and deleting mail. MailGetItemAck shows an error box
 * and stops on any non-SUCCESS result. Otherwise it takes cash and money from the packet, drops
 * the mail from YMMailManager and updates the bag when the reward has a unique ID. It then shows a
 * popup naming the item and the amount gained. DeleteMailAck removes every listed mail ID.
 */
using UnityEngine;
using System.Linq;

using Shared;

public class YMNetworkMail 
{
    #region ## Mail part ##
    public static void MailGetItemAck(YMPacket.YMMMPacketMailGetItemAck MMPacketMailGetItemAck)
    {
        if(MMPacketMailGetItemAck.m_Result != YMPacket.YMMMPacketMailGetItemAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetMailErrorMessage(MMPacketMailGetItemAck.m_Result));
            return;
        }


        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketMailGetItemAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketMailGetItemAck.m_Money;

        YMMailManager.GetInstance().RemoveMail(MMPacketMailGetItemAck.m_MailUniqueID);

        // iItemCount starts as the packet count, and it is the number the popup shows.
        int iItemCount = MMPacketMailGetItemAck.m_ItemCount;

        // "None" stays as the name when the item ID is not a key of the item table.
        string strItemName = "None";
        YMItemTable kItemTalbe = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;

        if (kItemTalbe.TableData.ContainsKey(MMPacketMailGetItemAck.m_ItemID) == true)
        {
            strItemName = YMDataManager.GetInstance().GetItemName(MMPacketMailGetItemAck.m_ItemID, YMLanguageType.Language);
        }

        // 캐쉬템이면 창고 추가
        if(MMPacketMailGetItemAck.m_UniqueID > 0)
        {
            YMBagItemObject kBagItem = YMBagManager.GetInstance().GetBagItem(MMPacketMailGetItemAck.m_UniqueID);

            if (kBagItem != null)
            {
                // An item already in the bag takes m_ItemCount as its new total, and the amount
                // gained is the difference. For example, holding 3 with a packet count of 5 sets
                // the bag count to 5 and shows 2.
                iItemCount = MMPacketMailGetItemAck.m_ItemCount - kBagItem.ItemCount;
                kBagItem.ItemCount = MMPacketMailGetItemAck.m_ItemCount;
            }
            else
            {
                // A new bag entry gets the full packet count, and the popup shows that same count.
                kBagItem = YMBagManager.GetInstance().AddBagItem(MMPacketMailGetItemAck.m_UniqueID, MMPacketMailGetItemAck.m_ItemID, MMPacketMailGetItemAck.m_ItemCount, 0, 0, 0, 0);
            }

            YMBagManager.GetInstance().ForceUpdateBag();
        }

         string strMessage = string.Format(YMDataManager.GetInstance().GetString(9016, "'{0}'({1})을(를) 획득 하였습니다.", YMLanguageType.Language), strItemName, iItemCount);
         YMUIPopupManager.GetInstance().MiniMessageBoxItem(strMessage, MMPacketMailGetItemAck.m_ItemID, iItemCount);
    }

    /// <summary>
    /// Unlike the other lookups in these handlers, this one has a default branch. Any unlisted code
    /// yields the string with id 572 rather than "None".
    /// </summary>
    private static string GetMailErrorMessage(YMPacket.YMMMPacketMailGetItemAck.YMMMPacketResultType ResultType)
    {
        switch(ResultType)
        {
            case YMPacket.YMMMPacketMailGetItemAck.YMMMPacketResultType.ERROR_MAIL:
                return YMDataManager.GetInstance().GetString(570, "메일을 받을 수 없습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketMailGetItemAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(571, "메일함 DB 에러", YMLanguageType.Language);
            case YMPacket.YMMMPacketMailGetItemAck.YMMMPacketResultType.ERROR_MAX_ITEM_COUNT:
                return YMDataManager.GetInstance().GetString(573, "아이템 보유 수량이 최대치 입니다.", YMLanguageType.Language);
            default:
                return YMDataManager.GetInstance().GetString(572, "메일함 알수없는 에러", YMLanguageType.Language);
        }
    }

    public static void DeleteMailAck(YMPacket.YMMMPacketMailDeleteAck MMPacketMailDeleteAck)
    {
        // An empty list returns at once and no mail is removed.
        if(MMPacketMailDeleteAck.m_DeleteMailUniqueIDs.Count <= 0)
        {
            return;
        }

        for (int iPos = 0; iPos < MMPacketMailDeleteAck.m_DeleteMailUniqueIDs.Count; iPos++ )
        {
            YMMailManager.GetInstance().RemoveMail(MMPacketMailDeleteAck.m_DeleteMailUniqueIDs[iPos]);
        }

    }
    #endregion
}
