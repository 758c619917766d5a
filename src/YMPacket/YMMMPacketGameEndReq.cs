/*
 * Reports the end of a game; Serialize writes only the heart count, as a 16-bit short.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketGameEndReq : YMPacketBase
    {
    	public short m_HeartCount;                              // 하트갯수

        public YMMMPacketGameEndReq()
            : base((int)PacketType.YMMM_PKT_GAME_END_REQ)
        {
        }

        public override void Serialize()
        {
        	WriteShort(ref m_HeartCount);
        }
    }
}
