/*
 * Asks to delete several mails at once; Serialize writes only their 64-bit unique IDs through
 * WriteInt64List.
 */
using System.Collections.Generic;

using YMEnum;

namespace YMPacket
{
    public class YMMMPacketMailDeleteReq : YMPacketBase
    {
        public List<long> m_DeleteMailUniqueIDs;                        // 삭제할 메일 고유ID 리스트

        public YMMMPacketMailDeleteReq()
            : base((int)PacketType.YMMM_PKT_MAIL_DELETE_REQ)
        {
        }

        public override void Serialize()
        {
            WriteInt64List(ref m_DeleteMailUniqueIDs);
        }
    }
}
