/*
 * Requests an item purchase. Serialize writes the item ID and then the count, each as an int, and
 * that order sets the byte layout.
 */
namespace YMPacket
{
    public class YMMMPacketBuyItem : YMPacketBase
    {
        public int m_ItemID;                                                // 구입할 아이템
        public int m_ItemCount;                                             // 개수

        public YMMMPacketBuyItem()
            : base((int)PacketType.YMMM_PKT_BUY_ITEM)
        {
        }

        public override void Serialize()
        {
            WriteInt(ref m_ItemID);

            WriteInt(ref m_ItemCount);
        }
    }
}
