namespace YMPacket
{
/// <summary>
/// Clicks on one monster since the last report.
/// </summary>
public class YMPacketClickMonsterInfo
{
    public int    m_MonsterID;
    public int    m_ClickCount;

    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt(ref m_MonsterID);
        PacketBase.WriteInt(ref m_ClickCount);
    }
}

/// <summary>
/// One item moved between bag and bank; InBank is true for bag to bank.
/// </summary>
public class YMPacketBankUpdateInfo
{
    public bool   InBank;
    public long   BankUniqueID;
    public long   ItemUniqueID;
    public int    ItemID;
    public int    ItemCount;

    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteBool(ref InBank);
        PacketBase.WriteInt64(ref BankUniqueID);
        PacketBase.WriteInt64(ref ItemUniqueID);
        PacketBase.WriteInt(ref ItemID);
        PacketBase.WriteInt(ref ItemCount);
    }
}

/// <summary>
/// Store values of one item-table row that the server overrides.
/// </summary>
public class YMPacketTableItemUpdateInfo
{
    public int    m_ItemID;
    public int    StroeBuyValue;
    public bool   IsStoreOpen;

    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt(ref m_ItemID);
        PacketBase.WriteInt(ref StroeBuyValue);
        PacketBase.WriteBool(ref IsStoreOpen);
    }
}

/// <summary>
/// The used item with its count left, then the item it gave with that item's new count.
/// </summary>
public class YMPacketUsedItemInfo
{
    public long   m_UseItemUniqueID;
    public int    m_UseItemCount;
    public long   m_RechargeStartTime;
    public long   m_ItemUniqueID;
    public int    m_ItemID;
    public int    m_ItemCount;

    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt64(ref m_UseItemUniqueID);
        PacketBase.WriteInt(ref m_UseItemCount);
        PacketBase.WriteInt64(ref m_RechargeStartTime);
        PacketBase.WriteInt64(ref m_ItemUniqueID);
        PacketBase.WriteInt(ref m_ItemID);
        PacketBase.WriteInt(ref m_ItemCount);
    }
}

/// <summary>
/// A buddy entry; m_BuddyType 0 is a friend, any other value a blocked user.
/// </summary>
public class YMPacketUserBuddyInfo
{
    public YMUSN  m_TargetUSN;
    public string m_TargetNickName;
    public byte   m_BuddyType;

    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteUserType(ref m_TargetUSN);
        PacketBase.WriteWStringArray(ref m_TargetNickName, 9);
        PacketBase.WriteByte(ref m_BuddyType);
    }
}

/// <summary>
/// How many of an item were bought in the current limit period, which ends at m_DeleteDate.
/// </summary>
public class YMPacketUserBuyLimitInfo
{
    public int    m_BuyItemID;
    public int    m_BuyItemCount;
    public long   m_DeleteDate;

    public void Serialize(YMPacketBase PacketBase)
    {
        PacketBase.WriteInt(ref m_BuyItemID);
        PacketBase.WriteInt(ref m_BuyItemCount);
        PacketBase.WriteInt64(ref m_DeleteDate);
    }
}
}
