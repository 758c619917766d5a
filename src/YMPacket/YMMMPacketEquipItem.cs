/*
 * Asks to equip one item, named by its 64-bit unique ID, the only value Serialize writes.
 */
namespace YMPacket
{
    public class YMMMPacketEquipItem : YMPacketBase
    {
        public long m_EquipItemUniqueID;                                    // 착용하려는 아이템의 고유키

        public YMMMPacketEquipItem()
            : base((int)PacketType.YMMM_PKT_EQUIP_ITEM)
        {
        }
        public override void Serialize()
        {
            WriteInt64(ref m_EquipItemUniqueID);
        }
    }
}
