/*
 * Answers a mail deletion. Serialize writes the result byte, then the list of mail unique IDs
 * through WriteInt64List, the same list type and writer the request uses.
 */
using System.Collections.Generic;

using YMEnum;

namespace YMPacket
{
    public class YMMMPacketMailDeleteAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                            // 결과
        public List<long> m_DeleteMailUniqueIDs;                         // 삭제할 메일 고유ID 리스트

        public YMMMPacketMailDeleteAck()
            : base((int)PacketType.YMMM_PKT_MAIL_DELETE_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt64List(ref m_DeleteMailUniqueIDs);
        }

        /// <summary>
        /// NONE is 0, so SUCCESS is 1, ERROR_DELETE_MAIL is 2 and ERROR_DB is 3.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                        = 0,                            // 없음
            SUCCESS,                                                    // 성공
            ERROR_DELETE_MAIL,                                          // 메일 삭제 실패
            ERROR_DB,                                                   // DataBase Error.
        }
    }
}
