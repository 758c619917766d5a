/*
 * Reports an unconsumed purchased item. Serialize writes the result byte and then the item ID as
 * an int.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleUnusedItemAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                   // 결과
        public int m_ItemID;

        public YMMMPacketGoogleUnusedItemAck()
            : base((int)PacketType.YMMM_PKT_GOOGLE_UNUSED_ITEM_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt(ref m_ItemID);
        }

        /// <summary>
        /// Zero here is NONE_UNUSED_ITEM, not an error code, and SUCCESS is 1.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE_UNUSED_ITEM            = 0,                                // 소비되지 않은 아이템 없음
            SUCCESS,                                                        // 성공
        }
    }
}
