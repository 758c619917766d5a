/*
 * Start game request with no fields and no Serialize override here.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketStartGame : YMPacketBase
    {
        public YMMMPacketStartGame()
            : base((int)PacketType.YMMM_PKT_START_GAME)
        {
        }
    }
}
