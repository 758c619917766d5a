/*
 * Sends the original JSON and signature of a finished purchase. Serialize writes them with
 * WriteStringArray at sizes 1024 and 512, the same layout as the consume request.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleFurchaseFinishedReq : YMPacketBase
    {
        public string m_OriginalJson;                               // 원본 정보
        public string m_Signature;                                  // 결제 발생 siganture 값

        public YMMMPacketGoogleFurchaseFinishedReq()
            : base((int)PacketType.YMMM_PKT_GOOGLE_FURCHASE_FINISHED_REQ)
        {
        }

        public override void Serialize()
        {
            WriteStringArray(ref m_OriginalJson, 1024);

            WriteStringArray(ref m_Signature, 512);
        }
    }
}
