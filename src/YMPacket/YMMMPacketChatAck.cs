/*
 * Delivers a chat line with details about its sender. Serialize first writes the sender USN via
 * WriteUserType. It then writes the chat type, color, level and achievement ID as fixed-size
 * numbers, and the two strings come last.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketChatAck : YMPacketBase
    {
        public YMUSN m_USN;                                                     // 보낸사람 USN
        public byte m_ChatType;                                                 // 채팅 종류
        public int m_ChatColor;                                                 // 채팅 색상
        public short m_UserLevel;                                               // 유저레벨
        public int m_SelectAchivementID;                                        // 업적ID
        public string m_NickName;                                               // 닉네임
        public string m_Chat;                                                   // 채팅 내용

        public YMMMPacketChatAck()
            : base((int)PacketType.YMMM_PKT_CHAT_ACK)
        {
        }

        public override void Serialize()
        {
            WriteUserType(ref m_USN);

            WriteByte(ref m_ChatType);

            WriteInt(ref m_ChatColor);

            WriteShort(ref m_UserLevel);

            WriteInt(ref m_SelectAchivementID);

            // The nickname and chat text go through WriteWStringArray with sizes 9 and 30; the 30
            // is the same size the request passes for its chat text.
            WriteWStringArray(ref m_NickName, 9);

            WriteWStringArray(ref m_Chat, 30);
        }
    }
}
