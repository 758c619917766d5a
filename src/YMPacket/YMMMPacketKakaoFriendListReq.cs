/*
 * Asks for info on a set of friends; Serialize writes only the list of 64-bit user IDs through
 * WriteInt64List.
 */
using System.Collections.Generic;


namespace YMPacket
{
    public class YMMMPacketKakaoFriendListReq : YMPacketBase
    {
        public List<long> m_FriendUserIDs;                      // 조회할 UserID

        public YMMMPacketKakaoFriendListReq()
            : base((int)PacketType.YMMM_PKT_KAKAO_FRIEND_LIST_REQ)
        {
        }

        public override void Serialize()
        {
            WriteInt64List(ref m_FriendUserIDs);
        }
    }
}
