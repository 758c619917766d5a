/*
 * Asks to switch to another character, named by its 64-bit SN, which is the only field Serialize
 * writes.
 */
namespace YMPacket
{
    public class YMMMPacketChangeCharacterReq : YMPacketBase
    {
        public long m_ChangeCharacterSN;                                    // 변경하려는 캐릭터의 SN

        public YMMMPacketChangeCharacterReq()
            : base((int)PacketType.YMMM_PKT_CHANGE_CHARACTER_REQ)
        {
        }

        public override void Serialize()
        {
            WriteInt64(ref m_ChangeCharacterSN);
        }
    }
}
