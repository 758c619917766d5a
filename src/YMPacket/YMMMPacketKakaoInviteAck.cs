/*
 * Passes on a room invite. Serialize writes the result byte and the friend nickname via
 * WriteWStringArray at size 9. It then writes the server index as a short, and the room index and
 * room PW as ints.
 */
using YMNet;

namespace YMPacket
{
    public class YMMMPacketKakaoInviteAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public string m_FrinedNickName;
        public short m_ServerIndex;
        public int m_RoomIndex;
        public int m_RoomPW;

        public YMMMPacketKakaoInviteAck()
            : base((int)PacketType.YMMM_PKT_KAKAO_INVITE_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteWStringArray(ref m_FrinedNickName, 9);

            WriteShort(ref m_ServerIndex);

            WriteInt(ref m_RoomIndex);

            WriteInt(ref m_RoomPW);
        }

        /// <summary>
        /// Zero is NONE_MESSAGE rather than an error code, and SUCCESS is 1.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE_MESSAGE            = 0,            // 수신확인 한 메시지가 없음
            SUCCESS,                                // 초대 완료
        }
    }
}
