/*
 * Answers a forced-leave request. Serialize writes the result byte, then the user's USN through
 * WriteUserType.
 */
using YMNet;
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketUserForcedToLeaveAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                          // 결과

        public YMUSN m_USN;                                                     // 유저키

        public YMMMPacketUserForcedToLeaveAck()
            : base((int)PacketType.YMMM_PKT_USER_FORCED_TO_LEAVE_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);
			
            WriteUserType(ref m_USN);
        }

        /// <summary>
        /// NONE is 0 and the errors are pinned to start at 1, so ERROR_ROOM_MASTER is 2,
        /// ERROR_MYSELF is 3, ERROR_ROOM_IS_PLAYING is 4 and ERROR_INVALED_USER is 5.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                 = 0,
            ERROR_NOT_IN_THE_ROOM = 1,
            ERROR_ROOM_MASTER,
            ERROR_MYSELF,
            ERROR_ROOM_IS_PLAYING,
            ERROR_INVALED_USER,
        }
    }
}
