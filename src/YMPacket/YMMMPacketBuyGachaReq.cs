/*
 * Carries a gacha purchase request; Serialize writes only the one-byte gacha type.
 */
namespace YMPacket
{
    public class YMMMPacketBuyGachaReq : YMPacketBase
    {
        public byte m_GachaType;                                            // 가챠 종류

        public YMMMPacketBuyGachaReq()
            : base((int)PacketType.YMMM_PKT_BUY_GACHA_REQ)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_GachaType);
        }
    }
}
