/*
 * Returns friend info for a lookup. Serialize writes the result byte, then the friend list through
 * WriteList.
 */
using System.Collections.Generic;

namespace YMPacket
{
    public class YMMMPacketKakaoFriendListAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                       // 결과
        public List<YMPacketKakaoFriendInfo> m_Friends;         // 친구정보 리스트

        public YMMMPacketKakaoFriendListAck()
            : base((int)PacketType.YMMM_PKT_KAKAO_FRIEND_LIST_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteList(ref m_Friends);
        }

        /// <summary>
        /// NONE is 0, so SUCCESS is 1 and ERROR_DB is 2.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                = 0,        // 없음
            SUCCESS,                        // 조회 성공
            ERROR_DB,                       // DataBase Error.
        }
    }
}
