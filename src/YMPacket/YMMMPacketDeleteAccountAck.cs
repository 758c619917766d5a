/*
 * Answers an account deletion with a single result byte, which is all Serialize writes.
 */
namespace YMPacket
{
    public class YMMMPacketDeleteAccountAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과

        public YMMMPacketDeleteAccountAck()
            : base((int)PacketType.YMMM_PKT_DELETE_ACCOUNT_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);
        }
        /// <summary>
        /// NONE is 0, so under C#'s implicit numbering SUCCESS is 1 and ERROR_DB is 2.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                    = 0,            // 없음
            SUCCESS,                                // 계정 삭제 성공
            ERROR_DB,                               // DataBase Error.
        }
    }
}
