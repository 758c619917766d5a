/*
 * Asks to invite a friend, named by a USN written through WriteUserType, which is the only field
 * Serialize writes.
 */
namespace YMPacket
{
    public class YMMMPacketKakaoFriendInviteReq : YMPacketBase
    {
        public YMUSN m_FriendUSN;                                              // 초대할 친구USN

        public YMMMPacketKakaoFriendInviteReq()
            : base((int)PacketType.YMMM_PKT_KAKAO_FRIEND_INVITE_REQ)
        {
        }

        public override void Serialize()
        {
            WriteUserType(ref m_FriendUSN);
        }
    }
}
