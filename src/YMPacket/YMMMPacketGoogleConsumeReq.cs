/*
 * Sends the original JSON and signature for a Google consume. Serialize writes both with
 * WriteStringArray at sizes 1024 and 512, the same sizes the purchase-finished request uses.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleConsumeReq : YMPacketBase
    {
        public string m_OriginalJson;                               // 원본 정보
        public string m_Signature;                                  // 소비 발생 siganture 값

        public YMMMPacketGoogleConsumeReq()
            : base((int)PacketType.YMMM_PKT_GOOGLE_CONSUME_REQ)
        {
        }

        public override void Serialize()
        {
            WriteStringArray(ref m_OriginalJson, 1024);

            WriteStringArray(ref m_Signature, 512);
        }
    }
}
