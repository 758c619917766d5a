/*
 * Answers a Google consume request. Serialize writes the result byte and then the cash amount as
 * an int.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleConsumeFinishedAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                   // 결과
        public int m_Cash;

        public YMMMPacketGoogleConsumeFinishedAck()
            : base((int)PacketType.YMMM_PKT_GOOGLE_CONSUME_FINISHED_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt(ref m_Cash);
        }

        /// <summary>
        /// NONE is 0, so SUCCESS is 1, ERROR_INVALID_SIGNATURE is 2 and ERROR_DB is 3.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                            = 0,                        // 없음
            SUCCESS,                                                    // 성공
            ERROR_INVALID_SIGNATURE,                                    // 유효하지 않은 시그니처
            ERROR_DB,                                                   // DataBase Error.
        }
    }
}
