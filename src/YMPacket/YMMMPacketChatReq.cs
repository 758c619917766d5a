/*
 * Sends a chat line. Serialize writes the chat type byte, the color int, the 64-bit unique ID of
 * the item tied to the color, and then the text.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketChatReq : YMPacketBase
    {
        public byte m_ChatType;                                                     // 채팅 종류
        public int m_ChatColor;                                                     // 채팅 색상
        public long m_ChatColorItemUniqueID;                                        // 채팅 색상변경 아이템 고유ID[유료 아이템]
 		public string m_Chat;                                                       // 채팅 내용

        public YMMMPacketChatReq()
            : base((int)PacketType.YMMM_PKT_CHAT_REQ)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_ChatType);

            WriteInt(ref m_ChatColor);

            WriteInt64(ref m_ChatColorItemUniqueID);

            // The size of 30 matches what ChatAck passes for its m_Chat.
            WriteWStringArray(ref m_Chat, 30);
        }
    }
}
