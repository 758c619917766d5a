/*
 * Reports that one user's game has ended; Serialize writes only that user's USN through
 * WriteUserType.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketUserGameEnd : YMPacketBase
    {
        public YMUSN m_USN;                                  // 유저USN

        public YMMMPacketUserGameEnd()
            : base((int)PacketType.YMMM_PKT_USER_GAME_END)
        {
        }

        public override void Serialize()
        {
            WriteUserType(ref m_USN);
        }
    }
}
