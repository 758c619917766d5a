/*
 * Answers a map selection. Serialize writes the result byte followed by the map index as an int,
 * with no other fields.
 */
using YMEnum;

namespace YMPacket
{
    public class YMMMPacketSelectMapResult : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                   // 결과
        public int m_MapIndex;                                  // 맵 인덱스

        public YMMMPacketSelectMapResult()
            : base((int)PacketType.YMMM_PKT_SELECT_MAP_RESULT)
        {
        }
        public override void Serialize()
        {
            WriteByte(ref m_Result);
            WriteInt(ref m_MapIndex);
        }

        /// <summary>
        /// NONE is 0, so SUCCESS is 1, and the three room errors (not in room, not master, playing)
        /// are 2 to 4.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            NONE = 0,                                           // 없음
            SUCCESS,                                            // 성공
            ERROR_NOT_IN_THE_ROOM,                              // 방에 들어와 있는 상태가 아닙니다.
            ERROR_ROOM_MASTER,                                  // 방 마스터가 아님..
            ERROR_ROOM_IS_PLAYING,                              // 게임중..
        }
    }
}
