namespace YMPacket
{
    /// <summary>
    /// Room creation for the map the player goes to; the only field is the map index as an int,
    /// which the server echoes in the create-room result.
    /// </summary>
    public class YMMMPacketCreateRoom : YMPacketBase
    {
        public int m_MapIndex;                                   // 맵 인덱스

        public YMMMPacketCreateRoom()
            : base((int)YMMMPacketType.YMMMPT_CS_CREATE_ROOM)
        {
        }
        public override void Serialize()
        {
            WriteInt(ref m_MapIndex);
        }
    }
}
