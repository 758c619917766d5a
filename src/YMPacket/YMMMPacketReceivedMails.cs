/*
 * Delivers mail entries; Serialize writes only the list of mail info through WriteList.
 */
using System.Collections.Generic;

using YMEnum;

namespace YMPacket
{
    public class YMMMPacketReceivedMails : YMPacketBase
    {
        public List<YMPacketMailInfo> m_MailInfos;         // 메일 정보


        public YMMMPacketReceivedMails()
            : base((int)PacketType.YMMM_PKT_RECEIVED_MAILS)
        {
        }

        public override void Serialize()
        {
            WriteList(ref m_MailInfos);
        }
    }
}
