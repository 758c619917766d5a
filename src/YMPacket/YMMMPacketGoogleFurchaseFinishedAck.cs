/*
 * Answers a finished Google purchase with one result byte, the only value Serialize writes.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleFurchaseFinishedAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                   // 결과

        public YMMMPacketGoogleFurchaseFinishedAck()
            : base((int)PacketType.YMMM_PKT_GOOGLE_FURCHASE_FINISHED_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);
        }

        /// <summary>
        /// NONE is 0, so SUCCESS is 1. The three validation errors (payload, purchase and
        /// signature) are 2 to 4, and ERROR_DB is 5.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                            = 0,                        // 없음
            SUCCESS,                                                    // 성공
            ERROR_INVALID_DEVELOPER_PAYLOAD,                            // 유효하지 않은 페이로드
            ERROR_INVALID_PURCHASE,                                     // 유효하지 않은 구매 정보
            ERROR_INVALID_SIGNATURE,                                    // 유효하지 않은 시그니처
            ERROR_DB,                                                   // DataBase Error.
        }
    }
}
