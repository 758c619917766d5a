/*
 * Answers taking an item out of a mail. Serialize writes the result byte, the mail's 64-bit unique
 * ID, and cash and money as ints. It then writes the granted item's 64-bit unique ID, its item ID
 * and its count.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketMailGetItemAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                          // 결과
        public long m_MailUniqueID;                                         // 메일 아이템의 고유키
        public int m_Cash;                                                  // 캐쉬
        public int m_Money;                                                 // 머니
        /// <summary>
        /// This unique ID belongs to the granted item, while the mail's own ID is m_MailUniqueID.
        /// Both are written as 64-bit values, with cash and money between them.
        /// </summary>
        public long m_UniqueID;                                             // 부여받은 아이템 고유키
        public int m_ItemID;                                                // 부여받은 아이템
        public int m_ItemCount;                                             // 부여받은 아이템

        public YMMMPacketMailGetItemAck()
            : base((int)PacketType.YMMM_PKT_MAIL_GET_ITEM_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt64(ref m_MailUniqueID);

            WriteInt(ref m_Cash);

            WriteInt(ref m_Money);

            WriteInt64(ref m_UniqueID);

            WriteInt(ref m_ItemID);

            WriteInt(ref m_ItemCount);
        }

        /// <summary>
        /// NONE is 0, so SUCCESS is 1, ERROR_MAIL is 2, ERROR_DB is 3 and ERROR_MAX_ITEM_COUNT is
        /// 4. Values follow declaration order, so inserting a member above the last one would shift
        /// its number.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                        = 0,                            // 없음
            SUCCESS,                                                    // 성공
            ERROR_MAIL,                                                 // 메일이 잘못됨.
            ERROR_DB,                                                   // DataBase Error.
            ERROR_MAX_ITEM_COUNT,                                       // 보유가능한 갯수를 넘어감.
        }
    }
}
