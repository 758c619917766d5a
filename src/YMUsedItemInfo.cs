/// <summary>
/// Use of one bag item stack recorded during a map and not yet saved to the server.
/// </summary>
public class YMUsedItemInfo
{
    public long                         ItemUniqueID;
    public int                          ItemID;
    public int                          ItemCount;
    public YMItemTable.ItemTableData    ItemTableData;
}
