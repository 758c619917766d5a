namespace YMPacket
{
    /// <summary>
    /// Purchase reply. Besides the item it carries cash, money, and the bag, bank and monster-slot
    /// sizes, one field set for every purchase kind the result codes list.
    /// </summary>
    public class YMMMPacketBuyItemAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public long m_UniqueID;                                             // 아이템 고유키
        public bool m_IsCharacter;                                          // 캐릭터 여부
        public int m_ItemID;                                                // 만들어진 아이템
        public int m_ItemCount;                                             // 클라이언트는 중첩이 되니까.
        public int m_Cash;                                                  // 캐쉬
        public int m_Money;                                                 // 머니
        public short m_BagLevel;                                            // 가방레벨
        public int m_MaxBagSize;                                            // 가방 사이즈
        public long RechargeStartTime;                                      // 충전시각
        public short m_BankLevel;                                           // 창고레벨
        public int m_MaxBankSize;                                           // 창고 사이즈
        public byte m_MonsterSlotSize;                                      // 몬스터 슬롯

        public YMMMPacketBuyItemAck()
            : base((int)PacketType.YMMM_PKT_BUY_ITEM_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt64(ref m_UniqueID);

            WriteBool(ref m_IsCharacter);

            WriteInt(ref m_ItemID);

            WriteInt(ref m_ItemCount);

            WriteInt(ref m_Cash);

            WriteInt(ref m_Money);

            WriteShort(ref m_BagLevel);

            WriteInt(ref m_MaxBagSize);

            // RechargeStartTime is an Int64 sitting between the bag and bank fields. Moving it
            // changes the position of every field after it.
            WriteInt64(ref RechargeStartTime);

            WriteShort(ref m_BankLevel);

            WriteInt(ref m_MaxBankSize);

            // The monster slot size is a single byte and is the last field in the packet.
            WriteByte(ref m_MonsterSlotSize);

        }

        /// <summary>
        /// SUCCESS is 1 here, not 0, because NONE takes 0. Compare against this nested enum, not a
        /// raw number. Values follow on implicitly, so add new codes only at the end.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                        = 0,                                    // 없음
            SUCCESS,                                                            // 구입성공
            ERROR_LOCATION,                                                     // 구입장소가 아님.
            ERROR_INVALED_ITEM_ID,                                              // 유효하지 않은 아이템ID
            ERROR_INVALED_ITEM_COUNT,                                           // 유효하지 않은 갯수
            ERROR_INVALED_ITEM_MONEY,                                           // 유효하지 않은 금액
            ERROR_CASH,                                                         // 캐쉬 부족
            ERROR_MONEY,                                                        // 머니 부족
            ERROR_BUY_BAG,                                                      // 가방구입실패
            ERROR_FULL_ITEM_IN_BAG,                                             // 꽉찬 아이템
            ERROR_NOT_BUY_STORE,                                                // 상점ID 와 구입하려는 아이템ID 가 맞지 않음
            EROOR_IS_HAS_CHARACTER,                                             // 이미 가지고 있는 캐릭터이다.
            ERROR_MIN_LEVEL_LEVEL,                                              // 레벨부족
            ERROR_DB,                                                           // DataBase Error.
            ERROR_BUY_COUNT_LIMIT,                                              // 구입 수량 제한
            ERROR_BUY_BANK,                                                     // 창고 구입 실패
            ERROR_BUY_MONSTER_SLOT,                                             // 몬스터 슬롯 구입 실패
        }
    }
}
