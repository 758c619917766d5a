/*
 * Answers a present exchange. Serialize writes the result byte, the points held as an int, and the
 * remaining exchange count as a short. It then uses WriteList for two lists: first the items
 * received, then the full present info.
 */
using System.Collections.Generic;

namespace YMPacket
{
    public class YMMMPacketGetPresentAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                                           // 결과
        public int m_Money;                                                             // 보유중인 포인트
        public short m_PresentCount;                                                    // 남은 선물교환 횟수
        public List<YMPacketUserItemInfo> m_PresentItemInfo;                    // 선물로 받은 아이템정보
        public List<YMPacketPresentInfo> m_AllPresnetInfo;                      // 프레젠트 정보

        public YMMMPacketGetPresentAck()
            : base((int)PacketType.YMMM_PKT_GET_PRESENT_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt(ref m_Money);

            WriteShort(ref m_PresentCount);

            // Both lists go through the same WriteList call, so swapping these two lines would
            // swap which list the reader gets first.
            WriteList(ref m_PresentItemInfo);

            WriteList(ref m_AllPresnetInfo);
        }

        /// <summary>
        /// Values count up from NONE = 0, so SUCCESS is 1, ERROR_FULL_ITEM_IN_BAG is 4 and ERROR_DB
        /// is 6.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE                        = 0,                            // 없음
            SUCCESS,                                                    // 교환성공
            ERROR_PRESENT_POINT,                                        // 포인트가 모자람..
            ERROR_LOCATION,                                             // 교환할수 없는곳임.
            ERROR_FULL_ITEM_IN_BAG,                                     // 꽉찬 아이템
            ERROR_INVALED_ITEM_ID,                                      // 유효하지 않은 아이템ID
            ERROR_DB,                                                   // DataBase Error.
        }
    }
}
