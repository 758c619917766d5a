/*
 * Game-end reply with no fields and no Serialize override here.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketGameEndAck : YMPacketBase
    {
        public YMMMPacketGameEndAck()
            : base((int)PacketType.YMMM_PKT_GAME_END_ACK)
        {
        }
    }
}
