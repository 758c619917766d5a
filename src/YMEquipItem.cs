/// <summary>
/// One equip slot of the current character. A value type, so the slots of
/// YMCharacterInfo.m_EquipItem exist as soon as the array is made and are filled in place.
/// </summary>
public struct YMEquipItem
{
    public int      ItemID;
    public long     ItemUniqueID;
    public byte     EnchantCount;
}
