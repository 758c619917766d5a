/*
 * Reports a failure to receive mail with one result byte, the only value Serialize writes.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketReceivedMailError : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                           // 결과

        public YMMMPacketReceivedMailError()
            : base((int)PacketType.YMMM_PKT_RECEIVED_MAIL_ERROR)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);
        }

        /// <summary>
        /// There is no SUCCESS member: NONE is 0, ERROR_MAX_MAIL is 1 and ERROR_DB is 2.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                        = 0,             // 없음
            ERROR_MAX_MAIL,                              // 최대 보유 치 초과
            ERROR_DB,                                    // db 오류
        }
    }
}
