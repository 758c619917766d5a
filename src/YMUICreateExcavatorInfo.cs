using YMPacket;

/// <summary>
/// One excavator card of the excavator popup: its mineral type and the item bought while the user
/// owns none of that type.
/// </summary>
[System.Serializable]
public class YMUICreateExcavatorInfo
{
    public YMMineralType    MineralType;
    public int              DefaultItemID;
}
