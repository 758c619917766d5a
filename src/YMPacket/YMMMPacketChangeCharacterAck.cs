/*
 * Reports the outcome of a character change. Serialize writes the result byte, then the 64-bit
 * character SN, then the user stat through WriteUserType, in that fixed order.
 */
namespace YMPacket
{
    public class YMMMPacketChangeCharacterAck : YMPacketBase
    {
        public YMMMPacketResultType m_Result;                               // 결과
        public long m_ChangeCharacterSN;                                    // 변경하려는 캐릭터의 SN
        public YMPacketUserStat m_UserStat;                                 // 유저 스탯

        public YMMMPacketChangeCharacterAck()
            : base((int)PacketType.YMMM_PKT_CHANGE_CHARACTER_ACK)
        {
        }

        public override void Serialize()
        {
            WriteByte(ref m_Result);

            WriteInt64(ref m_ChangeCharacterSN);

            WriteUserType(ref m_UserStat);
        }

        /// <summary>
        /// Zero here is SUCCESS rather than NONE, so a default-initialized m_Result reads as
        /// success. The errors number 1 to 3.
        /// </summary>
        public enum YMMMPacketResultType : byte
        {
            SUCCESS                 = 0,            // 성공
            ERROR_NOT_HAVE_CHARACTER,               // 캐릭터를 보유하고 있지 않음.
            ERROR_CHANGE_CHARACTER,                 // 캐릭터변경실패
            ERROR_DB,                               // DataBase Error.
        }
    }
}
