/*
 * Delivers received quest info under the RECEIVED_QUEST_LIST_ACK packet type; Serialize writes
 * only that list through WriteList.
 */
using System.Collections.Generic;

namespace YMPacket
{
    public class YMMMPacketReceivedQuestList : YMPacketBase
    {
        // 미션정보
        public List<YMPacketUserQuestReceivedInfo> m_UserQuestReceivedInfo;

        public YMMMPacketReceivedQuestList()
            : base((int)PacketType.YMMM_PKT_RECEIVED_QUEST_LIST_ACK)
        {
        }

        public override void Serialize()
        {
            WriteList(ref m_UserQuestReceivedInfo);
        }
    }
}
