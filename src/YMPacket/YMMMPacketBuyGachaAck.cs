namespace YMPacket
{
    /// <summary>
    /// Draw reply. Money is written before cash here, the reverse of the purchase ack, so the two
    /// layouts cannot share a reader.
    /// </summary>
    public class YMMMPacketBuyGachaAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public int m_Money;                                                 // 머니
        public int m_Cash;                                                  // 캐쉬
        public int m_AddMoney;                                              // 추가로 받은 머니
        public YMPacketUserItemInfo m_GachaItemInfo;                        // 가챠로 받은 아이템정보
        public YMPacketUserStat m_UserStat;                                 // 유저 스탯

        public YMMMPacketBuyGachaAck()
            : base((int)PacketType.YMMM_PKT_BUY_GACHA_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt(ref m_Money);

            WriteInt(ref m_Cash);

            // The extra money follows cash; after it come the drawn item and the user stat, both
            // as packet user types.
            WriteInt(ref m_AddMoney);

            WriteUserType(ref m_GachaItemInfo);

            WriteUserType(ref m_UserStat);
        }

        /// <summary>
        /// SUCCESS is 1. Codes are numbered implicitly, so append new ones after ERROR_DB only.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                        = 0,                            // 없음
            SUCCESS,                                                    // 구입성공
            ERROR_INVALED_GACHA_TYPE,                                   // 유효하지 않은 가챠 종류
            ERROR_INVALED_ITEM_ID,                                      // 유효하지 않은 아이템ID
            ERROR_INVALED_ITEM_COUNT,                                   // 유효하지 않은 갯수
            ERROR_INVALED_ITEM_MONEY,                                   // 유효하지 않은 금액
            ERROR_LOCATION,                                             // 구입장소가 아님.
            ERROR_CASH,                                                 // 캐쉬 부족
            ERROR_MONEY,                                                // 머니 부족
            ERROR_FULL_ITEM_IN_BAG,                                     // 꽉찬 아이템
            ERROR_GACHA_INFO,                                           // 가챠 정보 이상
            ERROR_DB,                                                   // DataBase Error.
        }
    }
}
