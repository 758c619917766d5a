/*
 * Asks to send a message to a friend. Serialize writes the receiver USN via WriteUserType, then
 * the 64-bit Kakao user ID, then the one-byte message type, in that order.
 */
using YMNet;

namespace YMPacket
{
    public class YMMMPacketKakaoMessageReq : YMPacketBase
    {
        public YMUSN m_ReceiveUSN;                                          // 쪽지 받을 친구 USN
		public long m_KakaoUserID;                                          // 쪽지 보낼 유저의 카카오ID
		public byte m_MessageType;                                          // 메시지 종류

        public YMMMPacketKakaoMessageReq()
            : base((int)PacketType.YMMM_PKT_KAKAO_MESSAGE_REQ)
        {
        }

        public override void Serialize()
        {
            WriteUserType(ref m_ReceiveUSN);

            WriteInt64(ref m_KakaoUserID);

            WriteByte(ref m_MessageType);
        }
    }
}
