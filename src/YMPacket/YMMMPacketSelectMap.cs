/*
 * Asks to select a map; Serialize writes only the map index as an int.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketSelectMap : YMPacketBase
    {
        public int m_MapIndex;                                   // 맵 인덱스

        public YMMMPacketSelectMap()
            : base((int)PacketType.YMMM_PKT_SELECT_MAP)
        {
        }
        public override void Serialize()
        {
            WriteInt(ref m_MapIndex);
        }
    }
}
