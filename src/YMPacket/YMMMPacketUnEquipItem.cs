/*
 * Asks to unequip one item, named by its 64-bit unique ID, the only value Serialize writes.
 */
namespace YMPacket
{
    public class YMMMPacketUnEquipItem : YMPacketBase
    {
        public long m_UnEquipItemUniqueID;                                    // 해제하려는 아이템의 고유키

        public YMMMPacketUnEquipItem()
            : base((int)PacketType.YMMM_PKT_UNEQUIP_ITEM)
        {
        }
        public override void Serialize()
        {
            WriteInt64(ref m_UnEquipItemUniqueID);
        }
    }
}
