/*
 * Asks to raise an item's enchant level; Serialize writes only that item's 64-bit unique ID.
 */
namespace YMPacket
{
    public class YMMMPacketEnchantItemReq : YMPacketBase
    {
        public long m_ItemUniqueID;                                     // 인첸트 레벨을 올릴 아이템 고유ID

        public YMMMPacketEnchantItemReq()
            : base((int)PacketType.YMMM_PKT_ENCHANT_ITEM_REQ)
        {
        }
        public override void Serialize()
        {
            WriteInt64(ref m_ItemUniqueID);
        }
    }
}
