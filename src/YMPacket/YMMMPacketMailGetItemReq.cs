/*
 * Asks to take the item from one mail; Serialize writes only that mail's 64-bit unique ID.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketMailGetItemReq : YMPacketBase
    {
        public long m_MailUniqueID;                                        // 메일 고유키

        public YMMMPacketMailGetItemReq()
            : base((int)PacketType.YMMM_PKT_MAIL_GET_ITEM_REQ)
        {
        }

        public override void Serialize()
        {
            WriteInt64(ref m_MailUniqueID);
        }
    }
}
