/*
 * Applies the server's reply to claiming a quest reward. A non-SUCCESS result only shows an error
 * box. On success the user's level, EXP, cash and money are taken from the packet, and the quest
 * is marked as having given its item. The bag is updated when the reward carries a unique ID, and
 * a popup names the item and the amount gained, in the same way as the mail claim handler.
 */
using UnityEngine;

using Shared;

public class YMNetworkQuest 
{
    #region ## Quest part ##
    public static void QuestGetItemAck(YMPacket.YMMMPacketQuestGetItemAck MMPacketQuestGetItemAck)
    {
        if(MMPacketQuestGetItemAck.m_Result != YMPacket.YMMMPacketQuestGetItemAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetItemErrorMessage(MMPacketQuestGetItemAck.m_Result));
            return;
        }

        YMUserDataManager.GetInstance().UserInfo.Level = MMPacketQuestGetItemAck.m_UserLevel;
        YMUserDataManager.GetInstance().UserInfo.EXP = MMPacketQuestGetItemAck.m_UserExp;
        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketQuestGetItemAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketQuestGetItemAck.m_Money;

        // Quest의 IsReceivedItem 플래그 변경
        YMPacket.YMPacketUserQuestReceivedInfo kQuestReceivedInfo = YMQuestManager.GetInstance().GetUserQuestInfo(MMPacketQuestGetItemAck.m_QuestID);
        // The flag is set on the object returned by GetUserQuestInfo, and UpdateCurrentQuests runs
        // only when the quest is known. An unknown quest ID skips both steps, and the reward steps
        // below still run.
        if( kQuestReceivedInfo != null )
        {
            kQuestReceivedInfo.IsReceivedItem = true;
            YMQuestManager.GetInstance().UpdateCurrentQuests();
        } // end if

        int iItemCount = MMPacketQuestGetItemAck.m_ItemCount;

        string strItemName = "None";
        // The item name stays "None" when m_ItemID is not in the item table.
        YMItemTable kItemTalbe = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;

        if (kItemTalbe.TableData.ContainsKey(MMPacketQuestGetItemAck.m_ItemID) == true)
        {
            strItemName = YMDataManager.GetInstance().GetItemName(MMPacketQuestGetItemAck.m_ItemID, YMLanguageType.Language);
        }

        // 캐쉬템이면 창고 추가
        if (MMPacketQuestGetItemAck.m_UniqueID > 0)
        {
            YMBagItemObject kBagItem = YMBagManager.GetInstance().GetBagItem(MMPacketQuestGetItemAck.m_UniqueID);

            if (kBagItem != null)
            {
                // An existing bag item takes m_ItemCount as its new total, and the popup shows
                // only the increase. For example, 10 held and 12 in the packet shows 2.
                iItemCount = MMPacketQuestGetItemAck.m_ItemCount - kBagItem.ItemCount;
                kBagItem.ItemCount = MMPacketQuestGetItemAck.m_ItemCount;
            }
            else
            {
                kBagItem = YMBagManager.GetInstance().AddBagItem(MMPacketQuestGetItemAck.m_UniqueID, MMPacketQuestGetItemAck.m_ItemID, MMPacketQuestGetItemAck.m_ItemCount, 0, 0, 0, 0);
            }

            YMBagManager.GetInstance().ForceUpdateBag();
        }

        string strMessage = string.Format(YMDataManager.GetInstance().GetString(9016, "'{0}'({1})을(를) 획득 하였습니다.", YMLanguageType.Language), strItemName, iItemCount);
        YMUIPopupManager.GetInstance().MiniMessageBoxItem(strMessage, MMPacketQuestGetItemAck.m_ItemID, iItemCount);
    }

    /// <summary>
    /// Covers three quest error codes; any other value returns the literal "None" as the message
    /// text.
    /// </summary>
    private static string GetItemErrorMessage(YMPacket.YMMMPacketQuestGetItemAck.YMMMPacketResultType ResultType)
    {
        switch(ResultType)
        {
            case YMPacket.YMMMPacketQuestGetItemAck.YMMMPacketResultType.ERROR_QUEST_COMPLETE:
                return YMDataManager.GetInstance().GetString(1652, "보상을 아이템을 받을 수 없습니다.", YMLanguageType.Language);
               
            case YMPacket.YMMMPacketQuestGetItemAck.YMMMPacketResultType.ERROR_QUEST_ITEM:
                return YMDataManager.GetInstance().GetString(1653, "보상을 아이템을 받을 수 없습니다.(1)", YMLanguageType.Language);
               
            case YMPacket.YMMMPacketQuestGetItemAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(1654, "미션 DB 에러", YMLanguageType.Language);
        }

        return "None";
    }
    #endregion
}
