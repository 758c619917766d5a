using YMNet;

namespace YMPacket
{
    /// <summary>
    /// Message reply that echoes the request fields and adds a message end time and a send-failure
    /// flag.
    /// </summary>
    public class YMMMPacketKakaoMessageAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public YMUSN m_ReceiveUSN;                                          // 쪽지 받을 친구 USN
		public long m_KakaoUserID;                                          // 쪽지 보낼 유저의 카카오ID
		public byte m_MessageType;                                          // 메시지 종류
		public long m_MessageEndTime;                                       // 쪽지 마감 시간

        public bool m_NoKakaoMessage;                                       // 카카오 메시지 전송 실패 유무

        public YMMMPacketKakaoMessageAck()
            : base((int)PacketType.YMMM_PKT_KAKAO_MESSAGE_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteUserType(ref m_ReceiveUSN);

            WriteInt64(ref m_KakaoUserID);

            WriteByte(ref m_MessageType);

            WriteInt64(ref m_MessageEndTime);

            // The Kakao send flag is the last field, after the end time. Its comment marks true as
            // a failed Kakao message.
            WriteBool(ref m_NoKakaoMessage);
        }

        /// <summary>
        /// ERROR_FULL_MAIL comes after ERROR_DB. Codes are numbered implicitly, so append new ones
        /// only.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                    = 0,        // 없음
            SUCCESS,                            // 초대 완료
            ERROR_USN,                          // 유저USN
            ERROR_TIME,                         // 전송시간 종료
            ERROR_SAME_USER,                    // 중복된 요청
            ERROR_DB,                           // DataBase Error.
            ERROR_FULL_MAIL,                    // 보낼수 없는 상태
        }
    }
}
