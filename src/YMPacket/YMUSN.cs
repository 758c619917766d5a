namespace YMPacket
{
    /// <summary>
    /// User serial number: a 64-bit value that converts to and from long both ways, so it compares
    /// with, and is passed as, a plain long. It travels as one int64.
    /// </summary>
    public struct YMUSN
    {
        private long _USN;

        public YMUSN(long USN)
        {
            _USN = USN;
        }

        public static implicit operator long(YMUSN USN)
        {
            return USN._USN;
        }

        public static implicit operator YMUSN(long USN)
        {
            return new YMUSN(USN);
        }

        public void Serialize(YMPacketBase PacketBase)
        {
            PacketBase.WriteInt64(ref _USN);
        }

        public override string ToString()
        {
            return _USN.ToString();
        }
    }
}
