/*
 * Asks for a developer payload for one item; Serialize writes only that item ID as an int.
 */
namespace YMPacket
{
    public class YMMMPacketGoogleDeveloperPayloadReq : YMPacketBase
    {
        public int m_ItemID;                                            // 결제하는 아이템 ID

        public YMMMPacketGoogleDeveloperPayloadReq()
            : base((int)PacketType.YMMM_PKT_GOOGLE_DEVELOPER_PAYLOAD_REQ)
        {
        }
        public override void Serialize()
        {
            WriteInt(ref m_ItemID);
        }
    }
}
