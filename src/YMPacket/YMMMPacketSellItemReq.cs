/*
 * Asks to sell a quantity of one item. Serialize writes the item's 64-bit unique ID and then the
 * count as an int.
 */
namespace YMPacket
{
    public class YMMMPacketSellItemReq : YMPacketBase
    {
        public long m_ItemUniqueID;                                             // 팔려는 아이템의 고유키
        public int m_ItemCount;                                                 // 개수

        public YMMMPacketSellItemReq()
            : base((int)PacketType.YMMM_PKT_SELL_ITEM_REQ)
        {
        }

        public override void Serialize()
        {
            WriteInt64(ref m_ItemUniqueID);

            WriteInt(ref m_ItemCount);
        }
    }
}
