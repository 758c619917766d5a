using YMPacket;

/// <summary>
/// A room user shown on the in-game depth ranking bar (a value type, filled field by field).
/// </summary>
public struct YMRankingUserInfo
{
    public YMUSN    USN;
    public byte     SlotIndex;
}
