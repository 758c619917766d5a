using System.Collections.Generic;

namespace YMPacket
{
    /// <summary>
    /// Bulk sale reply: result byte, sold keys, counts, then the updated user stat.
    /// </summary>
    public class YMMMPacketSellItemsAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                          // 결과
        public List<long> m_ItemUniqueIDs;                                          // 아이템 고유키
        public List<int> m_ItemCount;                                               // 클라이언트는 중첩이 되니까.
        public YMPacketUserStat m_UserStat;                                               // 유저스탯

        public YMMMPacketSellItemsAck()
            : base((int)PacketType.YMMM_PKT_SELL_ITEMS_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            // Keys and counts go out as two separate lists, keys first. Nothing in the encoding
            // ties their lengths together.
            WriteInt64List(ref m_ItemUniqueIDs);

            WriteIntList(ref m_ItemCount);

            WriteUserType(ref m_UserStat);
        }

        /// <summary>
        /// NONE is 0 and SUCCESS is 1. Members are numbered implicitly, so add new codes at the
        /// end.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                = 0,                                    // 없음
            SUCCESS,                                                    // 판매성공
            ERROR_LOCATION,                                             // 판매 장소가 아님
            ERROR_INVALED_ITEM_ID,                                      // 유효하지 않은 아이템ID
            ERROR_INVALED_UNIQUE_ID,                                    // 유효하지 않은 아이템 고유 ID
            ERROR_INVALED_ITEM_COUNT,                                   // 유효하지 않은 갯수
            ERROR_NOT_SELL_STORE,                                       // 판매 불가 아이템
            ERROR_EQUIP_ITEM,                                           // 장착중인 아이템은 판매불가
            ERROR_DB,                                                   // DataBase Error.
        }
    }
}
