/*
 * Quick start request with no fields and no Serialize override here.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketQuickStart : YMPacketBase
    {
        public YMMMPacketQuickStart()
            : base((int)PacketType.YMMM_PKT_QUICK_START)
        {
        }
    }
}
