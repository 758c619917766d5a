/*
 * Picks a present to exchange; Serialize writes only the chosen index, as a 16-bit short.
 */
namespace YMPacket
{
    public class YMMMPacketGetPresentReq : YMPacketBase
    {
        public short m_SelectPresentIndex;                                  // 선택한 프리젠트

        public YMMMPacketGetPresentReq()
            : base((int)PacketType.YMMM_PKT_GET_PRESENT_REQ)
        {
        }

        public override void Serialize()
        {
            WriteShort(ref m_SelectPresentIndex);
        }
    }
}
