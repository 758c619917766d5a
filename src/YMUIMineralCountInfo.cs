/// <summary>
/// A count of one carried ore item (YMGlobalFunc.GetItemList).
/// </summary>
public class YMUIMineralCountInfo
{
    public int                          ItemID;
    public int                          ItemCount;
    public YMItemTable.ItemTableData    ItemTableData;
}
