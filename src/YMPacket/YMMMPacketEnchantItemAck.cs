using YMEnum;

namespace YMPacket
{
    /// <summary>
    /// Enchant reply with both the sent unique key and a changed item ID and unique key, plus cash,
    /// money, a count and a recharge start time.
    /// </summary>
    public class YMMMPacketEnchantItemAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public long m_ItemUniqueID;                                         // 인첸트 레벨을 올릴 아이템 고유ID
        public int m_ChangeItemID;                                          // 인첸트가 올라간 아이템 ID
        public long m_ChangeItemUniqueID;                                   // 인첸트가 올라간 아이템 고유ID
        public int m_Cash;                                                  // 캐쉬
        public int m_Money;                                                 // 머니
        public int m_ItemCount;                                             // 아이템 개수
        public long m_RechargeStartTime;                                    // 충전시작 시각

        public YMMMPacketEnchantItemAck()
            : base((int)PacketType.YMMM_PKT_ENCHANT_ITEM_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt64(ref m_ItemUniqueID);

            WriteInt(ref m_ChangeItemID);

            // The two unique keys are not adjacent; the changed item ID sits between them. The
            // reader must keep this order.
            WriteInt64(ref m_ChangeItemUniqueID);

            WriteInt(ref m_Cash);

            WriteInt(ref m_Money);

            WriteInt(ref m_ItemCount);

            WriteInt64(ref m_RechargeStartTime);
        }

        public enum YMMMPacketResultType : byte
        {
            /// <summary>
            /// NONE has no explicit value but is still 0 as the first member, so SUCCESS is 1.
            /// </summary>
            NONE,                                               // 없음
            SUCCESS,                                            // 강화성공
            ERROR_NOT_IN_THE_ROOM,                              // 방에 들어와 있지 않은 경우
            ERROR_NOT_HAVE_ITEM,                                // 아이템을 보유하고 있지 않음.
            ERROR_INVALED_ITEM_ID,                              // 아이템 ID 가 없거나 이상함
            ERROR_ENCHANT_INFO,                                 // 인첸트 정보가 잘못됨
            ERROR_CASH,                                         // 캐쉬 부족
            ERROR_MONEY,                                        // 머니 부족
            ERROR_DB,                                           // DataBase Error.
        }
    }
}
