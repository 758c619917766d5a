/*
 * Asks to sell several items at once; Serialize writes only their 64-bit unique IDs via
 * WriteInt64List, with no counts.
 */
using System.Collections.Generic;

namespace YMPacket
{
    public class YMMMPacketSellItemsReq : YMPacketBase
    {
        public List<long> m_ItemUniqueIDs;                                              // 팔려는 아이템의 고유키

        public YMMMPacketSellItemsReq()
            : base((int)PacketType.YMMM_PKT_SELL_ITEMS_REQ)
        {
        }

        public override void Serialize()
        {
            WriteInt64List(ref m_ItemUniqueIDs);
        }
    }
}
