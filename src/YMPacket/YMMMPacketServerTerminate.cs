/*
 * Announces server termination; Serialize writes only the time in seconds as an int.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketServerTerminate : YMPacketBase
    {
        public int m_TerminateTimeSec;

        public YMMMPacketServerTerminate()
            : base((int)PacketType.YMMM_PKT_SERVER_TERMINATE)
        {
        }
        public override void Serialize()
        {
            WriteInt(ref m_TerminateTimeSec);
        }
    }
}
