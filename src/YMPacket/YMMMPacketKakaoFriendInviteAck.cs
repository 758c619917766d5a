using YMNet;

namespace YMPacket
{
    /// <summary>
    /// Invite reply that echoes the friend USN after the result byte.
    /// </summary>
    public class YMMMPacketKakaoFriendInviteAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public YMUSN m_FriendUSN;                                              // 초대할 친구USN

        public YMMMPacketKakaoFriendInviteAck()
            : base((int)PacketType.YMMM_PKT_KAKAO_FRIEND_INVITE_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteUserType(ref m_FriendUSN);
        }

        /// <summary>
        /// The error codes show that an invite needs the sender in a room, the room info present,
        /// and the room not single-player.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                    = 0,            // 없음
            SUCCESS,                                // 초대 완료
            ERROR_NOT_IN_THE_ROOM,                  // 방에 들어와 있지 않음
            ERROR_ROOM_INFO,                        // 방정보 이상
            ERROR_ROOM_TYPE_SINGLE,                 // 혼자서 하는 방
            ERROR_NONE_USER,                        // 방에 해당 유저가 없음
        }
    }
}
