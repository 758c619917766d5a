/*
 * Answers a start-game request. In order, Serialize writes the result byte, the map and room
 * indexes, a key, the IP string and the port. It then writes the heart count as a short and the
 * heart recharge start time as a 64-bit value.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketStartGameResult : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                   // 결과
        public int m_MapIndex;                                  // 맵 인덱스
        public int m_RoomIndex;                                 // 방 인덱스
        public int m_Key;
        public string m_IP;
        public int m_Port;
        public short m_HeartCount;                              // 하트갯수
        public long m_HeartRechargeStartTime;                   // 하트이전충전시각

        public YMMMPacketStartGameResult()
            : base((int)PacketType.YMMM_PKT_START_GAME_RESULT)
        {
        }
        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt(ref m_MapIndex);

            WriteInt(ref m_RoomIndex);

            WriteInt(ref m_Key);

            // The IP goes through WriteWStringArray with size 16, not WriteStringArray; a dotted
            // IPv4 address is at most 15 characters long.
            WriteWStringArray(ref m_IP, 16);

            WriteInt(ref m_Port);

            WriteShort(ref m_HeartCount);

            WriteInt64(ref m_HeartRechargeStartTime);
        }

        /// <summary>
        /// Zero is SUCCESS, so a default m_Result reads as success. The errors run from 1 to 11,
        /// with ERROR_HEART at 10 and ERROR_NEED_ITEM at 11.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS = 0,                                        // 성공
            ERROR_NOT_IN_THE_ROOM,                              // 방에 들어와 있는 상태가 아닙니다.
            ERROR_ROOM_MASTER,                                  // 방 마스터가 아님..
            ERROR_ROOM_NULL,                                    // 방상태가 이상함..
            ERROR_ROOM_IS_PLAYING,                              // 이미 게임중..
            ERROR_ALL_NOT_READY,                                // 준비가 안되었어요
            ERROR_USER_COUNT_MIN,                               // 하프방인데.. 한명만
            ERROR_MAP_INFO,                                     // 맵 정보가 잘못되었어요.
            ERROR_LEVEL_LIMIT,                                  // 레벨이 넘음
            ERROR_HOST,                                         // 호스트 오류
            ERROR_HEART,                                        // 하트부족
            ERROR_NEED_ITEM,                                    // 입장권 부족
        }
    }
}
